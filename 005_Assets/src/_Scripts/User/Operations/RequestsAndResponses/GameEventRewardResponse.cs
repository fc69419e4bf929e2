/*
 * Response with no properties of its own: it is either empty or built from a byte-keyed dictionary
 * handed to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventRewardResponse : BaseResponse
    {
        public GameEventRewardResponse() { }

        public GameEventRewardResponse(Dictionary<byte, object> dictionary): base(dictionary) { }

    }
}
