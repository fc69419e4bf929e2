/*
 * Request naming an item by a required 64-bit id under code 185, the same code SellItemResponse
 * uses.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class SellItemRequest : BaseRequest
	{
		public SellItemRequest() { }

		public SellItemRequest(long itemId)
		{            
			ItemId = itemId;
		}

		[DataMember(Code = (byte)185, IsOptional = false)]
		public long ItemId { get; set;}
	}
}
