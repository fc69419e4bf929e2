/*
 * Declares the cheat operation as a generic-base subclass that only returns its fixed operation
 * code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class CheatOperation : CustomBaseOperation<CheatRequest, CheatResponse>
    {
        public CheatOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Cheat; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // CheatFailed is always paired with the Cheat operation code here.
            get { return CustomErrorCode.CheatFailed; }
        }

        
    }
}
