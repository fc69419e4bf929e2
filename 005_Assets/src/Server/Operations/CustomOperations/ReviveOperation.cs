/*
 * Ties revive requests and responses to the generic base through a fixed operation code and a
 * fixed failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Extentions.Server;
	using Common.Operations.RequestAndResponse;
	
    public class ReviveOperation : CustomBaseOperation<ReviveRequest, ReviveResponse>
    {
        public ReviveOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Revive; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // ReviveFailed is constant and pairs with the Revive code.
            get { return CustomErrorCode.ReviveFailed; }
        }
        
    }
}
