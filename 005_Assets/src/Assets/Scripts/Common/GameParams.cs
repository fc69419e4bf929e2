/*
 * A static table of game constants and lookup rules: starting resources, special item ids, level
 * thresholds, scene-name prefixes, currency rates, and fixed lists of boss missions, boss mobs,
 * NPC groups and rating types. The static methods map one enum onto another, such as mission to
 * location, NPC to placement group, mob or amount type to rating type, and amount type to base
 * item type and back. Other methods derive numbers from hero level or mob type: mob counts with
 * random variation, reward coefficients, NPC quest cool-downs and caps, and party level ranges.
 * Currency conversions all pass through US dollars as the common unit. The methods keep no state
 * of their own, so they can be called in any order; only GetMobTypesCount and GenerateMobCount
 * draw from CustomRandom.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Reward;
using Common.Types;
using Common.Utils;
using Obravel.Common;
using Obravel.Extentions;
using LevelProgressType = Common.Types.LevelProgressType;

namespace Common
{
	public class GameParams
	{
		public const int DefaultGold = 250;
		public const int DefaultCrystal = 5;
		public const int DefaultHealthPotions = 6; 
		public const int DefaultManaPotions = 5;
		public const int DefaultLevelProgress = -1;
		public const int DefaultReputation = 0;
		public const LanguageCode DefaultLanguage = LanguageCode.En;

        public const long HealthItemId = -10;
        public const long ManaItemId = -20;

		public const int MinLevelRequired = 7;
        public const short MaxDragonLevel = 10;
		public const int MinHeroLevelForParty = 3;
        public const byte MaxOnFloor = 50;
        private const float RecommendPercent = 0.7f;
	    
        public const string HomeGamePrefix = "Home";
        public const string CastleFloor = "CastleFloor";
        public const string DragonGamePrefix = "Dragon";
        public const string NazgulGamePrefix = "Nazgul";
        public const string BossGamePrefix = "BossArena";
        public const string DarkGamePrefix = "DarkTower";
        /// <summary>
        /// Gold per US dollar. Together with USDToCrystalRate, CrystalToGold converts 1 crystal
        /// into 2000 / 5 = 400 gold.
        /// </summary>
        public const float USDToGoldRate = 2000;
        public const float USDToCrystalRate = 5;

	    public static RelationType[] FriendTypes = new[] {RelationType.Friend, RelationType.FbFriend};
	    public static DevicePlatformType[] DevicePlatformsForSend = new[] {DevicePlatformType.Android, DevicePlatformType.Ios, DevicePlatformType.WP8};
	    /// <summary>
	    /// Keyed by the same group byte that GetNpcTypeSituated returns. Group 0 holds the same
	    /// eleven types as that method's 0 case. Group 1 holds five of the seven types it places in
	    /// group 1; CastleWeaponSmith and CastleWeaponShop are not listed here.
	    /// </summary>
	    public static readonly Dictionary<byte, NpcType[]> OnceNpcTalkNpcTypes = new Dictionary<byte, NpcType[]>
	    {
            {0, new[] {NpcType.Mage, NpcType.ChangeLeader, NpcType.Tavern, NpcType.ScrollTrader, 
                NpcType.WeaponTrader, NpcType.ResourceTrader, NpcType.SkillUpgrade, NpcType.WeaponUpgrade,
                NpcType.Father, NpcType.Wife, NpcType.Kid}},
            {1, new[] {NpcType.Angel, NpcType.Elrond, NpcType.Griffon, NpcType.Lifter, NpcType.CastleScrollTrader}},
	    };

	    /// <summary>
	    /// IsBossLocation scans this list, so a mission counts as a boss mission only if it appears
	    /// here.
	    /// </summary>
	    public static readonly LevelProgressType[] BossMissions = new[]
	    {
	        LevelProgressType.Forest2, 
	        LevelProgressType.Forest7, 
	        LevelProgressType.Desert3, 
	        LevelProgressType.Desert8, 
	        LevelProgressType.Swamp4, 
	        LevelProgressType.Swamp9, 
	        LevelProgressType.Winter5
	    };

        public static IList<MobType> MobBosses = new List<MobType>{
			MobType.OgreBoss,
            MobType.Bear,
            MobType.OgreMongolBoss,
            MobType.BearWinter,
            MobType.ScorpionBoss,
            MobType.RhinoBoss,
            MobType.ArchmageBoss,
            MobType.MammothBoss,
		};

	    /// <summary>
	    /// These quest types pair with GetNpcQuestGenerateCoef, which gives OnceNpcTalk weight 2
	    /// and every other type 1.
	    /// </summary>
	    public static readonly IList<QuestType> NpcQuestTypes = new List<QuestType>
	    {
            QuestType.OnceNpcTalk,
            QuestType.OnceMission,
            QuestType.OnceMonsterKill,
	    };

        /// <summary>
        /// GetRatingTypeByMobType yields the four killer ratings and GetRatingTypeByAmountType the
        /// three miner ratings, so together they cover every entry here.
        /// </summary>
        public static RatingType[] Achievements = new[]
        {
            RatingType.MobKillers,
            RatingType.NazgulKillers,
            RatingType.DragonKillers,
            RatingType.GoldMiners,
            RatingType.CrystalMiners,
            RatingType.TeethMiners,
            RatingType.BossKillers
        };

        public static readonly int RecommendFloorCount = 35;


        /// <summary>
        /// Groups each numbered mission under its region. Tower maps to InfiniteTower, Dragon and
        /// BrokenCastle map to Raid, and the two dungeon missions map to Dungeon. Any other value
        /// falls to InFuture, so unlike the DungeonType overload this one never throws.
        /// </summary>
        public static LocationType GetLocationType(LevelProgressType levelProgressType)
		{
			switch (levelProgressType)
			{
			    case LevelProgressType.Forest1:
                case LevelProgressType.Forest2:
                case LevelProgressType.Forest3:
                case LevelProgressType.Forest4:
                case LevelProgressType.Forest5:
                case LevelProgressType.Forest6:
                case LevelProgressType.Forest7:
					return LocationType.Forest;
                case LevelProgressType.Desert1:
                case LevelProgressType.Desert2:
                case LevelProgressType.Desert3:
                case LevelProgressType.Desert4:
                case LevelProgressType.Desert5:
                case LevelProgressType.Desert6:
                case LevelProgressType.Desert7:
                case LevelProgressType.Desert8:
					return LocationType.Desert;
                case LevelProgressType.Swamp1:
                case LevelProgressType.Swamp2:
                case LevelProgressType.Swamp3:
                case LevelProgressType.Swamp4:
                case LevelProgressType.Swamp5:
                case LevelProgressType.Swamp6:
                case LevelProgressType.Swamp7:
                case LevelProgressType.Swamp8:
                case LevelProgressType.Swamp9:
					return LocationType.Swamp;
                case LevelProgressType.Winter1:
                case LevelProgressType.Winter2:
                case LevelProgressType.Winter3:
                case LevelProgressType.Winter4:
                case LevelProgressType.Winter5:
                case LevelProgressType.Winter6:
                case LevelProgressType.Winter7:
				case LevelProgressType.Winter8:
				case LevelProgressType.Winter9:
					return LocationType.Winter;
				case LevelProgressType.Tower:
					return LocationType.InfiniteTower;
                case LevelProgressType.Dragon:
				case LevelProgressType.BrokenCastle:
					return LocationType.Raid;
				case LevelProgressType.DungeonSwamp:
				case LevelProgressType.DungeonDesert:
					return LocationType.Dungeon;
                default:
					return LocationType.InFuture;
            }
        }

		/// <summary>
		/// Only Desert and Swamp are handled; any other DungeonType throws NotImplementedException.
		/// </summary>
		public static LocationType GetLocationType(DungeonType levelProgressType)
		{
			switch (levelProgressType)
			{
				case DungeonType.Desert:
					return LocationType.Desert;
				case DungeonType.Swamp:
					return LocationType.Swamp;
				default:
					throw new NotImplementedException();
			}
		}

        /// <summary>
        /// Makes a linear scan of the seven BossMissions entries. For example, Forest2 returns true
        /// and Forest3 returns false.
        /// </summary>
        public static bool IsBossLocation(LevelProgressType levelProgressType)
        {
            foreach (LevelProgressType bossMission in BossMissions)
            {
                if (bossMission == levelProgressType)
                    return true;
            }

            return false;
        }

	    /// <summary>
	    /// Returns 0 or 1 as the NPC's placement group, matching the keys of OnceNpcTalkNpcTypes.
	    /// Any NpcType not listed, for example a newly added one, throws, so each new type needs a
	    /// case here.
	    /// </summary>
	    public static byte GetNpcTypeSituated(NpcType npcType)
	    {
	        switch (npcType)
	        {
	            case NpcType.Mage:
	            case NpcType.ChangeLeader:
	            case NpcType.Tavern:
	            case NpcType.ScrollTrader:
	            case NpcType.WeaponTrader:
	            case NpcType.ResourceTrader:
	            case NpcType.SkillUpgrade:
	            case NpcType.WeaponUpgrade:
	            case NpcType.Father:
	            case NpcType.Wife:
	            case NpcType.Kid:
	                return 0;
	            case NpcType.Angel:
	            case NpcType.Elrond:
	            case NpcType.Griffon:
                case NpcType.Lifter:
	            case NpcType.CastleScrollTrader:
                case NpcType.CastleWeaponSmith:
                case NpcType.CastleWeaponShop:
	                return 1;
	            default:
	                throw new Exception(string.Format("GetNpcTypeSituated unknown case={0}. Please Add this case!!!", npcType));
	        }
	    }

        public static int GetMobTypesCount(int maxHeroLevel, LevelProgressType levelProgressType, out KillMobSubType killMobSubType)
	    {
            // A single draw is compared against bands of width 0.2. A band yields its fixed count
            // only when its level conditions hold; otherwise the code falls through to the
            // single-type result at the end.
            double randomRange = CustomRandom.RandomRange();
            if (randomRange < 0.2)
            {
                // The cast compares the enum's underlying byte value, so this test depends on the
                // declaration order of LevelProgressType.
                if (maxHeroLevel >= 10 && (byte)levelProgressType >= 7)
                {
                    killMobSubType = KillMobSubType.Count2;
                    return 2;    
                }
            }
            else if (randomRange < 0.4)
            {
                // This band needs both hero level 20 and a mission value of at least 15. The 4 and
                // 5 bands below check only hero level.
                if (maxHeroLevel >= 20 && (byte)levelProgressType >= 15)
                {
                    killMobSubType = KillMobSubType.Count3;
                    return 3;
                }
            }
            else if (randomRange < 0.6)
            {
                if (maxHeroLevel >= 14)
                {
                    killMobSubType = KillMobSubType.Count4;
                    return 4;    
                }
            }
            else if (randomRange < 0.8)
            {
                if (maxHeroLevel >= 18)
                {
                    killMobSubType = KillMobSubType.Count5;
                    return 5;
                }
            }

            // Reached when the draw is 0.8 or more, or when a band's conditions fail. For example,
            // a draw of 0.5 with maxHeroLevel 12 fails the level-14 test. The subtype is always
            // Count1, while the returned number comes from a second random draw.
            killMobSubType = KillMobSubType.Count1;
            return CustomRandom.RandomRange(1, 4);
	    }

        /// <summary>
        /// The per-type base is usually a constant plus rewardLevel. Large mobs add only a fraction
        /// of rewardLevel, and any type not listed gets 1 if it is a boss, otherwise 0. For
        /// example, Ogre at rewardLevel 25 gives 3 + 25 / 10 = 5 through integer division.
        /// </summary>
        public static int GenerateMobCount(MobType mobType, int rewardLevel, int mobTypesCount)
        {
            int result;
            switch (mobType)
            {
                case MobType.ZombieGreen:
                    result = 36 + rewardLevel;
                    break;
                case MobType.ZombiePurple:
                    result = 60 + rewardLevel;
                    break;
				case MobType.ZombieDesert:
                    result =  54 + rewardLevel;
                    break;
				case MobType.ZombieMummy:
                    result =  78 + rewardLevel;
                    break;
				case MobType.ZombieSwamp1:
                    result =  54 + rewardLevel;
                    break;
				case MobType.ZombieSwamp2:
                    result = 42 + rewardLevel;
                    break;
                case MobType.ZombieWinter1:
                case MobType.ZombieWinter2:
                    result = 60 + rewardLevel;
                    break;
                case MobType.Skeleton:
                    result = 48 + rewardLevel;
                    break;
                case MobType.ArmoredSkeleton:
                    result = 42 + rewardLevel;
                    break;
                case MobType.Bat:
                    result = 36 + rewardLevel;
                    break;
                case MobType.BatSpit:
                    result = 24 + rewardLevel;
                    break;
                case MobType.Wolf:
                    result =  24 + rewardLevel;
                    break;
                case MobType.BoarZombie:
                case MobType.WolfZombie:
                    result = 30 + rewardLevel;
                    break;
                case MobType.Boar:
                    result = 30 + rewardLevel;
                    break;
                case MobType.Ogre:
                    result = 3 + rewardLevel / 10;
                    break;
                case MobType.Spider:
                    result =  30 + rewardLevel;
                    break;
                case MobType.Worgen:
                case MobType.WolfWinter:
                case MobType.Harpy:
                    result = 50 + rewardLevel;
                    break;
                case MobType.KillFlower:
                    result =  36 + rewardLevel;
                    break;
                case MobType.AcultistAxe:
				case MobType.AcultistSpear:
                    result =  30 + rewardLevel;
                    break;
                case MobType.AcultistSword:
                    result = 36 + rewardLevel;
                    break;
                case MobType.AcultistAxeWinter:
				case MobType.AcultistSwordWinter:
				case MobType.AcultistSpearWinter:
                    result = 40 + rewardLevel;
                    break;
                case MobType.TreeWalker:
                    result = 12 + rewardLevel / 4;
                    break;
                case MobType.Golem:
                    result = 12 + rewardLevel / 3;
                    break;
                case MobType.BearWinter:
                    result = 3 + rewardLevel / 10;
                    break;
                case MobType.Scorpion:
                    result = 3 + rewardLevel / 20;
                    break;
                case MobType.Rhino:
                    result = 2 + rewardLevel / 20;
                    break;
                case MobType.GolemWinter:
                    result = 3 + rewardLevel / 10;
                    break;
                default:
                    result = mobType.IsBoss() ? 1 : 0;
                    break;
            }
            // The spread is about ±10% of the base, using integer division truncated toward zero.
            // A base of 60 gives up = 6 and down = -6, while any base below 10 gives 0 and 0.
            var up = result / 10;
            // The expression evaluates as (-result) / 10, which truncates toward zero, so down is
            // always the negation of up.
            var down = -1 * result / 10;
            result = result + CustomRandom.RandomRange(down, up + 1);
            // The total is split evenly across mobTypesCount types and floored at 1, so even a
            // base of 0 returns 1. For example, Skeleton at rewardLevel 12 has a base of 60; with
            // a zero offset and 4 types, each type needs 15. A mobTypesCount of 0 throws
            // DivideByZeroException.
            return Math.Max(1, result / mobTypesCount);
        }

        /// <summary>
        /// Returns a fixed per-type coefficient. Any type without a case returns 0, including the
        /// Nazgul types and DragonBoss.
        /// </summary>
        public static float MobTypeRewardCoef(MobType mobType)
        {
            switch (mobType)
            {
                case MobType.ZombieGreen:
                    return 0.4f;
                case MobType.ZombiePurple:
                    return 0.5f;
                case MobType.Skeleton:
                    return 0.6f;
                case MobType.Bat:
                    return 0.4f;
                case MobType.Wolf:
                    return 0.8f;
                case MobType.Boar:
                    return 0.9f;
                case MobType.Ogre:
                    return 1.7f;
                case MobType.OgreBoss:
					return 2f;
                case MobType.Bear:
                    return 2.2f;
                case MobType.ZombieDesert:
                    return 1f;
                case MobType.ZombieMummy:
                    return 1.05f;
                case MobType.Spider:
                    return 1.1f;
                case MobType.ArmoredSkeleton:
                    return 1.15f;
				case MobType.ScorpionBoss:
                    return 2.4f;
                case MobType.BatSpit:
                    return 1.2f;
                case MobType.Golem:
                    return 1.5f;
                case MobType.Scorpion:
                    return 1.8f;
				case MobType.OgreMongolBoss:
					return 2.6f;
				case MobType.ZombieSwamp1:
					return 1.1f;
				case MobType.ZombieSwamp2:
					return 1.15f;
                case MobType.WolfZombie:
                    return 1.2f;
                case MobType.BoarZombie:
                    return 1.25f;
                case MobType.KillFlower:
                    return 1.3f;
                case MobType.AcultistAxe:
                    return 1.35f;
                case MobType.AcultistSword:
				    return 1.4f;
				case MobType.AcultistSpear:
                    return 1.45f;
                case MobType.TreeWalker:
                    return 1.6f;
				case MobType.Rhino:
                    return 1.9f;
                case MobType.RhinoBoss:
					return 2.8f;
				case MobType.ArchmageBoss:
					return 3f;
                case MobType.ZombieWinter1:
                    return 1.15f;
                case MobType.ZombieWinter2:
                    return 1.2f;
                case MobType.WolfWinter:
                case MobType.Harpy:
                case MobType.Worgen:
                    return 1.3f;
                case MobType.AcultistAxeWinter:
                case MobType.AcultistSwordWinter:
                case MobType.AcultistSpearWinter:
                    return 1.4f;
                case MobType.GolemWinter:
                    return 1.6f;
                case MobType.BearWinter:
                    return 2f;
                case MobType.MammothBoss:
                    return 3f;
            }
            return 0;
        }

	    public static int GetNpcQuestGenerateCoef(QuestType questType)
	    {
	        switch (questType)
	        {
	            case QuestType.OnceNpcTalk:
	                return 2;
	        }

	        return 1;
	    }

        /// <summary>
        /// The thresholds match those of GetMaxCountForNpcQuests, apart from its extra step below
        /// 5. Each bound is exclusive, so level 15 falls into the 1200 step, not the 1500 step.
        /// </summary>
        public static int GetPendingForNpcQuests(int maxHeroLevel)
	    {
	        if (maxHeroLevel < 10)
	            return 1800; // 30 minut
            if (maxHeroLevel < 15)
	            return 1500; // 25 minut
            if (maxHeroLevel < 20)
	            return 1200; // 20 minut
            if (maxHeroLevel < 26)
	            return 900; // 15 minut
	        return 600; // 10 minut
	    }

	    /// <summary>
	    /// Below level 5 no NPC quests are allowed. For example, level 12 gives 5 and level 26 or
	    /// higher gives 12.
	    /// </summary>
	    public static int GetMaxCountForNpcQuests(int maxLevel)
        {
            if (maxLevel < 5)
	            return 0;
            if (maxLevel < 10)
	            return 3;
            if (maxLevel < 15)
	            return 5;
            if (maxLevel < 20)
	            return 7;
            if (maxLevel < 26)
	            return 9;
            return 12;
        }

	    /// <summary>
	    /// Returns the minimum max hero level at which the NPC becomes available. Mage, and any
	    /// other type without a case, returns 1000.
	    /// </summary>
	    public static int GetNpcAvailableFromMaxHeroLevel(NpcType npcType)
	    {
	        switch (npcType)
	        {
	            case NpcType.CastleWeaponShop:
	            case NpcType.ChangeLeader:
	            case NpcType.ScrollTrader:
	            case NpcType.WeaponTrader:
	            case NpcType.ResourceTrader:
	                return 5;
	            case NpcType.Kid:
	                return 6;
	            case NpcType.Wife:
	                return 7;
	            case NpcType.Father:
	                return 8;
	            case NpcType.Tavern:
                    return 9;
	            case NpcType.SkillUpgrade:
	                return 10;
	            case NpcType.CastleWeaponSmith:
	            case NpcType.WeaponUpgrade:
	                return 11;
	            case NpcType.CastleScrollTrader:
	                return 12;
	            case NpcType.Elrond:
	                return 13;
	            case NpcType.Angel:
	                return 14;
	            case NpcType.Griffon:
	            case NpcType.Lifter:
	                return 15;
	        }
	        return 1000;
	    }

        public static RatingType GetRatingTypeByMobType(MobType key)
        {
            // DragonBoss and the Nazgul types are matched before the IsBoss check, so they never
            // fall into BossKillers even if IsBoss is true for them.
            switch (key)
            {
                case MobType.FatNazgul:
                case MobType.SlimNazgul:
                case MobType.MegaNazgul:
                    return RatingType.NazgulKillers;
                case MobType.DragonBoss:
                    return RatingType.DragonKillers;
                default:
                    return key.IsBoss() ? RatingType.BossKillers : RatingType.MobKillers;
            }
        }

        /// <summary>
        /// Only Gold, Crystal and Teeth map to a rating; any other amount type throws.
        /// </summary>
        public static RatingType GetRatingTypeByAmountType(AmountType paymentType)
	    {
	        switch (paymentType)
	        {
	            case AmountType.Gold:
	                return RatingType.GoldMiners;
	            case AmountType.Crystal:
	                return RatingType.CrystalMiners;
	            case AmountType.Teeth:
	                return RatingType.TeethMiners;
	            default:
	                throw new Exception(string.Format("Unknown RatingType by AmountType={0}", paymentType));
	        }
	    }

	    /// <summary>
	    /// First picks offsets relative to heroLevel by level band, then turns them into absolute
	    /// levels clamped to at least MinHeroLevelForParty. Max is also capped at
	    /// ExpHelper.StorageItem.MaxHeroLevel.
	    /// </summary>
	    public static void GetMinMaxHeroLevelForParty(int heroLevel, out int min, out int max)
	    {
	        if (heroLevel < 5)
	        {
	            min = 1;
	            max = 1;
	        }
	        else if (heroLevel < 10)
	        {
	            min = 0;
                max = 1;
	        }
	        else if (heroLevel < 15)
	        {
	            min = -2;
                max = 3;
	        }
	        else if (heroLevel < 20)
	        {
	            min = -3;
                max = 4;
	        }
	        else
	        {
	            min = -3;
                max = 5;
	        }

	        // For example, heroLevel 12 uses offsets -2 and +3, giving min 10 and max 15, provided
	        // MaxHeroLevel is at least 15. HeroLevel 4 uses 1 and 1, giving 5 and 5. HeroLevel 1
	        // gives max(3, 2) = 3 for both.
	        min = Math.Max(MinHeroLevelForParty, heroLevel + min);
	        max = Math.Min(Math.Max(MinHeroLevelForParty, heroLevel + max), (int) ExpHelper.StorageItem.MaxHeroLevel);
	    }

	    /// <summary>
	    /// This is the inverse of GetAmountTypeByBaseItemType; both cover only Gold, Crystal(s) and
	    /// Teeth and throw otherwise, so a new currency needs a case in each.
	    /// </summary>
	    public static BaseItemType GetBaseItemTypeByAmountType(AmountType amountType)
	    {
	        switch (amountType)
	        {
	            case AmountType.Gold:
	                return BaseItemType.Gold;
                case AmountType.Crystal:
	                return BaseItemType.Crystals;
	            case AmountType.Teeth:
	                return BaseItemType.Teeth;
	            default:
	                throw new Exception(string.Format("Unknown BaseItemType for AmountType={0}. Please add new case!!!", amountType));
	        }
	    }

        public static AmountType GetAmountTypeByBaseItemType(BaseItemType baseItemType)
        {
            switch (baseItemType)
            {
                case BaseItemType.Gold:
                    return AmountType.Gold;
                case BaseItemType.Crystals:
                    return AmountType.Crystal;
                case BaseItemType.Teeth:
                    return AmountType.Teeth;
                default:
                    throw new Exception(string.Format("Unknown AmountType for BaseItemType={0}. Please add new case!!!", baseItemType));
            }
        }

	    /// <summary>
	    /// Rounding uses the float Round extension from Obravel.Extentions. For example, 0.5 USD
	    /// gives 1000 gold.
	    /// </summary>
	    public static int USDToGold(float usd)
	    {
	        return (usd * USDToGoldRate).Round();
	    }

        public static int USDToCrystal(float usd)
        {
            return (usd * USDToCrystalRate).Round();
        }

	    /// <summary>
	    /// This is float division because the rate is a float, so 250 gold returns 0.125 rather
	    /// than 0.
	    /// </summary>
	    public static float GoldToUSD(int gold)
	    {
            return gold / USDToGoldRate;
	    }

        public static float CrystalToUSD(int crystal)
        {
            return crystal / USDToCrystalRate;
        }

        /// <summary>
        /// Converts through USD, so 2000 gold becomes 1 USD and then 5 crystals. Any amount below
        /// 400 gold is under one crystal before rounding.
        /// </summary>
        public static int GoldToCrystal(int gold)
        {
            return USDToCrystal(GoldToUSD(gold));
        }

        /// <summary>
        /// Converts through USD; for example, 3 crystals become 0.6 USD and then 1200 gold.
        /// </summary>
        public static int CrystalToGold(int crystal)
        {
            return USDToGold(CrystalToUSD(crystal));
        }
    }
}
