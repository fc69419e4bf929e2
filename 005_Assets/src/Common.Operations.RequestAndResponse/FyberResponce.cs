/*
 * Reply with no fields of its own, built empty or from a dictionary that is passed to
 * BaseResponse.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class FyberResponse : BaseResponse
    {
        public FyberResponse() { }

        public FyberResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }
    }
}
