using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Obravel.Logger;
using Obravel.Storage;

/// <summary>
/// A unit's stats at one level: the unit's row of the game data (UnitStatsGRSI: level-1 values and
/// the increase per level) taken to that level.
/// </summary>
public class UnitStats
{
    public float Health { get; private set; }
    public float Mana { get; private set; }
    public float Strange { get; private set; }
    public float Defense { get; private set; }
    public float Con { get; private set; }
    public float RegenMana { get; private set; }
    public float RegenHealth { get; private set; }

    public UnitStats(UnitStatsGRSI row, byte level)
    {
        if (row == null)
            return;
        int steps = level > 1 ? level - 1 : 0;
        Health = row.Health + row.IncreaseHealth * steps;
        Mana = row.Mana + row.IncreaseMana * steps;
        Strange = row.Strange + row.IncreaseStrange * steps;
        Defense = row.Defense + row.IncreaseDefense * steps;
        Con = row.Con + row.IncreaseCon * steps;
        RegenHealth = row.RegenHealth;
        RegenMana = row.RegenMana;
    }
}

namespace Common.Helpers
{
    /// <summary>Stats of heroes and mobs by type and level, read from the game data in Storage.</summary>
    public static class UnitStatsHelper
    {
        public static MobStatsGSI MobStats
        {
            get { return Storage.Get<MobStatsGSI>(new MobStatsStorageKey()); }
        }

        public static HeroStatsGSI HeroStats
        {
            get { return Storage.Get<HeroStatsGSI>(new HeroStatsStorageKey()); }
        }

        public static UnitStats GetMobStats(MobType mobType, byte level)
        {
            UnitStatsGRSI row = null;
            var grid = MobStats;
            if (grid != null)
                row = grid.Get(mobType);
            if (row == null)
                Log.e("[UnitStatsHelper] no stats for mob {0}", mobType);
            return new UnitStats(row, level);
        }

        public static UnitStats GetHeroStats(HeroType heroType, byte level)
        {
            UnitStatsGRSI row = null;
            var grid = HeroStats;
            if (grid != null)
                row = grid.Get(heroType);
            if (row == null)
                Log.e("[UnitStatsHelper] no stats for hero {0}", heroType);
            return new UnitStats(row, level);
        }
    }
}
