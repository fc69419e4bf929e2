/*
 * Ties skill-upgrade requests and responses to the generic base by returning a fixed operation
 * code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class UpgradeSkillOperation : CustomBaseOperation<UpgradeSkillRequest, UpgradeSkillResponse>
    {
        public UpgradeSkillOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpgradeSkill; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // UpgradeSkillFailed is constant and pairs with the UpgradeSkill code.
            get { return CustomErrorCode.UpgradeSkillFailed; }
        }
        
    }
}
