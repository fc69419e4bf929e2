/*
 * Picks a raid's boss and its regular mob types from the players' average level and a bitmask of
 * allowed raid monsters. InitBossRaid scales the average level by two storage coefficients to get
 * the boss and mob levels. It then splits the flagged monster types into bosses and regular mobs,
 * keeping only bosses whose level threshold IsForLevel accepts. Finally it draws one boss and a
 * capped number of mob types at random.
 */
namespace Assets.Common.Helpers
{
    using global::Common.Helpers;
    using global::Common.Types;
    using global::Common.Utils;

    using Obravel.Extentions;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    using global::Common.Models.StorageModels;

    public static class RaidBossHelper
    {
        public static void InitBossRaid(byte avgUserLevel, RaidMobType raidMobs, RaidBossConstStorageItem storageItem, out RaidMobType bossType, out byte bossLevel, out RaidMobType[] mobTypes, out byte mobLevel)
        {
            // The byte cast drops any fractional part, so level 10 with a coefficient of 1.25
            // gives 12.
            bossLevel = (byte)(avgUserLevel * storageItem.BossLvlCoeffValue);
            mobLevel = (byte)(avgUserLevel * storageItem.MobLvlCoeffValue);

            List<RaidMobType> bosses = new List<RaidMobType>();
            List<RaidMobType> mobs = new List<RaidMobType>();

            foreach (var m in EnumExt.Elements<RaidMobType>())
            {
                // raidMobs is used as a flag set: each enum element whose bit is present in the
                // mask is considered.
                if ((raidMobs & m) != 0)
                {
                    if (m.IsBoss())
                    {
                        // Only bosses are filtered by level; every flagged non-boss type is always
                        // eligible.
                        if (IsForLevel(m, avgUserLevel))
                            bosses.Add(m);
                    }
                    else
                        mobs.Add(m);
                }  
            }

            // With avgUserLevel 2 or lower no case in IsForLevel returns true, so the list handed
            // to RandomElement is empty.
            bossType = bosses.RandomElement();
            // The requested count is capped by the mobs available, e.g. DifferentMobCount 4 with 3
            // flagged mobs asks for 3.
            mobTypes = mobs.RandomElement(Math.Min(storageItem.DifferentMobCount, mobs.Count)).ToArray();
        }

        /// <summary>
        /// Thresholds are strict, so RhinoBoss needs level 3 or more; any boss type not listed here
        /// never qualifies.
        /// </summary>
        private static bool IsForLevel(RaidMobType mobType, int avgUserLevel)
        {
            switch (mobType)
            {
                case RaidMobType.RhinoBoss:
                    return avgUserLevel > 2;
                case RaidMobType.OgreBoss:
                    return avgUserLevel > 8;
                case RaidMobType.BearBoss:
                    return avgUserLevel > 12;
                case RaidMobType.OgreMongolBoss:
                    return avgUserLevel > 18;
                case RaidMobType.ScorpionBoss:
                    return avgUserLevel > 23;
                case RaidMobType.ArchmageBoss:
                    return avgUserLevel > 29;
                case RaidMobType.MammothBoss:
                    return avgUserLevel > 34;
                case RaidMobType.DemonBoss:
                    return avgUserLevel > 39;
            }
            return false;
        }
    }
}
