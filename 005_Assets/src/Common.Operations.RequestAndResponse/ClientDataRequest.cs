/*
 * Request that uploads an opaque byte array under code 108 together with an int hash under code
 * 97; both are required.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ClientDataRequest : BaseRequest
    {
        public ClientDataRequest()
        {
        }

        /// <summary>
        /// The array is stored by reference, not copied, so changing it after construction changes
        /// ClientData. The hash is taken as given and is not computed from or checked against the
        /// data here.
        /// </summary>
        public ClientDataRequest(byte[] clientData, int hash)
        {
            ClientData = clientData;
            Hash = hash;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Byte[]
        /// Size:          	2000 bytes
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 108, IsOptional = false)]
        public byte[] ClientData { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	int	
        /// Size:          	4
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 97, IsOptional = false)]
        public int Hash { get; set; }
    }
}
