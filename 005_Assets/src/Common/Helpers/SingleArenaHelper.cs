/*
 * Reads the single arena settings from storage on every call. When no storage item exists, the
 * fight price falls back to zero Funds and the minimum hero level to 0.
 */
using Common.Models.StorageModels;
using Common.Types;
using Obravel.Storage;

namespace Common.Helpers
{
    public static class SingleArenaHelper
    {
        public static Funds GetFightPrice()
        {
            var item = StorageItem();

            if (item == null)
            {
                return new Funds(0, 0, 0);
            }

            return item.GetFightPrice();
        }

        public static byte MinHeroLevel()
        {
            var item = StorageItem();

            if (item == null)
            {
                return 0;
            }

            return item.MinHeroLevel;
        }

        private static SingleArenaStorageItem StorageItem()
        {
            return Storage.Get<SingleArenaStorageItem>(new SimpleStorageKey(StorageKeyType.SingleArena));
        }
    }
}
