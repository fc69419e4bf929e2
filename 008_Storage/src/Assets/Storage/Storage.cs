/*
 * Static entry point that combines the instance cache and persistence; both must be assigned
 * before use, or their getters throw. A read first checks the cache for the key at the calling
 * thread's Version. On a miss it loads the bytes, decodes them into a new item and caches that
 * item if decoding succeeds. Writes go to persistence only, while removal and clearing act on both
 * the cache and persistence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obravel.Logger;

namespace Obravel.Storage
{
    public class Storage
    {
        private static IStoragePersistence _persistence;

        public static IStoragePersistence Persistence
        {
            get
            {
                if(_persistence == null)
                {
                    throw new Exception("Storage: Persistence not set.");
                }
                return _persistence;
            }
            set
            {
                _persistence = value;
            }
        }

        private static IStorageInstanceCache _instanceCache;

        public static IStorageInstanceCache InstanceCache
        {
            get
            {
                if (_instanceCache == null)
                {
                    throw new Exception("Storage: InstanceCache not set.");
                }
                return _instanceCache;
            }
            set
            {
                _instanceCache = value;
            }
        }

        /// <summary>
        /// Each thread has its own copy, which starts at 0, so each thread must set its version
        /// before reading.
        /// </summary>
        [ThreadStatic]
        public static int Version;

        public static T Get<T>(StorageKey key)
            where T : BaseStorageItem
        {
            // A Version of 0 is only logged, and the lookup still goes ahead with it.
            if (Version == 0)
            {
                Log.e("Storage version not set.");
            }
            if(Log.ShouldLog(LogLevel.Debug))Log.d("Storage Get: {0}, version = {1}", key.ToStringFull(), Version);
            BaseStorageItem item;
            if (InstanceCache.TryGetInstance(key, Version, out item))
            {
                return (T)item;
            }
            var bytes = Persistence.LoadKey(key, Version);
            var obj = Activator.CreateInstance<T>();
            if(obj.Init(bytes))
            {
                return (T)InstanceCache.Add(key, Version, obj);
            }
            Log.e("Storage can't instantiate: {0}, version = {1}", key.ToStringFull(), Version);
            // When decoding fails, the item falls back to default values and is returned without
            // being cached, so the next Get tries loading again.
            obj.Init(obj.GetDefaultValues.ToArray());
            return obj;
        }

        public static void Set(StorageKey key, byte[] bytes)
        {
            Persistence.SaveKey(key, Version, bytes);
        }

        public static void Set(IDictionary<long, object> updated)
        {
            foreach (var key in updated)
            {
                // Each value is cast to byte[], so a value of any other type throws
                // InvalidCastException.
                Set(new StorageKey(key.Key), (byte[])key.Value);
            }
        }

        public static void Set(IDictionary<long, byte[]> updated)
        {
            foreach (var key in updated)
            {
                Set(new StorageKey(key.Key), key.Value);
            }
        }

        public static void Remove(IEnumerable<long> keys)
        {
            foreach (var key in keys)
            {
                var storageKey = new StorageKey(key);
                InstanceCache.TryRemove(storageKey);
                Persistence.Remove(storageKey);
            }
        }

        public static void Clear()
        {
            InstanceCache.Clear();
            Persistence.Clear();
        }
    }
}
