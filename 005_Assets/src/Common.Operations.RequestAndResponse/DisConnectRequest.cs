/*
 * Request for disconnecting that carries one required byte, LoginInfoKind, under code 115. The
 * value is set through the constructor or the public setter.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class DisConnectRequest : BaseRequest
	{
        public DisConnectRequest() { }

        /// <summary>
        /// The byte is stored as given, with no enum conversion or range check.
        /// </summary>
        public DisConnectRequest(byte loginInfoKind)
        {
            LoginInfoKind = loginInfoKind;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	byte	
        /// Size:          	1
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 115, IsOptional = false)]
        public byte LoginInfoKind { get; set; }
	}	
}
