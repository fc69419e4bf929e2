/*
 * Holds a login record (kind, device id, login id, access token and uuid) and converts it to and
 * from one "|"-separated string. ToString writes the fields in the order the string constructor
 * reads them. The literal "empty" marks an absent device id or token, and IsGuestId treats that
 * marker the same as a missing value.
 */
namespace Common.Types
{
    public class AuthData
    {
        private const string Separator = "|";
        public const string Empty = "empty";

        public AuthData(LoginInfoKind loginInfoKind, string deviceId, string loginId, string accessToken,string uuid = Empty)
        {
            Kind = loginInfoKind;
            DeviceId = deviceId ?? Empty;
            LoginId = loginId;
            AccessToken = accessToken ?? Empty;
            Uuid = uuid;
        }

        public AuthData(string s)
        {
            // With fewer than four fields every property stays at its default. Kind must be a
            // number from 0 to 255, or byte.Parse throws.
            var data = s.Split(Separator.ToCharArray());
            if (data.Length >= 4)
            {
                Kind = (LoginInfoKind) byte.Parse(data[0]);
                DeviceId = data[1];
                LoginId = data[2];
                AccessToken = data[3];
                if (data.Length == 5)
                {
                    Uuid = data[4];
                }
            }
        }

        public LoginInfoKind Kind { get; private set; }

        public string DeviceId { get; private set; }

        public string LoginId { get; private set; }

        public string AccessToken { get; private set; }
        public string Uuid { get; private set; }
        public bool IsGuestId { get { return !string.IsNullOrEmpty(DeviceId) && string.CompareOrdinal(DeviceId, Empty) != 0; } }

        public void ResetDeviceId()
        {
            DeviceId = Empty;
        }

        public override string ToString()
        {
            return $"{(byte) Kind}{Separator}{DeviceId}{Separator}{LoginId}{Separator}{AccessToken}{Separator}{Uuid}";
        }
    }
}
