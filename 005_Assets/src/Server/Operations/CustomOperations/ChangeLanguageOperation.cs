/*
 * Binds change-language request and response types to the generic base and supplies its fixed
 * operation and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class ChangeLanguageOperation : CustomBaseOperation<ChangeLanguageRequest, ChangeLanguageResponse>
    {
        public ChangeLanguageOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ChangeLanguage; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // Each property read returns the same enum value, so the failure code is fixed.
            get { return CustomErrorCode.ChangeLanguageFailed; }
        }
        
    }
}
