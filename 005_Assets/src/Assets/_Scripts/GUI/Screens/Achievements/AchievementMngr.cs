using System.Collections.Generic;
using Common.Types;
using Obravel.Logger;
using PelviMex.Xbox;

/// <summary>
/// Turns the game's progress into platform achievements (Xbox Live through XboxUnityManager): each
/// AchievementType is unlocked once, when its threshold is reached or when the server reports it earned.
/// </summary>
public static class AchievementMngr
{
    private static readonly int[] KillMobSteps = { 10, 100, 500, 1000, 5000, 10000, 50000 };
    private static readonly AchievementType[] KillMobTypes =
    {
        AchievementType.KillMob1, AchievementType.KillMob2, AchievementType.KillMob3, AchievementType.KillMob4,
        AchievementType.KillMob5, AchievementType.KillMob6, AchievementType.KillMob7
    };

    private static readonly int[] HeroLevelSteps = { 5, 10, 15, 20, 25, 30 };
    private static readonly AchievementType[] HeroLevelTypes =
    {
        AchievementType.Level1, AchievementType.Level2, AchievementType.Level3,
        AchievementType.Level4, AchievementType.Level5, AchievementType.Level6
    };

    private static readonly int[] UpgradeSteps = { 1, 3, 5, 7, 10 };
    private static readonly AchievementType[] UpgradeTypes =
    {
        AchievementType.Upgrade1, AchievementType.Upgrade2, AchievementType.Upgrade3, AchievementType.Upgrade4, AchievementType.Upgrade5
    };

    private static readonly HashSet<AchievementType> unlocked = new HashSet<AchievementType>();

    public static bool IsUnlocked(AchievementType type)
    {
        return unlocked.Contains(type);
    }

    private static void Unlock(AchievementType type)
    {
        if (!unlocked.Add(type))
        {
            return;
        }
        Log.i("[Achievement] unlocked {0}", type);
        if (XboxUnityManager.IsSignedIn)
        {
            XboxManager.UnlockAchievement((uint)type);
        }
    }

    private static void CheckSteps(int value, int[] steps, AchievementType[] types)
    {
        for (int i = 0; i < steps.Length && i < types.Length; i++)
        {
            if (value >= steps[i])
            {
                Unlock(types[i]);
            }
        }
    }

    /// <summary>The mob killer achievements (bosses count as mobs too).</summary>
    public static void KillMobs(int count, bool boss)
    {
        int total = boss ? count + AccountState.CountKillMob : count + AccountState.CountKillBoss;
        CheckSteps(total, KillMobSteps, KillMobTypes);
    }

    /// <summary>After a mission: the hero level achievements.</summary>
    public static void CheckFinishLevel()
    {
        CheckSteps((int)AccountState.CurrentHeroLevel, HeroLevelSteps, HeroLevelTypes);
    }

    public static void FinishDungeon(DungeonType type)
    {
        Log.i("[Achievement] dungeon {0} finished", type);
        CheckFinishLevel();
    }

    public static void FinishInfinityTower(int towerInfo)
    {
        Log.i("[Achievement] tower floor {0} finished", towerInfo);
        CheckFinishLevel();
    }

    /// <summary>The upgrade achievements: the best craft level of the leader's equipped items.</summary>
    public static void CheckItemQuality()
    {
        if (AccountState.CurrentHero == null || AccountState.CurrentHero.HeroInventory == null)
        {
            return;
        }
        int best = 0;
        foreach (SlotType slot in new[] { SlotType.Weapon, SlotType.Armor })
        {
            foreach (InvGameItem item in AccountState.CurrentHero.HeroInventory.GetEquipedItems(slot))
            {
                if (item != null && item.CraftLevel > best)
                {
                    best = item.CraftLevel;
                }
            }
        }
        CheckSteps(best, UpgradeSteps, UpgradeTypes);
    }

    /// <summary>The achievements the server reports (AchievementType -> earned).</summary>
    public static void CheckAchievemnt(Dictionary<byte, object> achievements)
    {
        if (achievements == null)
        {
            return;
        }
        foreach (KeyValuePair<byte, object> pair in achievements)
        {
            bool earned = pair.Value is bool ? (bool)pair.Value : pair.Value != null;
            if (earned)
            {
                Unlock((AchievementType)pair.Key);
            }
        }
    }
}
