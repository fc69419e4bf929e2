/*
 * Response with an ItemId under code 185, the same code SellItemRequest uses; its dictionary
 * constructor does nothing beyond calling BaseResponse.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class SellItemResponse : BaseResponse
	{
		public SellItemResponse() { }

		public SellItemResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }
		
		[DataMember(Code = (byte)185, IsOptional = false)]
		public long ItemId { get; set; }
	}
}
