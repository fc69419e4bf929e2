/*
 * Describes one hero: its identity, owner, party name and members, type, experience, skills value
 * and inventory entries. It can be built empty, from a byte-keyed dictionary, or from explicit
 * values.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.DataTransferObjects;

namespace Common.Operations.DataTransferObjects
{
    public class HeroDTO : BaseDTO
    {
        /// <summary>
        /// Unlike most DTOs here, every property has a public setter, so any holder of the object
        /// can change it after construction.
        /// </summary>
        [DataMember(Code = 193)]
        public long Id { get; set; }

        [DataMember(Code = 225)]
        public long UserId { get; set; }

        [DataMember(Code = 195)]
        public String PartyName { get; set; }

        [DataMember(Code = 188)]
        public byte Type { get; set; }

        [DataMember(Code = 187)]
        public int Experience { get; set; }

        [DataMember(Code = 186)]
        public long[] Party { get; set; }

        [DataMember(Code = 159)]
        public long Skills { get; set; }

        [DataMember(Code = 179)]
        public List<Dictionary<byte, object>> Inventory { get; set; }

        public HeroDTO()
        {
        }

        /// <summary>
        /// Fills the properties from the dictionary through BaseDTO, matched by the Code values
        /// below.
        /// </summary>
        public HeroDTO(Dictionary<byte, object> dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Parameters are in alphabetical order, not declaration order. For example, experience
        /// comes first and userId last, so positional calls must follow this list.
        /// </summary>
        public HeroDTO(Int32 experience,
                       Int64 id,
                       List<Dictionary<byte, object>> inventory,
                       long[] party,
                       String partyName,
                       long skills,
                       byte type,
                       long userId)
        {
            Experience = experience;
            Id = id;
            Inventory = inventory;
            Party = party;
            PartyName = partyName;
            Skills = skills;
            Type = type;
            UserId = userId;
        }
    }
}
