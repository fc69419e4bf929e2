/*
 * Request with no fields of its own; only its type tells it apart.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RelationListRequest : BaseRequest
    {
        public RelationListRequest() { }  
    }
}
