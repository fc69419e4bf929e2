/*
 * Binds complete-quest requests and responses to the generic operation base with a constant
 * operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
    using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class CompleteQuestOperation : CustomBaseOperation<CompleteQuestRequest, CompleteQuestResponse>
    {
        public CompleteQuestOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.CompleteQuest; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // Returns the enum member CompleteQuesFailed exactly as it is named in
            // CustomErrorCode.
            get { return CustomErrorCode.CompleteQuesFailed; }
        }
        
    }
}
