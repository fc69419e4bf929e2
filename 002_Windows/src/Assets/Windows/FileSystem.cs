using System;

namespace WindowsUnityInterface {
    public class FileSystem {
        static string notificationFile = "NotificationInfo";
        static string notificationMutex = "NotificationMutex";

        // Set External File
        public static void setNotificationFile( String filename ) {
            notificationFile = filename;
        }

        // Set External Mutex
        public static void setNotificationMutex( String mutexName ) {
            notificationMutex = mutexName;
        }

        public static byte[] Protect( byte[] input, byte[] key ) {
            return input;
        }

        public static byte[] Unprotect( byte[] input, byte[] key ) {
            return input;
        }

        public static void UpdateNotificationFile( String title, String content, DateTime lastDate ) { }

        public static void StopNotification() { }

    }
}
