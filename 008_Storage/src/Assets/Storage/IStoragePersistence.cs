/*
 * Raw byte store by key and version, used by Storage to load, save, remove and clear.
 */
namespace Obravel.Storage
{
    public interface IStoragePersistence
    {
        byte[] LoadKey(StorageKey key, int version);
        void SaveKey(StorageKey key, int version, byte[] data);
        void Remove(StorageKey key);
        void Clear();
    }
}
