/*
 * Connects castle-level-info request and response types to the generic operation base by returning
 * constant operation and error codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
    public class CastleLevelInfoOperation : CustomBaseOperation<CastleLevelInfoRequest, CastleLevelInfoResponse>
    {
        public CastleLevelInfoOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.CastleLevelInfo; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // Returned on every read, so the pairing never varies between instances.
            get { return CustomErrorCode.CastleLevelInfoFailed; }
        }
        
    }
}
