/*
 * Request with no properties beyond those of BaseRequest; it has only a parameterless constructor.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;

namespace Common.Operations.RequestAndResponse
{
    public class FyberTransactionRequest : BaseRequest
    {
        public FyberTransactionRequest()
        {
        }
    }
}
