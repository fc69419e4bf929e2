/*
 * Request with no fields beyond those in BaseRequest; only its type tells it apart.
 */
using Common.Operations.DataTransferObjects;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetSingleArenaHeroesRequest : BaseRequest
    {
        public GetSingleArenaHeroesRequest() { }
    }
}
