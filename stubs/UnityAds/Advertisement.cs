// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready; Show reports ShowResult.Failed.
// isSupported is false, as for Unity Ads on a desktop player.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
        public string gamerSid { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return false; } }
        public static bool isShowing { get { return false; } }

        public static void Initialize(string appId, bool testMode) { }
        public static bool isReady(string zoneId) { return false; }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Failed);
        }
    }
}
