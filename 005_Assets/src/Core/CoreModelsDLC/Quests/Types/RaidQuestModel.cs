/*
 * Base raid quest handed out by Elrond, storing the raid type as one byte in data slot 0. The
 * DailyScroll quest builds on it and reads Raid to choose its scroll.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;

namespace Epic.Data.Common.QuestModel
{
    public class RaidQuestModel : AbstractBaseQuest
    {
        public RaidType Raid
        {
            get { return (RaidType)GetDataByte(0); }
            set { SetData(0, (byte)value); }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            List<BaseDataType> description = new List<BaseDataType>();
            description.Add(BaseLibrary.Byte);
            return description;
        }

        public override NpcType GetNpc()
        {
            return NpcType.Elrond;
        }
    }
}
