/*
 * Reply that returns client data bytes under optional code 108 and an int hash under required code
 * 97. These are the same codes that ClientDataRequest uses for its two fields.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class ClientDataResponse : BaseResponse
    {
        public ClientDataResponse() { }

        public ClientDataResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public ClientDataResponse(byte[] clientData, int clientDataHash)
        {
            // A null array is replaced by an empty one, so ClientData built through this
            // constructor is never null. For example, passing null and 12345 gives a zero-length
            // array and a ClientDataHash of 12345.
            ClientData = clientData ?? new byte[] { };
            ClientDataHash = clientDataHash;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Byte[]
        /// Size:          	2000 bytes
        /// IsOptional:    	true
        /// </summary>
        [DataMember(Code = 108, IsOptional = true)]
        public byte[] ClientData { get; private set; }

        /// <summary>
        /// Description:   	
        /// Type:          	int	
        /// Size:          	4
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 97, IsOptional = false)]
        public int ClientDataHash { get; private set; }
    }
}
