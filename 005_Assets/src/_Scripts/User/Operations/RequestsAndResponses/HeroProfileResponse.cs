/*
 * Response that bundles a hero's identity, inventory, relation, online state and progress counters
 * into sixteen required properties. It is built in one of two ways: the sixteen-argument
 * constructor assigns every property directly, while the dictionary constructor hands the
 * byte-keyed map to BaseResponse and sets nothing itself. All setters are private, so outside code
 * can only read the values once the object exists. Several codes recur in other messages, such as
 * 225 for UserId and 179 for Inventory, so one key is shared across these types.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	/// <summary>
    /// Ответ - профиль героя
	/// Информации лимитирована, в отличном от HeroResponse, он содержит инфо о прогрессе (сколько мобов убито - сколько всего и тд)
	/// Создан для того, чтобы посылать меньше инфо при просмотре героев других игроков и не только (проще если только)
    /// </summary>
    public class HeroProfileResponse : BaseResponse
    {
        public HeroProfileResponse() { }

		public HeroProfileResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Arguments map one to one, in order, onto the properties; no value is checked, so a null
        /// partyName or inventory is stored as null, and the inventory list is kept by reference
        /// rather than copied.
        /// </summary>
        public HeroProfileResponse(
            long userId, 
            long heroId, 
            int experience, 
            byte heroType, 
            string partyName, 
            long skills,
            List<Dictionary<byte, object>> inventory,
            byte relationType,
            bool online,
            int levelProgress,
            int maxHeroLevel,
            int reputation,
            int bossesKill,
            int mobsKill,
            int rank,
            int friendsCount)
        {            
            UserId = userId;
            HeroId = heroId;
            Experience = experience;
            HeroType = heroType;
            PartyName = partyName;
            Skills = skills;
            Inventory = inventory;
            RelationType = relationType;
            Online = online;
            LevelProgress = levelProgress;
            MaxHeroLevel = maxHeroLevel;
            Reputation = reputation;
            BossesKill = bossesKill;
            MobsKill = mobsKill;
            Rank = rank;
            FriendsCount = friendsCount;
            
        }

        [DataMember(Code = (byte)225, IsOptional = false)]
        public long UserId { get; private set; }
        [DataMember(Code = (byte)193, IsOptional = false)]
        public long HeroId { get; private set; }
        [DataMember(Code = (byte)187, IsOptional = false)]
        public int Experience { get; private set; }
        /// <summary>
        /// Code 188 matches HeroType in UnlockHeroRequest and UpdateInventoryRequest, where it is
        /// also a byte.
        /// </summary>
        [DataMember(Code = (byte)188, IsOptional = false)]
        public byte HeroType { get; private set; }
        /// <summary>
        /// Shares code 195 with Name in RegistrateRequest and RegistrateResponse.
        /// </summary>
        [DataMember(Code = (byte)195, IsOptional = false)]
        public string PartyName { get; private set; }
        [DataMember(Code = (byte)159, IsOptional = false)]
        public long Skills { get; private set; }
        [DataMember(Code = (byte)179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
        [DataMember(Code = (byte)153, IsOptional = false)]
        public byte RelationType { get; private set; }
        [DataMember(Code = (byte)143, IsOptional = false)]
        public bool Online { get; private set; }
        [DataMember(Code = (byte)177, IsOptional = false)]
        public int LevelProgress { get; private set; }
        [DataMember(Code = (byte)182, IsOptional = false)]
        public int MaxHeroLevel { get; private set; }
        [DataMember(Code = (byte)133, IsOptional = false)]
        public int Reputation { get; private set; }
        [DataMember(Code = (byte)139, IsOptional = false)]
        public int BossesKill { get; private set; }
        [DataMember(Code = (byte)158, IsOptional = false)]
        public int MobsKill { get; private set; }
        [DataMember(Code = (byte)137, IsOptional = false)]
        public int Rank { get; private set; }
        [DataMember(Code = (byte)138, IsOptional = false)]
        public int FriendsCount { get; private set; }
    }
}
