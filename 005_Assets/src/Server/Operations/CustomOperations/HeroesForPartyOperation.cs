/*
 * Ties heroes-for-party requests and responses to the generic base by returning a fixed operation
 * code and a fixed failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class HeroesForPartyOperation : CustomBaseOperation<HeroesForPartyRequest, HeroesForPartyResponse>
    {
        public HeroesForPartyOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.HeroesForParty; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // HeroesForPartyFailed is constant across all instances of this class.
            get { return CustomErrorCode.HeroesForPartyFailed; }
        }
        
    }
}
