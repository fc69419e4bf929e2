// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK): analytics that drops every event (a design event's
// name and value go to the log, as the SDK's own logging shows them); the settings object keeps the custom user id
// and area that the game sets.
namespace GameAnalyticsSDK
{
    public static class GA_Progression
    {
        public enum GAProgressionStatus
        {
            GAProgressionStatusUndefined = 0,
            GAProgressionStatusStart = 1,
            GAProgressionStatusComplete = 2,
            GAProgressionStatusFail = 3
        }
    }

    public class GameAnalytics
    {
        static readonly Setup.Settings settings = new Setup.Settings();
        public static Setup.Settings SettingsGA { get { return settings; } }

        public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01) { }
        public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02) { }
        public static void NewDesignEvent(string eventName) { UnityEngine.Debug.Log("[GameAnalytics] design event " + eventName); }
        public static void NewDesignEvent(string eventName, float eventValue) { UnityEngine.Debug.Log("[GameAnalytics] design event " + eventName + " = " + eventValue.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) { }
    }
}

namespace GameAnalyticsSDK.Setup
{
    public class Settings
    {
        public string CustomUserID { get; private set; }
        public string CustomArea { get; private set; }
        public void SetCustomUserID(string customID) { CustomUserID = customID; }
        public void SetCustomArea(string customArea) { CustomArea = customArea; }
    }
}
