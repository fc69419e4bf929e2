/*
 * Binds the accept-quest request and response types to the generic operation base. It does this by
 * returning a fixed operation code and a fixed failure code.
 */
namespace Common.Operations.CustomOperations
{
    using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	using Common.Facets;
	using Common.Providers;
	
    public class AcceptQuestOperation : CustomBaseOperation<AcceptQuestRequest, AcceptQuestResponse>
    {
        public AcceptQuestOperation()
        {
        }
        
		protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.AcceptQuest; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // The failure code stays paired with the AcceptQuest operation code for every
            // instance.
            get { return CustomErrorCode.AcceptQuestFailed; }
        }
        
    }
}
