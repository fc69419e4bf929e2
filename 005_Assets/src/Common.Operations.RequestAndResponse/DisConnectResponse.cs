/*
 * Reply to a disconnect request with no fields of its own, built empty or from a dictionary that
 * is passed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
	public class DisConnectResponse : BaseResponse
	{
		public DisConnectResponse()
		{ }

		public DisConnectResponse(Dictionary<byte, object> dictionary)
			: base(dictionary)
		{ }
	}
}
