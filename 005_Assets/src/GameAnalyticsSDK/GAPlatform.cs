/*
 * Platform values with None at 0, iOS at 1 and Android at 2.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatform
    {
        None = 0,

        iOS = 1,

        Android = 2
    }
}
