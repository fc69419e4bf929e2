/*
 * Ties cancel-quest requests and responses to the generic operation base by returning a constant
 * operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class CancelQuestOperation : CustomBaseOperation<CancelQuestRequest, CancelQuestResponse>
    {
        public CancelQuestOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.CancelQuest; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // The failure code is paired with CancelQuest; both are fixed per class.
            get { return CustomErrorCode.CancelQuestFailed; }
        }
        
    }
}
