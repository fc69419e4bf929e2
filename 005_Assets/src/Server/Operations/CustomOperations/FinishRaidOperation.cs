/*
 * Ties finish-raid requests and responses to the generic operation base with constant codes. It
 * also reports itself as encrypted through the IsEncrypted override.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class FinishRaidOperation : CustomBaseOperation<FinishRaidRequest, FinishRaidResponse>
    {
        public FinishRaidOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishRaid; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FinishRaidFailed; }
        }
        
        protected override bool IsEncrypted
        {
            // Always true, as in the other finish operations that override IsEncrypted.
            get { return true; }
        }
        
    }
}
