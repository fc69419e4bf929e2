/*
 * Request that changes the relation with another user. The other user's long id goes under code
 * 225 and the relation kind goes as a raw byte under code 153; both are required.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeRelationRequest : BaseRequest
    {
        public ChangeRelationRequest()
        {
        }

        /// <summary>
        /// relationType stays a byte with no enum conversion, so the caller supplies the numeric
        /// kind directly. Both values are copied unchanged.
        /// </summary>
        public ChangeRelationRequest(long userId, byte relationType)
        {
            UserId = userId;
            RelationType = relationType;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	Long	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 225, IsOptional = false)]
        public long UserId { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	byte	
        /// Size:          	1
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 153, IsOptional = false)]
        public byte RelationType { get; set; }
    }
}
