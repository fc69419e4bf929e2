/*
 * Binds finish-level request and response types to the generic base with fixed codes. It also
 * overrides IsEncrypted, which the plainer operations in this set do not.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	using Common.Utils;
	using Common.Facets;
	
    public class FinishLevelOperation : CustomBaseOperation<FinishLevelRequest, FinishLevelResponse>
    {
        public FinishLevelOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FinishLevel; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FinishLevelFailed; }
        }
        
        /// <summary>
        /// Returns true for every instance, which sets this operation apart from the many in this
        /// set that leave IsEncrypted unoverridden.
        /// </summary>
        protected override bool IsEncrypted
        {
            get { return true; }
        }
        
    }
}
