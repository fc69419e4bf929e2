/*
 * Declares the finish-tower-level operation, which returns fixed operation and failure codes to
 * the generic base and marks itself encrypted through IsEncrypted.
 */
namespace Common.Operations.CustomOperations
{
    using Common.Operations.RequestAndResponse;
	using Extentions.Server;
    using Common.Models;
    using Common.Utils;
    
    public class FinishTowerLevelOperation : CustomBaseOperation<FinishTowerLevelRequest, FinishTowerLevelResponse>
    {
        public FinishTowerLevelOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishTowerLevel; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FinishTowerLevelFailed; }
        }
        
        /// <summary>
        /// Returns true on every read, matching the other finish-level style operations that
        /// override this property.
        /// </summary>
        protected override bool IsEncrypted
        {
            get { return true; }
        }
        
    }
}
