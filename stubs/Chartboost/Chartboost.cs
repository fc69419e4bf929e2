// Stand-in for the Chartboost SDK for Unity (ChartboostSDK): rewarded-video API with no ads ever. Nothing is
// cached, nothing is shown; caching or showing reports didFailToLoadRewardedVideo(location, NoAdFound) at once.
using System;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }

        public static readonly CBLocation Default = new CBLocation("Default");
    }

    public enum CBImpressionError { NoAdFound = 6 }

    public class Chartboost
    {
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;

        public static bool hasRewardedVideo(CBLocation location) { return false; }
        public static void cacheRewardedVideo(CBLocation location) { FailToLoad(location); }
        public static void showRewardedVideo(CBLocation location) { FailToLoad(location); }

        static void FailToLoad(CBLocation location)
        {
            Action<CBLocation, CBImpressionError> handler = didFailToLoadRewardedVideo;
            if (handler != null) handler(location, CBImpressionError.NoAdFound);
        }
    }
}
