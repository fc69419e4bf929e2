/*
 * Response for cancelling a quest with no fields of its own. It is built either empty or from a
 * byte-keyed dictionary that is handed unchanged to BaseResponse.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;
using Common.Types;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class CancelQuestResponse : BaseResponse
    {
        public CancelQuestResponse()
        {
        }

        public CancelQuestResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        {
        }
    }
}
