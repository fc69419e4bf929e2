/*
 * Memoizes mob stats per type and level in a static dictionary until Clear is called.
 */
using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using Obravel.Logger;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class EnemyStatsCache
{
    private static Dictionary<ushort, UnitStats> _cacheStats = new Dictionary<ushort, UnitStats>();

    public static UnitStats GetStats(MobType mobType, byte level)
    {
        // The key packs the type byte into the low byte and the level into the high byte: type 3
        // at level 2 gives 3 + 512 = 515.
        ushort key = (ushort)((byte)mobType + (level << 8));
        UnitStats buffer;
        if (_cacheStats.TryGetValue(key, out buffer))
            return buffer;
        buffer = UnitStatsHelper.GetMobStats(mobType, level);
        _cacheStats[key] = buffer;
        return buffer;
    }

    public static void Clear()
    {
        _cacheStats.Clear();
    }
}
