/*
 * Int codes 0 to 8 with no None member; zero, the default, is IOs.
 */
namespace Common.Types
{
    public enum PurchaseSystemType
    {
        IOs = 0,

        Android = 1,

        FyberAndroid = 2,

        Free = 3,

        WindowsPhone = 4,

        FyberIos = 5,

        UnityAdsIos = 6,

        UnityAdsAndroid = 7,

        Steam = 8
    }
}
