/*
 * Declares the send-message operation, which binds its request and response types to the generic
 * base and returns a fixed pair of codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	using Providers;
	using Facets;
	using Common.Utils;
	
    public class SendMessageOperation : CustomBaseOperation<SendMessageRequest, SendMessageResponse>
    {
        public SendMessageOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SendMessage; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // SendMessageFailed is constant for every instance and pairs with SendMessage.
            get { return CustomErrorCode.SendMessageFailed; }
        }
        
    }
}
