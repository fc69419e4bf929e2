/*
 * Binds extend-item requests and responses to the generic base and returns one constant operation
 * code and one constant failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class ExtendItemOperation : CustomBaseOperation<ExtendItemRequest, ExtendItemResponse>
    {
        public ExtendItemOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ExtendItem; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // ExtendItemFailed is returned on every read, paired with the ExtendItem code.
            get { return CustomErrorCode.ExtendItemFailed; }
        }

        
    }
}
