/*
 * Empty response type. It carries only what BaseResponse reads from the dictionary.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyHeroForPartyResponse : BaseResponse
    {
        public BuyHeroForPartyResponse() { }

        public BuyHeroForPartyResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }
    }
}
