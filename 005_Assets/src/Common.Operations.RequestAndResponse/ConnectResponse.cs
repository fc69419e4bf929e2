/*
 * Reply to a connect request with no fields of its own, built empty or from a dictionary that is
 * passed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Common.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ConnectResponse : BaseResponse
    {
        public ConnectResponse()
        { }

        public ConnectResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
		{ }
    }
}
