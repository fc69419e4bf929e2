/*
 * Platform values with no None member: iOS is 0 and Android is 1, unlike GAPlatform.
 */
namespace GameAnalyticsSDK
{
    public enum GAPlatformSignUp
    {
		iOS = 0,
		Android = 1
    }
}
