/*
 * Declares the change-hero operation as a generic-base subclass whose only behaviour is returning
 * its operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class ChangeHeroOperation : CustomBaseOperation<ChangeHeroRequest, ChangeHeroResponse>
    {
        public ChangeHeroOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeHero; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // The constant ChangeHeroFailed is always paired with the ChangeHero code.
            get { return CustomErrorCode.ChangeHeroFailed; }
        }
        
    }
}
