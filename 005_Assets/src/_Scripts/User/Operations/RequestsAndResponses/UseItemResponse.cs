/*
 * Response with no properties of its own; any content comes through the byte-keyed dictionary
 * passed to the BaseResponse constructor.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class UseItemResponse : BaseResponse
	{
		public UseItemResponse() { }

		public UseItemResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }		
	}
}
