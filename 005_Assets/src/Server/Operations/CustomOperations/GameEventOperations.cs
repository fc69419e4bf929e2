/*
 * Groups four game-event and arena operations. Each binds its own request and response types to
 * the generic operation base, and each supplies only a constant operation code and a constant
 * failure code. No state is held or shared between them, and none overrides IsEncrypted.
 */
namespace Common.Operations.CustomOperations
{
    using Common.Operations.RequestAndResponse;
    using Extentions.Server;
    using Common.DbEntities;
    using Common.Facets;
    
    /// <summary>
    /// Uses the GameEventInfoList operation code with the GameEventInfoListFailed failure code.
    /// </summary>
    public class GameEventInfoListOperation : CustomBaseOperation<GameEventInfoListRequest, GameEventInfoListResponse>
    {
        public GameEventInfoListOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GameEventInfoList; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.GameEventInfoListFailed; }
        }
        
    }
    
    /// <summary>
    /// Sits in this file although its codes are GetSingleArenaHeroes and
    /// GetSingleArenaHeroesFailed. The class name adds a Handle prefix that the codes do not have.
    /// </summary>
    public class HandleGetSingleArenaHeroesOperation : CustomBaseOperation<GetSingleArenaHeroesRequest, GetSingleArenaHeroesResponse>
    {
        public HandleGetSingleArenaHeroesOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GetSingleArenaHeroes; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.GetSingleArenaHeroesFailed; }
        }
        
    }

	/// <summary>
	/// Paired on GameEventList and GameEventListFailed, which are separate from the InfoList codes
	/// above.
	/// </summary>
	public class GameEventListOperation : CustomBaseOperation<GameEventListRequest, GameEventListResponse>
    {
        public GameEventListOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GameEventList; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.GameEventListFailed; }
        }
        
    }
    
    /// <summary>
    /// Binds reward requests to the GameEventReward code and the GameEventRewardFailed code.
    /// </summary>
    public class GameEventRewardOperation : CustomBaseOperation<GameEventRewardRequest, GameEventRewardResponse>
    {
        public GameEventRewardOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GameEventReward; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // Fixed for each instance, like every other code property in this file.
            get { return CustomErrorCode.GameEventRewardFailed; }
        }
        
    }
}
