/*
 * Collects seven user-facing operations: friends online, magic box, quest list, relation list,
 * social share, achievements and recommended castle. Each binds its own request and response types
 * to the generic operation base. Each returns only a constant operation code and a constant
 * failure code, and none holds state or overrides IsEncrypted. The achievements and
 * recommended-castle operations use response types spelled with Responce.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Models;
	using Extentions.Server;
	
	/// <summary>
	/// The class is named FriendOnline, but the operation code is OnlineFriends; the failure code
	/// FriendOnlineFailed follows the class name.
	/// </summary>
	public class FriendOnlineOperation : CustomBaseOperation<FriendOnlineRequest, FriendOnlineResponse>
    {
        public FriendOnlineOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.OnlineFriends; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FriendOnlineFailed; }
        }
        
    }
	
    /// <summary>
    /// Returns MagicBox paired with MagicBoxFailed on every read.
    /// </summary>
    public class MagicBoxOperation : CustomBaseOperation<MagicBoxRequest, MagicBoxResponse>
    {
        public MagicBoxOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.MagicBox; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.MagicBoxFailed; }
        }
    }
    
    /// <summary>
    /// Binds the quest-list request to the QuestList code, and QuestListFailed covers its failure.
    /// </summary>
    public class QuestListOperation : CustomBaseOperation<QuestListRequest, QuestListResponse>
    {
        public QuestListOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.QuestList; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.QuestListFailed; }
        }
    }
    
    /// <summary>
    /// Returns RelationList as its code with RelationListFailed for failure. This list operation is
    /// separate from ChangeRelationOperation.
    /// </summary>
    public class RelationListOperation : CustomBaseOperation<RelationListRequest, RelationListResponse>
    {
        public RelationListOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.RelationList; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.RelationListFailed; }
        }
    }
    
    /// <summary>
    /// Pairs SocialShare with SocialShareFailed and uses its own request and response types.
    /// </summary>
    public class SocialShareOperation : CustomBaseOperation<SocialShareRequest, SocialShareResponse>
    {
        public SocialShareOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SocialShare; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.SocialShareFailed; }
        }
    }
    
    /// <summary>
    /// The response type argument is AchievementsResponce, spelled as the type is declared.
    /// </summary>
    public class AchievementsOperation : CustomBaseOperation<AchievementsRequest, AchievementsResponce>
    {
        public AchievementsOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Achievements; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.AchievementsFailed; }
        }
    }
    
    /// <summary>
    /// Uses GetRecommendedCastleResponce as its response type, and the codes are
    /// GetRecommendedCastle with GetRecommendedCastleFailed.
    /// </summary>
    public class GetRecommendedCastleOperation : CustomBaseOperation<GetRecommendedCastleRequest, GetRecommendedCastleResponce>
    {
        public GetRecommendedCastleOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GetRecommendedCastle; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.GetRecommendedCastleFailed; }
        }
    }
}
