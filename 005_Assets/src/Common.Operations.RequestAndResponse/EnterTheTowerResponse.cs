/*
 * Reply to entering the tower with no fields of its own, built empty or from a dictionary that is
 * passed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.Attribute;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class EnterTheTowerResponse : BaseResponse
    {
        public EnterTheTowerResponse() { }

        public EnterTheTowerResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
		{ }
    }
}
