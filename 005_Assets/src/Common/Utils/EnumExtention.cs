using Common.Types;

namespace Common.Utils
{
    public static class EnumExtention
    {
        public static bool IsBoss(this MobType mobType)
        {
            return mobType.ToString().EndsWith("Boss");
        }

        // The bosses are the low flags of RaidMobType, up to DemonBoss
        public static bool IsBoss(this RaidMobType mobType)
        {
            return mobType != RaidMobType.None && mobType <= RaidMobType.DemonBoss;
        }

        // The boss raid scene of the boss's location (SpecialLocations.SCENE_BOSS_RAID_*); Forest when the boss has none
        public static string GetBossSeceneName(RaidMobType bossType)
        {
            switch (Ext.GetLocation(bossType))
            {
                case LocationType.Desert:
                    return SpecialLocations.SCENE_BOSS_RAID_DESERT;
                case LocationType.Swamp:
                    return SpecialLocations.SCENE_BOSS_RAID_SWAMP;
                case LocationType.Winter:
                    return SpecialLocations.SCENE_BOSS_RAID_WINTER;
                default:
                    return SpecialLocations.SCENE_BOSS_RAID_FOREST;
            }
        }
            // The mystery bag limits of a mission, a raid and a dungeon (the rules of FinishLevelHelper,
        // FinishRaidHelper and DungeonLevelHelper, in the form the game managers call them)
        public static byte GetBagCount(this LevelProgressType levelProgress)
        {
            return Common.Helpers.FinishLevelHelper.GetBagCount(levelProgress);
        }

        public static byte GetBossBagCount(this LevelProgressType levelProgress)
        {
            return Common.Helpers.FinishLevelHelper.GetBossBagCount(levelProgress);
        }

        public static byte GetMobBagCount(this LevelProgressType levelProgress)
        {
            return Common.Helpers.FinishLevelHelper.GetMobBagCount(levelProgress);
        }

        public static byte GetBronzeBagCount(this LevelProgressType levelProgress, bool isSolo)
        {
            return Common.Helpers.FinishLevelHelper.GetBronzeBagCount(levelProgress, isSolo);
        }

        public static byte GetBagCount(this RaidType raidType)
        {
            return Common.Helpers.FinishRaidHelper.GetBagCount(raidType);
        }

        public static byte GetGoldBagCount(this RaidType raidType)
        {
            return Common.Helpers.FinishRaidHelper.GetGoldBagCount(raidType);
        }

        public static byte GetMaxBagsCount(this DungeonType dungeonType)
        {
            return Common.Helpers.DungeonLevelHelper.GetMaxBagsCount(dungeonType);
        }

        public static byte GetMaxSilverBagsCount(this DungeonType dungeonType)
        {
            return Common.Helpers.DungeonLevelHelper.GetMaxSilverBagsCount(dungeonType);
        }
    }
}
