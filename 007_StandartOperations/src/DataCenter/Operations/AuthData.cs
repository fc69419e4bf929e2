/*
 * Holds a user's login data (provider kind, device id, login id, access token, uuid) and
 * round-trips it through a pipe-separated string: ToString joins the five fields with "|", and the
 * string constructor splits them back. A missing device id or token becomes the "empty" marker,
 * and ResetDeviceId puts that marker back, which IsGuestId reads as no device.
 */
using System;

namespace Obravel.Operations
{
    public class AuthData
    {
        const string Separator = "|";

        public const string Empty = "empty";

        public byte Kind { get; private set; }

        public string DeviceId { get; private set; }

        public string LoginId { get; private set; }

        public string AccessToken { get; private set; }

        public string Uuid { get; private set; }

        /// <summary>
        /// True only for a real device id; after ResetDeviceId or a null deviceId in the
        /// constructor this is false.
        /// </summary>
        public bool IsGuestId => !string.IsNullOrEmpty(DeviceId) && string.CompareOrdinal(DeviceId, Empty) != 0;

        public AuthData(byte loginProvider, string deviceId, string loginId, string accessToken, string uuid = Empty)
        {
            Kind = loginProvider;
            DeviceId = deviceId ?? Empty;
            LoginId = loginId;
            AccessToken = accessToken ?? Empty;
            // Uuid is not defaulted like the others, so an explicit null stays null and ToString
            // prints nothing in its slot.
            Uuid = uuid;
        }

        public AuthData(string s)
        {
            var authParams = s.Split(Separator.ToCharArray());

            // With fewer than four parts every property keeps its default (Kind 0, strings null).
            // Uuid is read only when there are exactly five parts.
            if (authParams.Length >= 4)
            {
                Kind = byte.Parse(authParams[0]);
                DeviceId = authParams[1];
                LoginId = authParams[2];
                AccessToken = authParams[3];
                if (authParams.Length == 5)
                {
                    Uuid = authParams[4];
                }
            }
        }

        public void ResetDeviceId()
        {
            DeviceId = Empty;
        }

        public override string ToString()
        {
            return $"{Kind}{Separator}{DeviceId}{Separator}{LoginId}{Separator}{AccessToken}{Separator}{Uuid}";
        }
    }
}
