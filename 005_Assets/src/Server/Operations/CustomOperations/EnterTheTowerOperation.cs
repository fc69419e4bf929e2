/*
 * Connects enter-the-tower request and response types to the generic operation base through a
 * constant operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class EnterTheTowerOperation : CustomBaseOperation<EnterTheTowerRequest, EnterTheTowerResponse>
    {
        public EnterTheTowerOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.EnterTheTower; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // EnterTheTowerFailed is fixed for every instance of this operation.
            get { return CustomErrorCode.EnterTheTowerFailed; }
        }
        
    }
}
