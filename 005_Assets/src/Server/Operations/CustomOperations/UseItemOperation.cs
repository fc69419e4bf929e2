/*
 * Ties use-item requests and responses to the generic base with a fixed operation code and failure
 * code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class UseItemOperation : CustomBaseOperation<UseItemRequest, UseItemResponse>
    {
        public UseItemOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UseItem; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UseItemFailed is returned on every read and pairs with UseItem.
            get { return CustomErrorCode.UseItemFailed; }
        }
        
    }
}
