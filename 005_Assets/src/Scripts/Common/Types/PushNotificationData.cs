/*
 * Holds a user id, a device token, and platform and language codes for push notifications. The
 * enum properties read and write the underlying short fields.
 */
using System;

namespace Common.Types
{
    public class PushNotificationData
    {
        public PushNotificationData()
        {}

        public Int64 UserId { get; set; }

        public short DevicePlatform { get; set; }

        public DevicePlatformType DevicePlatformType
        {
            get { return (DevicePlatformType) DevicePlatform; }
            set { DevicePlatform = (short) value; }
        }

        public string DeviceToken { get; set; }

        public short Language { get; set; }

        public LanguageCode LanguageCode
        {
            get { return (LanguageCode)Language; }
            // The setter goes through a byte cast, so only codes 0 to 255 are kept unchanged.
            set { Language = (byte)value; }
        }
    }
}
