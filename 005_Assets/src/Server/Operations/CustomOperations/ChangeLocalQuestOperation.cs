/*
 * Registers local-quest changes with the generic operation base by providing one constant
 * operation code and one constant failure code.
 */
namespace Common.Operations.CustomOperations
{
    using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class ChangeLocalQuestOperation : CustomBaseOperation<ChangeLocalQuestRequest, ChangeLocalQuestResponse>
    {
        public ChangeLocalQuestOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeLocalQuest; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // Paired with ChangeLocalQuest; neither value depends on state.
            get { return CustomErrorCode.ChangeLocalQuestFailed; }
        }
        
    }
}
