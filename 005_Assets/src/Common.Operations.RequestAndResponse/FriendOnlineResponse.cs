/*
 * Reply that carries a list of long user ids as a required field under code 175.
 */
using System;
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class FriendOnlineResponse : BaseResponse
    {
        public FriendOnlineResponse() { }

        public FriendOnlineResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// The list is kept by reference, and both an empty list and null are stored exactly as
        /// given.
        /// </summary>
        public FriendOnlineResponse(List<long> onlineUserIds)
        {
            Ids = onlineUserIds;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	List<long>
        /// Size:          	?
        /// IsOptional:    	false
        /// </summary>
        [DataMember(Code = 175, IsOptional = false)]
        public List<long> Ids { get; private set; }
    }
}
