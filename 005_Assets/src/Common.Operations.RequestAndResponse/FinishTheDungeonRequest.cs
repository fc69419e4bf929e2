/*
 * Request that reports the end of a dungeon run. The dungeon type byte under code 76, the
 * completion flag under code 168 and the mob kill map under code 158 are required; gold, bags and
 * silver bags are optional.
 */
using System;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using System.Collections.Generic;
namespace Common.Operations.RequestAndResponse
{
    public class FinishTheDungeonRequest : BaseRequest
    {
        public FinishTheDungeonRequest()
        {

        }

        public FinishTheDungeonRequest(Common.Types.DungeonType dungeonType, int gold, byte bags, 
            byte silverBags, bool isCompleted, Dictionary<Int16, object> mobsKill)
        {
            // The enum is cast to byte here, so the DungeonType property holds the raw number and
            // not the enum.
            DungeonType = (byte) dungeonType;
            Gold = gold;
            Bags = bags;
            SilverBags = silverBags;
            IsCompleted = isCompleted;
            MobsKill = mobsKill;
        }

        [DataMember(Code = 76, IsOptional = false)]
        public byte DungeonType { get; set; }
        /// <summary>
        /// Gold is an int in this request and carries no Range attribute.
        /// </summary>
        [DataMember(Code = 192, IsOptional = true)]
        public int Gold { get; set; }

        [DataMember(Code = 176, IsOptional = true)]
        public byte Bags { get; set; }

        [DataMember(Code = 174, IsOptional = true)]
        public byte SilverBags { get; set; }

        [DataMember(Code = 168, IsOptional = false)]
        public bool IsCompleted { get; set; }

        /// <summary>
        /// The map is stored by reference, and its private setter stops code outside the class from
        /// reassigning it.
        /// </summary>
        [DataMember(Code = 158, IsOptional = false)]
        public Dictionary<Int16, object> MobsKill { get; private set; }
    }
}
