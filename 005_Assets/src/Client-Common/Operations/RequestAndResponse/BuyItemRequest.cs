/*
 * Request to buy one item, identified by an int type id under code 184.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyItemRequest : BaseRequest
    {
        public BuyItemRequest(){}

        public BuyItemRequest(int typeId)
        {
            TypeId = typeId;
        }

        [DataMember(Code = 184)]
        public int TypeId { get; set; }
    }
}
