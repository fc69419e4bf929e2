using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ConnectRequest : BaseRequest
    {
        public ConnectRequest() { }

        public ConnectRequest(string authParams, bool force, string appVersion)
        {
            AuthParams = authParams;
            Force = force;
            AppVersion = appVersion;
        }

        /// <summary>
        /// Description:   	Id details of user
        /// Type:          	string
        /// Size:          	?
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 196, IsOptional = false)]
        public string AuthParams { get; set; }

        /// <summary>
        /// Description:    Should disconnect the current session?	
        /// Type:           bool
        /// IsOptional:     true
        /// </summary>
        [DataMember(Code = 106, IsOptional = true)]
        public bool Force { get; set; }

        [DataMember(Code = 220, IsOptional = true)]
        public string AppVersion { get; set; }
    }
}
