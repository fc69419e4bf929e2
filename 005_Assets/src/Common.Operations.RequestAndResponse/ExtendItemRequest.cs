/*
 * Request that pairs two required long item ids: ItemId under code 185 and ExtendItemId under code
 * 103.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ExtendItemRequest : BaseRequest
    {
        public ExtendItemRequest()
        {
        }

        /// <summary>
        /// Argument order matters here. The first id goes to ItemId and the second to ExtendItemId,
        /// so swapped arguments swap the two codes without any error.
        /// </summary>
        public ExtendItemRequest(long itemId, long extendItemId)
        {
            ItemId = itemId;
            ExtendItemId = extendItemId;
        }

        /// <summary>
        /// Description:   	
        /// Type:          	long				
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 185, IsOptional = false)]
        public long ItemId { get; set; }

        /// <summary>
        /// Description:   	
        /// Type:          	long			
        /// IsOptional:    	False
        /// </summary>
        [DataMember(Code = 103, IsOptional = false)]
        public long ExtendItemId { get; set; }		
    }
}
