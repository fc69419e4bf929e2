/*
 * Binds user-info request and response types to the generic base by returning constant operation
 * and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class UserInfoOperation : CustomBaseOperation<UserInfoRequest, UserInfoResponse>
    {
        public UserInfoOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UserInfo; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UserInfoFailed is fixed for every instance of this operation.
            get { return CustomErrorCode.UserInfoFailed; }
        }
        
    }
}
