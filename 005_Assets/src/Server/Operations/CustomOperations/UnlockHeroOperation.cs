/*
 * Binds unlock-hero requests and responses to the generic operation base by returning fixed
 * operation and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class UnlockHeroOperation : CustomBaseOperation<UnlockHeroRequest, UnlockHeroResponse>
    {
        public UnlockHeroOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UnlockHero; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UnlockHeroFailed is returned for every instance of this operation.
            get { return CustomErrorCode.UnlockHeroFailed; }
        }
        
    }
}
