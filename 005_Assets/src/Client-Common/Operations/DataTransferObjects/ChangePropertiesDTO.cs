/*
 * Carries a set of optional changes to a player's values: currency-like counters, a finish code,
 * per-key experience gains and created, updated or deleted quests.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.DataTransferObjects;

namespace Common.Operations.DataTransferObjects
{
    public class ChangePropertiesDTO : BaseDTO
    {
        public ChangePropertiesDTO()
        {
        }

        public ChangePropertiesDTO(Dictionary<byte, object> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Nullable types let each counter hold null, which keeps "no change sent" distinct from a
        /// change of zero.
        /// </summary>
        [DataMember(Code = 100, IsOptional = true)]
        public int? ChangeGold { get; private set; }

        [DataMember(Code = 99, IsOptional = true)]
        public int? ChangeCrystal { get; private set; }

        [DataMember(Code = 82, IsOptional = true)]
        public int? ChangeTeeth { get; private set; }

        [DataMember(Code = 98, IsOptional = true)]
        public int? ChangeReputation { get; private set; }

        [DataMember(Code = 71, IsOptional = true)]
        public byte? FinishLevelCode { get; private set; }

        /// <summary>
        /// Keyed by long, with an int change per key. Null when the field was not included.
        /// </summary>
        [DataMember(Code = 70, IsOptional = true)]
        public Dictionary<long, int> ChangeHeroExp { get; private set; }

        /// <summary>
        /// Quests stay as raw byte-keyed dictionaries; turning them into typed objects is left to
        /// the reader of this DTO.
        /// </summary>
        [DataMember(Code = 120, IsOptional = true)]
        public List<Dictionary<byte, object>> CreatedQuests { get; private set; }

        [DataMember(Code = 119, IsOptional = true)]
        public List<Dictionary<byte, object>> UpdatedQuests { get; private set; }

        [DataMember(Code = 118, IsOptional = true)]
        public long[] DeletedQuests { get; private set; } 
    }
}
