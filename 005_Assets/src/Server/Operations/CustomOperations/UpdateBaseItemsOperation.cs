/*
 * Binds update-base-items request and response types to the generic base by returning a fixed
 * operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class UpdateBaseItemsOperation : CustomBaseOperation<UpdateBaseItemsRequest, UpdateBaseItemsResponse>
    {
        public UpdateBaseItemsOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateBaseItems; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UpdateBaseItemsFailed is constant across instances and pairs with UpdateBaseItems.
            get { return CustomErrorCode.UpdateBaseItemsFailed; }
        }
        
    }
}
