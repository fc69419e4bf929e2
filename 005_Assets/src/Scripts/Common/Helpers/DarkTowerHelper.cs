/*
 * Reads Dark Tower floor data from Storage to build the mob list for a floor and wave, and to
 * total the rewards for all floors cleared so far. GetFloor and GetDarkTowerMobs wrap the storage
 * lookups: they log a missing entry and return null. GetReward combines the work of GetRewardFunds
 * and GetRewardBags in a single pass over the floors.
 */
#region

using System;
using System.Collections.Generic;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Obravel.Logger;
using Obravel.Storage;

#endregion

namespace Common.Helpers
{
    public static class DarkTowerHelper
    {
        /// <summary>
        /// A floor of 0 is treated as floor 1. Each mob type on the floor gets its count for this
        /// wave. A wave beyond the CountPerWave array, or a count of zero, leaves that type out of
        /// the result.
        /// </summary>
        public static Dictionary<MobType, byte> GetMobs(byte floor, byte wave)
        {
            floor = Math.Max((byte) 1, floor);
            var mobs = new Dictionary<MobType, byte>();
            // Any exception here, including one from Add on a mob type listed twice, is rethrown
            // with the floor and wave in its message.
            try
            {
                DarkTowerGRSI floorData = GetFloor(floor);
                if (floorData == null)
                    return mobs;

                foreach (MobType mobType in floorData.Mobs)
                {
                    DarkTowerMobsGRSI dtMobs = GetDarkTowerMobs(new FloorMobType(floor, mobType));
                    if (dtMobs != null)
                    {
                        byte mobCount = wave < dtMobs.CountPerWave.Length ? dtMobs.CountPerWave[wave] : (byte) 0;
                        if (mobCount > 0)
                            mobs.Add(mobType, mobCount);
                    }
                }
            }
            catch(Exception e)
            {
                throw new Exception($"IndexOutOfRangeException GetMobs {floor} {wave}", e);
            }

            return mobs;
        }

        /// <summary>
        /// Walks floors 1 through lastClearedFloor, capped at FloorsCount. A value of 0 gives zero
        /// funds and no bags. Bags of the same type from different floors are summed.
        /// </summary>
        public static void GetReward(byte lastClearedFloor, out Funds funds, out Dictionary<BagType, byte> bags)
        {
            funds = new Funds(0, 0, 0);
            bags = new Dictionary<BagType, byte>();
            for (byte floor = 1; floor <= Math.Min(lastClearedFloor, DarkTower.FloorsCount); floor++)
            {
                DarkTowerGRSI floorData = GetFloor(floor);
                funds += floorData.Reward;
                if (floorData.BagType != BagType.None)
                {
                    if (bags.ContainsKey(floorData.BagType))
                        bags[floorData.BagType] += floorData.BagCount;
                    else
                        bags[floorData.BagType] = floorData.BagCount;
                }
            }
        }

        public static Funds GetRewardFunds(byte lastClearedFloor)
        {
            var funds = new Funds(0, 0, 0);
            for (byte floor = 1; floor <= Math.Min(lastClearedFloor, DarkTower.FloorsCount); floor++)
            {
                DarkTowerGRSI floorData = GetFloor(floor);
                funds += floorData.Reward;
            }

            return funds;
        }

        public static Dictionary<BagType, byte> GetRewardBags(byte lastClearedFloor)
        {
            var bags = new Dictionary<BagType, byte>();
            for (byte floor = 1; floor <= Math.Min(lastClearedFloor, DarkTower.FloorsCount); floor++)
            {
                DarkTowerGRSI floorData = GetFloor(floor);
                if (floorData.BagType != BagType.None)
                {
                    if (bags.ContainsKey(floorData.BagType))
                        bags[floorData.BagType] += floorData.BagCount;
                    else
                        bags[floorData.BagType] = floorData.BagCount;
                }
            }

            return bags;
        }

        #region Storage

        /// <summary>
        /// Fetched from Storage again on every access, so each GetFloor call repeats the lookup.
        /// </summary>
        public static DarkTowerGSI DarkTower => Storage.Get<DarkTowerGSI>(new DarkTowerSK());

        public static DarkTowerGRSI GetFloor(byte floor)
        {
            DarkTowerGRSI value;
            if (DarkTower.Values.TryGetValue(floor, out value)) return value;

            Log.e("[DarkTowerHelper] GetFloor {0} not found", floor);
            return null;
        }

        public static DarkTowerMobsGSI DarkTowerMobs => Storage.Get<DarkTowerMobsGSI>(new DarkTowerMobsSK());

        public static DarkTowerMobsGRSI GetDarkTowerMobs(FloorMobType type)
        {
            DarkTowerMobsGRSI value = DarkTowerMobs.Get(type);
            if (value != null) return value;

            Log.e("[DarkTowerHelper] GetDarkTowerMobs {0} not found", type);
            return null;
        }

        #endregion
    }
}
