/*
 * Keys puts an in-memory dictionary in front of ObscuredPrefs. Each setter writes the cache and,
 * unless dynamicMode is true, also writes ObscuredPrefs. Each getter reads the cache first, then
 * ObscuredPrefs when not in dynamicMode, and falls back to the default. Longs are stored as
 * strings and bools as ints 1 or 0.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public static class Keys
{
    /// <summary>
    /// When true, storage is skipped entirely, so values live only in the cache. Turning it off
    /// later does not copy cached values into storage.
    /// </summary>
    public static bool dynamicMode = false;
    /// <summary>
    /// Values are boxed, and getters unbox to their own type. A key set with SetInt and read with
    /// GetFloat throws InvalidCastException.
    /// </summary>
    static Dictionary<string, object> cache = new Dictionary<string, object>();

    public static void SetInt(string key, int value)
    {
        Log("Set " + value);

        // The cache is written even in dynamicMode, which is what lets getters still return the
        // value there.
        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetInt(key, value);
        }
    }

    public static int GetInt(string key, int def = 0)
    {
        object value;
        // A cache hit wins over whatever storage holds.
        if (cache.TryGetValue(key, out value))
        {
            return (int)value;
        }

        if (!dynamicMode)
        {
            return ObscuredPrefs.GetInt(key, def);
        }
        else
        {
            return def;
        }
    }

    public static void SetFloat(string key, float value)
    {
        Log("Set " + value);

        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetFloat(key, value);
        }
    }

    public static float GetFloat(string key, float def = 0)
    {
        object value;
        if (cache.TryGetValue(key, out value))
        {
            return (float)value;
        }

        if (!dynamicMode)
        {
            return ObscuredPrefs.GetFloat(key, def);
        }
        else
        {
            return def;
        }
    }

    public static void SetString(string key, string value)
    {
        Log("Set " + value);

        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetString(key, value);
        }
    }

    public static string GetString(string key, string def = null)
    {
        object value;
        if (cache.TryGetValue(key, out value))
        {
            return (string)value;
        }

        // HasKey is checked first because GetString is called here without a default.
        if (!dynamicMode && ObscuredPrefs.HasKey(key))
        {
            return ObscuredPrefs.GetString(key);
        }
        else
        {
            return def;
        }
    }

    public static void SetLong(string key, long value)
    {
        Log("Set " + value);

        cache[key] = value;

        if (!dynamicMode)
        {
            // Stored as decimal text, e.g. 123L becomes "123", which GetLong parses back.
            ObscuredPrefs.SetString(key, value.ToString());
        }
    }

    public static long GetLong(string key, long def = 0)
    {
        object value;
        if (cache.TryGetValue(key, out value))
        {
            return (long)value;
        }

        long val;
        // Text that does not parse, e.g. "abc", yields def.
        if (!dynamicMode && ObscuredPrefs.HasKey(key) && long.TryParse(ObscuredPrefs.GetString(key), out val))
        {
            return val;
        }
        else
        {
            return def;
        }
    }

    public static void SetBool(string key, bool value)
    {
        Log("Set " + value);

        cache[key] = value;

        if (!dynamicMode)
        {
            ObscuredPrefs.SetInt(key, value ? 1 : 0);
        }
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        object value;
        if (cache.TryGetValue(key, out value))
        {
            return (bool)value;
        }

        if (!dynamicMode)
        {
            if (ObscuredPrefs.HasKey(key))
            {
                // Only a stored 1 reads as true; any other int, such as 2, reads false.
                return ObscuredPrefs.GetInt(key) == 1;
            }
            return defaultValue;
        }
        else
        {
            return defaultValue;
        }
    }

    public static bool HasKey(string key)
    {
        bool res = cache.ContainsKey(key);

        // Storage is consulted only on a cache miss.
        if (!dynamicMode && !res)
        {
            res = ObscuredPrefs.HasKey(key);
        }

        return res;
    }

    public static void DeleteKey(string key)
    {
        cache.Remove(key);

        if (!dynamicMode)
        {
            ObscuredPrefs.DeleteKey(key);
        }
    }

    enum Filter
    {
        Starts,
        Contains,
        Ends
    }

    enum Action
    {
        Set,
        Get,
        Delete,
        Event
    }

    static void Log(string logString)
    {
    }

    public static void DeleteAll()
    {
        // The cache is cleared even in dynamicMode, dropping every in-memory value.
        cache.Clear();

        if (!dynamicMode)
        {
            ObscuredPrefs.DeleteAll();
        }
    }
}
