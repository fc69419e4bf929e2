/*
 * Int platform codes; None is 3, so a default zero is Unity.
 */
namespace Common.Types
{
    public enum DevicePlatformType
    {
        Unity = 0,
        
        Ios = 1,
        
        Android = 2,

        None = 3,

        WP8 = 4,

        SteamWindows = 5,

        SteamMacOs = 6
    }
}
