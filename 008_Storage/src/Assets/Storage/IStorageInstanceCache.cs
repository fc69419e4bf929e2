/*
 * Caches decoded items by key and version. Storage.Get returns Add's result, which is not
 * necessarily the item passed in.
 */
namespace Obravel.Storage
{
    public interface IStorageInstanceCache
    {
        bool TryGetInstance(StorageKey key, int version, out BaseStorageItem obj);
        BaseStorageItem Add(StorageKey key, int version, BaseStorageItem item);
        bool TryRemove(StorageKey key);
        void Clear();
    }
}
