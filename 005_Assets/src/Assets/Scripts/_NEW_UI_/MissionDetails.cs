using System;
using System.Collections.Generic;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Common;
using UnityEngine;

/// <summary>
/// The details of one mission (set on the level's game manager and on its map flag): its number, its
/// text id, the hero level it asks for and the enemies met there. Texts come from the "Locations" sheet.
/// </summary>
[Serializable]
public class MissionDetails
{
    [Serializable]
    public class EnemyDetails
    {
        public MobType type;
    }

    public int levelNumber;
    public string stringId;
    public int levelRequirements;
    public List<EnemyDetails> enemies = new List<EnemyDetails>();

    private string Id
    {
        get { return string.IsNullOrEmpty(stringId) ? ((LevelProgressType)levelNumber).ToString() : stringId; }
    }

    public string Title
    {
        get { return GetTitle(Id); }
    }

    public string Description
    {
        get { return GetDescription(Id, string.Empty); }
    }

    public string Objective
    {
        get { return Language.Get("Location." + Id + ".Objective", "Locations"); }
    }

    public static string GetTitle(string stringId)
    {
        return Language.Get("Location." + stringId + ".Title", "Locations");
    }

    public static string GetDescription(string stringId, string value)
    {
        return Language.GetFormattedFromSheet("Location." + stringId + ".Description", "Locations", value);
    }

    /// <summary>The level of a mob of that kind in this mission: the hero's level moved by the mission's delta, within the mission's range.</summary>
    public int GetLevel(MobType mobType)
    {
        Dictionary<MobType, LocationsMobsGRSI> mobs = Common.Helpers.FinishLevelHelper.GetMobs((LevelProgressType)levelNumber);
        LocationsMobsGRSI mob;
        if (!mobs.TryGetValue(mobType, out mob) || mob == null)
        {
            return Mathf.Max(1, AccountState.CurrentHeroLevel);
        }
        int level = AccountState.CurrentHeroLevel + mob.Delta;
        return Mathf.Clamp(level, mob.MinLevel, Mathf.Max(mob.MinLevel, mob.MaxLevel));
    }
}
