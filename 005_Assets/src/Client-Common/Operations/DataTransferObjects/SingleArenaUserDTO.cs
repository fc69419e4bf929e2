/*
 * Holds one user's single-arena entry: hero bytes, user id, highest level, party name, rank and
 * score. Every value except Heroes is marked required.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.DataTransferObjects;

namespace Common.Operations.DataTransferObjects
{
    //DTO для хранения пользователей, хранящихся в SingleArena
    public class SingleArenaUserDTO : BaseDTO
    {
        //Герои, ids
        [DataMember(Code = 180, IsOptional = true)]
        public byte[] Heroes { get; private set; }

        /// <summary>
        /// Codes 225 and 195 are the same ones HeroDTO uses for UserId and PartyName.
        /// </summary>
        [DataMember(Code = 225, IsOptional = false)]
        public long UserId { get; private set; }

        [DataMember(Code = 182, IsOptional = false)]
        public int MaxLevel { get; private set; }

        [DataMember(Code = 195, IsOptional = false)]
        public string PartyName { get; private set; }

        [DataMember(Code = 127, IsOptional = false)]
        public int Rank { get; private set; }

        [DataMember(Code = 126, IsOptional = false)]
        public int Score { get; private set; }

        /// <summary>
        /// The setters are private, so only the constructors set these values.
        /// </summary>
        public SingleArenaUserDTO() { }

        public SingleArenaUserDTO(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// The arguments are alphabetical except userId, which comes last. Match positions
        /// carefully.
        /// </summary>
        public SingleArenaUserDTO(byte[] heroes, int maxLevel, string partyName, int rank, int score, long userId)
        {
            Heroes = heroes;
            MaxLevel = maxLevel;
            PartyName = partyName;
            Rank = rank;
            Score = score;
            UserId = userId;
        }
    }
}
