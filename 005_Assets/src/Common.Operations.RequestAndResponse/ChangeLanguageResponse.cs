/*
 * Reply to a language change with no fields of its own, built empty or from a dictionary that is
 * passed to BaseResponse.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;
using Common.Types;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLanguageResponse : BaseResponse
    {
        public ChangeLanguageResponse()
        {

        }

        public ChangeLanguageResponse(Dictionary<byte, object> dictionary)
            : base(dictionary)
		{ }
    }
}
