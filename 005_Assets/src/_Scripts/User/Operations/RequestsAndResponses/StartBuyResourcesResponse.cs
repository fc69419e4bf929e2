/*
 * Defines a response with no fields of its own, built either empty or from a byte-keyed dictionary
 * handed to the base.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class StartBuyResourcesResponse : BaseResponse
	{
		public StartBuyResourcesResponse() { }

		public StartBuyResourcesResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }
		
	}
}
