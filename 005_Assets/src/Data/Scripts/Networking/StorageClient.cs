using System;
using System.Collections.Generic;
using System.Linq;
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

    // Storage answers from the data saved by an earlier run until the server sends newer
    public static void TryLoadWithOfflineStorage()
    {
        Storage.Version = Version;
        Log.i("StorageClient: game data version {0}", Storage.Version);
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
