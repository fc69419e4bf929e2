using System;

namespace WindowsUnityInterface {
    public class App {

        static string thisAppID = "00000000-0000-0000-0000-000000000000";
        static string[] installedApps = { "00000000-0000-0000-0000-000000000000", "{00000000-0000-0000-0000-000000000001}" };
        static long memory = 180 * 1024 * 1024;


        public static String GetOSVersion() {
            return "HELLOWORLD";
        }

        public static void SetInstalledApps( String[] newInstalledApps ) {
            installedApps = newInstalledApps;
        }

        public static void SetMemory( Int64 newMemory ) {
            memory = newMemory;
        }

        public static void SetThisAppId( String newAppID ) {
            thisAppID = newAppID;
        }

        public static String GetAppID() {
            return thisAppID;
        }

        public static Boolean IsLowMemDevice() {
            return memory < 180 * 1024 * 1024;
        }

        public static Boolean CheckHasApp(String appID) {
            if (appID.StartsWith("{")) {
                appID = appID.Substring(1, appID.Length - 2).ToLower();
            }

            foreach (String instApp in installedApps) {
                String buf = instApp;
                if (buf.StartsWith("{")) {
                    buf = buf.Substring(1, buf.Length - 2).ToLower();
                }

                if (buf == appID) return true;
            }

            return false;
        }

        public static void ShowShareDialog(String statusText) {
        }

        public static void MarketplaceReview() {
        }

        public static void MarketplaceStore(String appID) {
        }

        public static void UpdateLiveTile(String imageMedium, String imageWide, String text) {
        }

    }
}
