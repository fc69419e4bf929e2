/*
 * Request for the user's info. Secret and Language are required, while the device platform, device
 * token and customer support code are optional. Each property is sent under the byte key set in
 * its DataMember code.
 */
namespace Common.Operations.RequestAndResponse
{
    using Obravel.Operations;
    using Obravel.Operations.RequestAndResponse;

    using Common.Types;

    /// <summary>Request user info.</summary>
    public class UserInfoRequest : BaseRequest
    {
        /// <summary>
        /// Leaves every property at its default so the values can be set afterwards.
        /// </summary>
        public UserInfoRequest()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="UserInfoRequest"/> class.</summary>
        public UserInfoRequest(
            string secret, byte language, byte devicePlatform, string deviceToken, string ralratiaCsCode)
        {
            // Copies each argument into the property of the same name, with no checks on the
            // values.
            this.Secret = secret;
            this.Language = language;
            this.DevicePlatform = devicePlatform;
            this.DeviceToken = deviceToken;
            this.RalratiaCsCode = ralratiaCsCode;
        }

        /// <summary>User authentication code.</summary>
        [DataMember(Code = 221, IsOptional = false)]
        public string Secret { get; set; }

        /// <summary>User language.</summary>
        [DataMember(Code = 117, IsOptional = false)]
        public byte Language { get; set; }

        /// <summary>Device platform.</summary>
        [DataMember(Code = 113, IsOptional = true)]
        public byte DevicePlatform { get; set; }

        /// <summary>Device token.</summary>
        [DataMember(Code = 114, IsOptional = true)]
        public string DeviceToken { get; set; }

        /// <summary>Customer support code.</summary>
        [DataMember(Code = 86, IsOptional = true)]
        public string RalratiaCsCode { get; set; }
    }
}
