/*
 * Declares the change-name operation, which binds its request and response types to the base and
 * returns a fixed code pair.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class ChangeNameOperation : CustomBaseOperation<ChangeNameRequest, ChangeNameResponse>
    {
        public ChangeNameOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeName; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // The failure value ChangeNameFailed is fixed and matches the ChangeName operation
            // code.
            get { return CustomErrorCode.ChangeNameFailed; }
        }
        
    }
}
