/*
 * Response with no properties of its own; any content comes through the byte-keyed dictionary
 * passed to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class MagicBoxResponse : BaseResponse
	{
		public MagicBoxResponse() { }

		public MagicBoxResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }
				
	}
}
