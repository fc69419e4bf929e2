/*
 * Reads a platform's castle prefix from the platform info storage table and turns it into text. A
 * prefix of 0 becomes an empty string, and any other value becomes its decimal digits, e.g. 3
 * becomes "3".
 */
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Obravel.Storage;

namespace  Common.Helpers
{
    public static class PlatformInfoHelper
    {
        private static PlatformInfoGSI PlatformInfo
        {
            get { return Storage.Get<PlatformInfoGSI>(new PlatformInfoSK()); }
        }

        public static string GetCastlePrefix(DevicePlatformType platformType)
        {
            var data = PlatformInfo.Get(platformType);
            var byteCastlePrefix = data.CastlePrefix;
            return byteCastlePrefix == 0 ? string.Empty : byteCastlePrefix.ToString();
        }
    }
}
