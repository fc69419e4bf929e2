/*
 * Ties inventory-update requests and responses to the generic operation base through one constant
 * operation code and one failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Extentions.Server;
	using Common.Operations.RequestAndResponse;
	
    public class UpdateInventoryOperation : CustomBaseOperation<UpdateInventoryRequest, UpdateInventoryResponse>
    {
        public UpdateInventoryOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateInventory; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UpdateInventoryFailed is returned on every read of this property.
            get { return CustomErrorCode.UpdateInventoryFailed; }
        }
        
    }
}
