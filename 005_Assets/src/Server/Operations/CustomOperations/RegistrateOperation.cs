/*
 * Binds registration request and response types to the generic operation base with one constant
 * operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class RegistrateOperation : CustomBaseOperation<RegistrateRequest, RegistrateResponse>
    {
        public RegistrateOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Registrate; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // RegistrateFailed is returned on every read, matching the Registrate code.
            get { return CustomErrorCode.RegistrateFailed; }
        }
        
    }
}
