using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Obravel.Logger;
using Obravel.Storage;
using UnityEngine;

// Keeps the game data that the server sends (SyncStorage) in PlayerPrefs, so that Storage answers from it on the next start
public static class StorageClient
{
    private const string VersionKey = "Storage.Version";
    private const string KeysKey = "Storage.Keys";
    private const string ItemPrefix = "Storage.Item.";

    public static int Version
    {
        get { return PlayerPrefs.GetInt(VersionKey, 0); }
        set
        {
            PlayerPrefs.SetInt(VersionKey, value);
            Storage.Version = value;
        }
    }

    public static void Initialize()
    {
        Storage.Persistence = new PrefsPersistence();
        Storage.InstanceCache = new InstanceCache();
        TryLoadWithOfflineStorage();
    }

    // Storage answers from the data saved by an earlier run until the server sends newer; on the first run,
    // from the game data that ships with the app (the offline storage), so that the offline tutorial has it
    public static void TryLoadWithOfflineStorage()
    {
        if (Version == 0)
            LoadOfflineStorage();
        Storage.Version = Version;
        Log.i("StorageClient: game data version {0}", Storage.Version);
    }

    public const string OfflineStorageAsset = "GameData";

    // The shipped game data: one row a line, TAB-separated: "version <n>", or <item class> <key class>
    // <key arguments, comma separated, or -> <the item's fields, as its Init(string[]) reads them>
    private static void LoadOfflineStorage()
    {
        TextAsset asset = Resources.Load(OfflineStorageAsset, typeof(TextAsset)) as TextAsset;
        if (asset == null)
            return;
        int version = 0;
        foreach (var raw in asset.text.Split('\n'))
        {
            var cells = raw.TrimEnd('\r').Split('\t');
            if (cells.Length < 2 || cells[0].StartsWith("#"))
                continue;
            if (cells[0] == "version")
            {
                version = int.Parse(cells[1], CultureInfo.InvariantCulture);
                continue;
            }
            var item = (BaseStorageItem)Activator.CreateInstance(GameType(cells[0], typeof(BaseStorageItem)));
            item.Init(cells.Skip(3).ToArray());
            Storage.Set(MakeKey(cells[1], cells[2]), item.GetBytes());
        }
        Version = version;
    }

    private static Type GameType(string name, Type baseType)
    {
        return typeof(StorageClient).Assembly.GetTypes().First(t => t.Name == name && baseType.IsAssignableFrom(t) && !t.IsAbstract);
    }

    // the key class built by its constructor that takes as many arguments as the row gives
    private static StorageKey MakeKey(string keyClass, string args)
    {
        string[] values = args == "-" ? new string[0] : args.Split(',');
        ConstructorInfo ctor = GameType(keyClass, typeof(StorageKey)).GetConstructors().First(c => c.GetParameters().Length == values.Length);
        object[] converted = ctor.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, values[i].Trim(), true)
            : Convert.ChangeType(values[i].Trim(), p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        return (StorageKey)ctor.Invoke(converted);
    }

    private class PrefsPersistence : IStoragePersistence
    {
        private static HashSet<long> Keys
        {
            get
            {
                var keys = PlayerPrefs.GetString(KeysKey, string.Empty);
                return new HashSet<long>(keys.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse));
            }
        }

        private static void SetKeys(HashSet<long> keys)
        {
            PlayerPrefs.SetString(KeysKey, string.Join(",", keys));
        }

        public byte[] LoadKey(StorageKey key, int version)
        {
            var text = PlayerPrefs.GetString(ItemPrefix + key.Key, null);
            return string.IsNullOrEmpty(text) ? null : Convert.FromBase64String(text);
        }

        public void SaveKey(StorageKey key, int version, byte[] data)
        {
            PlayerPrefs.SetString(ItemPrefix + key.Key, Convert.ToBase64String(data ?? new byte[0]));
            var keys = Keys;
            if (keys.Add(key.Key))
                SetKeys(keys);
        }

        public void Remove(StorageKey key)
        {
            PlayerPrefs.DeleteKey(ItemPrefix + key.Key);
            var keys = Keys;
            if (keys.Remove(key.Key))
                SetKeys(keys);
        }

        public void Clear()
        {
            foreach (var key in Keys)
                PlayerPrefs.DeleteKey(ItemPrefix + key);
            PlayerPrefs.DeleteKey(KeysKey);
        }
    }

    private class InstanceCache : IStorageInstanceCache
    {
        private readonly Dictionary<long, KeyValuePair<int, BaseStorageItem>> items = new Dictionary<long, KeyValuePair<int, BaseStorageItem>>();

        public bool TryGetInstance(StorageKey key, int version, out BaseStorageItem obj)
        {
            KeyValuePair<int, BaseStorageItem> pair;
            obj = items.TryGetValue(key.Key, out pair) && pair.Key == version ? pair.Value : null;
            return obj != null;
        }

        public BaseStorageItem Add(StorageKey key, int version, BaseStorageItem item)
        {
            items[key.Key] = new KeyValuePair<int, BaseStorageItem>(version, item);
            return item;
        }

        public bool TryRemove(StorageKey key)
        {
            return items.Remove(key.Key);
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
