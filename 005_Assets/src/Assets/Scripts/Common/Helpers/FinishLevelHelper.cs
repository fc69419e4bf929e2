/*
 * Checks and computes end-of-level results against per-location limits kept in storage. GetFullExp
 * builds on GetExp, which sums a per-mob experience formula using coefficients from
 * UnitStatsHelper.MobStats, then adds scroll, first-clear and solo bonuses. DataCorrection lowers
 * reported gold, crystals, bags, bronze bags and mob kills to what the level's location record
 * allows, logs every correction, and reports whether anything changed. Every limit lookup goes
 * through GetLocation, which yields null for an unknown level, and the getters turn that null into
 * a limit of zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models.StorageModels.GridStorageItems;
using Common.Models.StorageModels.GridStorageItems.ConfigData;
using Common.Types;
using Obravel.Extentions;
using Obravel.Logger;
using Obravel.Storage;

namespace Common.Helpers {
	public class FinishLevelHelper {
	    public FinishLevelHelper() {}
		#region Exp

		/// <summary>
		/// Bonuses stack in a fixed order. The wisdom scroll adds the base amount again, and the
		/// first-time bonus is a multiple of the base amount only. The solo bonus is then 30% of
		/// everything accumulated so far. Example: base 100 with the scroll, a first-time
		/// coefficient of 0.5 and solo gives 100 + 100 + 50 = 250, then 250 + 75 = 325.
		/// </summary>
		public static int GetFullExp(Dictionary<MobTypeLevel, UInt16> mobs,
									 Byte heroLevel,
									 Boolean isFirstTime,
									 LevelProgressType levelProgress,
									 Boolean isUseWisdomScroll,
									 Boolean isSoloMode)
		{
			var exp = GetExp(mobs, heroLevel);
			var resultExp = exp;
			if (isUseWisdomScroll) {
				resultExp += exp;
			}
			if (isFirstTime) {
				LocationsGRSI location = GetLocation(levelProgress);
				if (location != null) {
					resultExp += (exp * location.ExpBonusCoofForFirstTime).Round();
				}
			}
			if(isSoloMode) {
				resultExp += (resultExp * 0.3f).Round();
			}

			return resultExp;
		}

		/// <summary>
		/// Party members get 30% of the leader's experience, rounded with the Round extension, so
		/// 1000 gives 300.
		/// </summary>
		public static Int32 GetPartyExp(Int32 leaderExp) {
			return (leaderExp * 0.3f).Round();
		}

		/// <summary>
		/// Each mob type and level adds health × kill count × (ExpCoof + levelDiff × inner
		/// coefficient), and each entry is rounded before it is summed. The level difference is mob
		/// level minus hero level, so mobs above the hero use ExpCoofBigger and mobs below use
		/// ExpCoofLower. Example: health 50, 2 kills, ExpCoof 0.1, a mob two levels up and
		/// ExpCoofBigger 0.05 give 50 × 2 × 0.2 = 20. An empty dictionary gives 0, and the total is
		/// capped at 300000.
		/// </summary>
		public static Int32 GetExp(Dictionary<MobTypeLevel, UInt16> mobs, byte heroLevel) {
			var exp = 0;

			var coofExp = UnitStatsHelper.MobStats.ExpCoof;
            var coofExpLower = UnitStatsHelper.MobStats.ExpCoofLower;
			var coofExpBigger = UnitStatsHelper.MobStats.ExpCoofBigger;

			foreach (var pair in mobs) {
				var health = UnitStatsHelper.GetMobStats(pair.Key.MobType, pair.Key.Level).Health;
				var diffLevel = pair.Key.Level - heroLevel;
				exp += (health * pair.Value * (coofExp + diffLevel * GetInnerCoof(diffLevel, coofExpBigger, coofExpLower))).Round();
			}
			return Math.Min(exp, 300000);
		}

		/// <summary>
		/// Applies the same formula as one GetExp entry for a single mob, but takes the health
		/// directly and applies no cap.
		/// </summary>
		public static Int32 GetExpForMob(Single mobHeal, Byte mobLevel, Byte heroLevel) {
			var coofExp = UnitStatsHelper.MobStats.ExpCoof;
            var coofExpLower = UnitStatsHelper.MobStats.ExpCoofLower;
			var coofExpBigger = UnitStatsHelper.MobStats.ExpCoofBigger;
			var health = mobHeal;
			var diffLevel = mobLevel - heroLevel;
			return (health * (coofExp + diffLevel * GetInnerCoof(diffLevel, coofExpBigger, coofExpLower))).Round();
		}

		/// <summary>
		/// When the levels are equal, the returned 1.0 is multiplied by a zero difference, so only
		/// the base coefficient counts.
		/// </summary>
		private static Single GetInnerCoof(Int32 diff, float coofBigger, float coofLower) {
			if (diff > 0) {
				return coofBigger;
			}

			if (diff < 0) {
				return coofLower;
			}

			return 1.0f;
		}
		#endregion

		#region Check on change
		/// <summary>
		/// Each ref value is lowered to its location limit and never raised. When the location is
		/// missing, every limit reads as zero, so any positive amount is clamped to 0. CheckMobs
		/// edits the mob dictionary in place.
		/// </summary>
		public static Boolean DataCorrection(LevelProgressType levelProgress,
									  Boolean isSolo,
									 ref int gold, ref int crystal, ref int bags,
									 ref Dictionary<MobTypeLevel, UInt16> mobsKill, ref Byte bronzeBags) {
			var isChanged = false;

			var maxBags = GetBagCount(levelProgress);
			if (bags > maxBags) {
				Log.e("Bag count check is failed 'bags' was {0}, set maxBags={1}, [{2}]", bags, maxBags, levelProgress);
				isChanged = true;
				bags = maxBags;
			}

			var maxBronzeBags = GetBronzeBagCount(levelProgress,isSolo);
			if (bronzeBags > maxBronzeBags) {
				Log.e("Bronze bag count check is failed 'bronzeBags' was {0}, set maxBronzeBags={1}, [{2}]", bronzeBags, maxBronzeBags, levelProgress);
				isChanged = true;
				bronzeBags = maxBronzeBags;
			}

			var maxGold = GetMaxGold(levelProgress);
			if (gold > maxGold) {
				Log.e("Gold count check is failed 'gold' was {0}, set maxGold={1}, [{2}]", gold, maxGold, levelProgress);
				isChanged = true;
				gold = maxGold;
			}

			var maxCrystal = GetMaxCrystal(levelProgress);
			if (crystal > maxCrystal) {
				Log.e("Crystal count check is failed 'crystal' was {0}, set maxCrystal={1}, [{2}]", crystal, maxCrystal, levelProgress);
				isChanged = true;
				crystal = maxCrystal;
			}

			isChanged |= CheckMobs(mobsKill, levelProgress);

			return isChanged;
		}


		/// <summary>
		/// Bronze bags are allowed only in solo play; party play always gets a limit of 0.
		/// </summary>
		public static byte GetBronzeBagCount(LevelProgressType levelProgress, Boolean isSolo) {
			if (isSolo) {
				var location = FinishLevelHelper.GetLocation(levelProgress);
				return location == null ? (byte)0 : location.SoloBronzeBags;
			}
			return 0;
		}

		public static Byte GetBagCount(LevelProgressType levelProgress) {
			return (Byte) (GetBossBagCount(levelProgress) + GetMobBagCount(levelProgress));
		}

        public static byte GetBossBagCount(LevelProgressType levelProgress)
        {
		    var location = FinishLevelHelper.GetLocation(levelProgress);
            return location == null ? (byte)0 : location.BossesMysteryBags;
        }

        public static byte GetMobBagCount(LevelProgressType levelProgress)
        {
		    var location = FinishLevelHelper.GetLocation(levelProgress);
		    return location == null ? (byte)0 : location.MobsMysteryBags;
        }

        public static Int32 GetMaxGold(LevelProgressType levelProgress) {
		    var location = FinishLevelHelper.GetLocation(levelProgress);
		    return location == null ? 0 : location.GoldFoundLimit;
		}

        public static Int32 GetMaxCrystal(LevelProgressType levelProgress)
        {
		    var location = FinishLevelHelper.GetLocation(levelProgress);
		    return location == null ? 0 : location.CrystalFoundLimit;
        }

        /// <summary>
        /// Maps each mob type listed for the location to its per-level-progress mob record, and a
        /// missing location gives an empty map. Dictionary.Add throws if the location lists the
        /// same mob type twice.
        /// </summary>
        public static Dictionary<MobType, LocationsMobsGRSI> GetMobs(LevelProgressType levelProgress) {
            LocationsGRSI locationData = FinishLevelHelper.GetLocation(levelProgress);
            if (locationData == null) {
                return new Dictionary<MobType, LocationsMobsGRSI>();
            }
            var result = new Dictionary<MobType, LocationsMobsGRSI>(locationData.Mobs.Length);
            foreach (var mobType in locationData.Mobs) {
                result.Add(mobType, FinishLevelHelper.GetLocationMobs(new LevelProgressMobType(levelProgress, mobType)));
            }
			return result;
		}

		/// <summary>
		/// Keys are copied with ToArray because entries are removed or overwritten inside the loop,
		/// which would break enumeration of the live key collection. A kill is dropped entirely
		/// when its type is not in the location or its level falls outside MinLevel..MaxLevel.
		/// Otherwise a count above the allowed count is cut down to it. The level check runs first,
		/// so an out-of-range entry is removed whatever its count.
		/// </summary>
		private static Boolean CheckMobs(Dictionary<MobTypeLevel, UInt16> mobsKill, LevelProgressType levelProgress) {
		    Dictionary<MobType, LocationsMobsGRSI> mobs = FinishLevelHelper.GetMobs(levelProgress);
			var isChanged = false;

			foreach (var mobIndex in mobsKill.Keys.ToArray()) {
				var count = mobsKill[mobIndex];
				LocationsMobsGRSI locationsMobsGRS;
				if (mobs.TryGetValue(mobIndex.MobType, out locationsMobsGRS)) {
					if (mobIndex.Level < locationsMobsGRS.MinLevel || mobIndex.Level > locationsMobsGRS.MaxLevel) {
						Log.e("Mob level check is failed: type={0}, level={1}, count {2}, level range = [{3}, {4}], levelProgress={5}",
							  mobIndex.MobType, mobIndex.Level, count, locationsMobsGRS.MinLevel, locationsMobsGRS.MaxLevel, levelProgress);
						isChanged = true;
						mobsKill.Remove(mobIndex);
					}
					else if (count > locationsMobsGRS.Count) {
						Log.e("Mob count check is failed: type={0}, level={1}, count was {2} set count={3}, levelProgress={4}",
							  mobIndex.MobType, mobIndex.Level, count, locationsMobsGRS.Count, levelProgress);
						mobsKill[mobIndex] = locationsMobsGRS.Count;
						isChanged = true;
					}
				}
				else {
					Log.e("Mob not finded failed: type={0}, level={1}, count {2}, levelProgress={3}",
						                      mobIndex.MobType, mobIndex.Level, count, levelProgress);
					isChanged = true;
					mobsKill.Remove(mobIndex);
				}
			}
			return isChanged;
		}
	    #endregion

		#region Location Storage
		public static LocationsGSI Locations {
			get { return Storage.Get<LocationsGSI>(new LocationSK()); }
		}

		/// <summary>
		/// Logs and returns null for an unknown level, and the getters in this class treat that as
		/// a location with zero limits.
		/// </summary>
		public static LocationsGRSI GetLocation(LevelProgressType levelProgressType) {
			LocationsGRSI result;
			if (Locations.Values.TryGetValue(levelProgressType, out result)) {
				return result;
			}


			Log.e("[FinishLevelHelper] GetLocation {0} not found", levelProgressType);
		    return null;
		}

        public static Int16[] GetRecommendedScrolls(LevelProgressType levelProgressType)
        {
            var result = GetLocation(levelProgressType);
            return result == null ? null : result.Scrolls;
        }
        #endregion


        #region Location Mobs Storage
        public static LocationsMobsGSI LocationsMobs {
			get { return Storage.Get<LocationsMobsGSI>(new LocationMobsSK()); }
		}

		public static LocationsMobsGRSI GetLocationMobs(LevelProgressMobType type) {
			LocationsMobsGRSI result = LocationsMobs.Get(type);
			if (result != null) {
				return result;
			}
            Log.e("[FinishLevelHelper] GetLocationMobs {0} not found", type);
			return null;
		}
		#endregion
	    }
}
