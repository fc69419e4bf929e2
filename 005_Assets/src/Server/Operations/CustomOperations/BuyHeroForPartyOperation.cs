/*
 * Binds the buy-hero-for-party request and response types to the generic base through fixed
 * operation and error codes.
 */
namespace Common.Operations.CustomOperations
{
	using Extentions.Server;
	using Common.Operations.RequestAndResponse;
	
    public class BuyHeroForPartyOperation : CustomBaseOperation<BuyHeroForPartyRequest, BuyHeroForPartyResponse>
    {
        public BuyHeroForPartyOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.BuyHeroForParty; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // This override and CodeType each return one constant, so the class has no other
            // behaviour.
            get { return CustomErrorCode.BuyHeroForPartyFailed; }
        }
        
    }
}
