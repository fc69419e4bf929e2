/*
 * Holds fixed reward and party rules for each raid type: party size, hero level, reward bags,
 * experience, funds and reputation. Most results come from constant tables switched on RaidType,
 * and unknown types fall to a default. The Dark raid takes its bags and funds from
 * DarkTowerHelper, keyed by the raid level. GetExperience reuses FinishLevelHelper.GetExp and
 * splits the result across the HeroesForRaid party size.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using Obravel.Extentions;

namespace Common.Helpers {
	public static class FinishRaidHelper {

		/// <summary>
		/// Unknown raid types count as a single hero.
		/// </summary>
		public static int HeroesForRaid(RaidType raidType) {
			switch (raidType) {
				case RaidType.Boss:
					return 4;
				case RaidType.Nazgul:
					return 3;
				case RaidType.Dragon:
					return 5;
				case RaidType.Dark:
					return 3;
				default:
				return 1;
			}
		}

	    public static byte GetHeroLevel(RaidType raidType)
	    {
	        switch (raidType)
	        {
	            case RaidType.Boss:
	                return 7;
	            case RaidType.Nazgul:
                    return 3;
	            case RaidType.Dragon:
	                return 20;
                case RaidType.Dark:
			        return 10;
                default:
	                return 3;
	        }
	    }

	    /// <summary>
	    /// Boss raids pay two bags whose item depends on the location, with other locations falling
	    /// back to the generic boss-raid bag. Nazgul raids pay three fixed bags and Dragon raids
	    /// five. Dark raids turn each DarkTowerHelper bag type into its tower bag item, and a type
	    /// with no mapping is skipped by continue, which moves on to the next pair. Other raid
	    /// types get an empty dictionary.
	    /// </summary>
	    public static Dictionary<BaseItemType,byte> GetBags(RaidType raidType, byte level, LocationType locationType)
	    {
	        switch (raidType)
	        {
	            case RaidType.Boss:
	                BaseItemType baseItemTypeBossRadBag;
	                switch (locationType)
	                {
	                    case LocationType.Forest:
	                        baseItemTypeBossRadBag = BaseItemType.MysteryBagBossRaidForest;
	                        break;
	                    case LocationType.Desert:
	                        baseItemTypeBossRadBag = BaseItemType.MysteryBagBossRaidDesert;
	                        break;
	                    case LocationType.Swamp:
	                        baseItemTypeBossRadBag = BaseItemType.MysteryBagBossRaidSwamp;
	                        break;
	                    case LocationType.Winter:
	                        baseItemTypeBossRadBag = BaseItemType.MysteryBagBossRaidWinter;
	                        break;
                        default:
	                        baseItemTypeBossRadBag = BaseItemType.MysteryBagBossRaid;
	                        break;
	                }
			        return new Dictionary<BaseItemType, byte> {{baseItemTypeBossRadBag, 2}};
	            case RaidType.Nazgul:
			        return new Dictionary<BaseItemType, byte> {{BaseItemType.MysteryBagDarkKnightRaid, 3}};
	            case RaidType.Dragon:
			        return new Dictionary<BaseItemType, byte> {{BaseItemType.MysteryBagDragonRaid, 5}};
                case RaidType.Dark:
			        var levelDarkTowerRaid = DarkTowerHelper.GetRewardBags(level);
			        var result = new Dictionary<BaseItemType, byte>();
			        foreach (var pair in levelDarkTowerRaid) {
			            BaseItemType baseItemType;
			            switch (pair.Key) {
			                case BagType.Normal:
			                    baseItemType = BaseItemType.NormalBagDarkTower;
			                    break;
			                case BagType.Bronze:
			                    baseItemType = BaseItemType.BronzeBagDarkTower;
			                    break;
			                case BagType.Silver:
			                    baseItemType = BaseItemType.SilverBagDarkTower;
			                    break;
			                case BagType.Gold:
			                    baseItemType = BaseItemType.GoldBagDarkTower;
			                    break;
			                default:
			                    continue;
			            }
			            result.Add(baseItemType, pair.Value);
			        }
			        return result;
                default:
			        return new Dictionary<BaseItemType, byte>();
	        }
	    }

	    /// <summary>
	    /// Dark raids fall to the default of 0 here; their bags come from GetBags and
	    /// GetGoldBagCount instead.
	    /// </summary>
	    public static byte GetBagCount(RaidType raidType) {
			switch (raidType) {
				case RaidType.Boss:
					return 2;
				case RaidType.Nazgul:
					return 3;
				case RaidType.Dragon:
					return 5;
                default:
					return 0;
			}
		}

		public static byte GetGoldBagCount(RaidType raidType) {
			switch (raidType) {
				case RaidType.Dark:
					return 1;
			}
			return 0;
		}

		/// <summary>
		/// Boss raids score the caller's mob dictionary as given. Nazgul raids replace it with one
		/// of each of the three Nazgul bosses at the raid level, and Dragon raids with a single
		/// dragon boss. Dark raids give 0, and unknown types set mobs to null, which also gives 0.
		/// The sum is integer-divided by the party size, so 1000 experience in a Nazgul raid gives
		/// each of three heroes 333.
		/// </summary>
		public static int GetExperience(RaidType raidType, byte raidBossLevel, byte heroLevel, Dictionary<MobTypeLevel, UInt16> mobs) {
			switch (raidType)
			{
				case RaidType.Nazgul:
					mobs = new Dictionary<MobTypeLevel, ushort>() {
						{new MobTypeLevel(MobType.SlimNazgul, raidBossLevel), 1 },
						{new MobTypeLevel(MobType.MegaNazgul, raidBossLevel), 1 },
						{new MobTypeLevel(MobType.FatNazgul, raidBossLevel), 1 }
					};
					break;
				case RaidType.Boss:
					break;
				case RaidType.Dragon:
					mobs = new Dictionary<MobTypeLevel, ushort>() {
						{new MobTypeLevel(MobType.DragonBoss, raidBossLevel), 1 },
					};
					break;
			    case RaidType.Dark:
			        return 0;
                default:
					mobs = null;
					break;
			}
			return mobs == null ? 0 : FinishLevelHelper.GetExp(mobs, heroLevel) / HeroesForRaid(raidType);
		}

		/// <summary>
		/// Amounts grow in level tiers. A Nazgul raid at level 10 gives (135, 0, 2), at 25 gives
		/// (300, 0, 4), and above 30 the third part stays at 5. Math.Max keeps the first part from
		/// going negative below level 1. Boss raids fill only the third part, using the same tiers.
		/// </summary>
		public static Funds GetFunds(RaidType raidType, int raidBossLevel) {
			switch (raidType) {
				case RaidType.Nazgul:
					if (raidBossLevel <= 20) {
						return new Funds(Math.Max(0, (raidBossLevel - 1) * 15), 0, raidBossLevel / 10 + 1);
					}

					if (raidBossLevel <= 30) {
						return new Funds((raidBossLevel - 10) * 20, 0, (raidBossLevel - 20) / 5 + 3);
					}

					return new Funds((raidBossLevel - 20) * 25, 0, 5);
				case RaidType.Boss:
					if (raidBossLevel <= 20) {
						return new Funds(0, 0, raidBossLevel / 10 + 1);
					}

					if (raidBossLevel <= 30) {
						return new Funds(0, 0, (raidBossLevel - 20) / 5 + 3);
					}
					return new Funds(0, 0, 5);
				case RaidType.Dragon:
					// Dragon teeth rise by one per level up to 25, then by five per level to 50 at
					// level 30, and stay at 50 after that; level 28 gives 40.
					var dragonFunds = new Funds(raidBossLevel * 50, 1, 0);
					if (raidBossLevel <= 25)
					{
						dragonFunds.Set(AmountType.Teeth, raidBossLevel);
					}
					else if (raidBossLevel <= 30)
					{
						dragonFunds.Set(AmountType.Teeth, (raidBossLevel - 25) * 5 + 25);
					}
					else
					{
						dragonFunds.Set(AmountType.Teeth, 50);
					}
					return dragonFunds;
                case RaidType.Dark:
			        Funds funds;
			        Dictionary<BagType, byte> bag;
			        // Only the funds are returned, and the bag output is discarded.
			        DarkTowerHelper.GetReward(((byte) raidBossLevel), out funds, out bag);
			        return funds;
                default:
					return new Funds(0, 0, 0);
			}
		}


		/// <summary>
		/// Dragon reputation starts at 5 for level 20 and adds one for every two levels, so level
		/// 30 gives 10. Levels below 20 give less, because integer division truncates toward zero;
		/// level 15 gives 3.
		/// </summary>
		public static int GetReputation(RaidType raidType, int raidBossLevel) {
			switch (raidType) {
				case RaidType.Boss:
				case RaidType.Dark:
					return 1 + raidBossLevel / 10;
				case RaidType.Nazgul:
					return 1 + raidBossLevel / 10;
				case RaidType.Dragon:
					return 5 + (raidBossLevel-20)/2;
			}
			return 0;
		}

	    public static bool IsCastleOpen(LevelProgressType levelProgressType){
            // Relies on the numeric order of LevelProgressType, so every value at or above Forest2
            // counts as open.
            return levelProgressType >= LevelProgressType.Forest2;
	    }
    }
}
