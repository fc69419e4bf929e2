/*
 * Reply to an item extension with no fields of its own, built empty or from a dictionary that is
 * passed to BaseResponse.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class ExtendItemResponse : BaseResponse
    {
        public ExtendItemResponse() { }

        public ExtendItemResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
        { }
    }
}
