/*
 * Response with no properties of its own; any content comes through the dictionary given to the
 * BaseResponse constructor.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class UpdateBaseItemsResponse : BaseResponse
	{
		public UpdateBaseItemsResponse() { }

		public UpdateBaseItemsResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }		
	}
}
