/*
 * Binds sell-item request and response types to the generic operation base by returning constant
 * operation and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class SellItemOperation : CustomBaseOperation<SellItemRequest, SellItemResponse>
    {
        public SellItemOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SellItem; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // SellItemFailed is returned on every read for this operation.
            get { return CustomErrorCode.SellItemFailed; }
        }
        
    }
}
