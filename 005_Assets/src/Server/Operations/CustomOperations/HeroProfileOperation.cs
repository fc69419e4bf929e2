/*
 * Binds hero-profile request and response types to the generic operation base with a constant
 * operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Extentions.Server;
	using Common.Operations.RequestAndResponse;
	
    public class HeroProfileOperation : CustomBaseOperation<HeroProfileRequest, HeroProfileResponse>
    {
        public HeroProfileOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.HeroProfile; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // HeroProfileFailed is paired with the HeroProfile operation code on every read.
            get { return CustomErrorCode.HeroProfileFailed; }
        }
        
    }
}
