/*
 * Binds social-friends update request and response types to the generic operation base with fixed
 * operation and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class UpdateSocialFriendsOperation : CustomBaseOperation<UpdateSocialFriendsRequest, UpdateSocialFriendsResponse>
    {
        public UpdateSocialFriendsOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            // The operation code is the enum member UpdateFBFrieds, whose name differs from this
            // class name.
            get { return CustomOperationCode.UpdateFBFrieds; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.UpdateSocialFriendsFailed; }
        }
        
    }
}
