/*
 * Binds client-log upload request and response types to the generic operation base through
 * constant operation and failure codes.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class UploadClientLogsOperation : CustomBaseOperation<UploadClientLogsRequest, UploadClientLogsResponse>
    {
        public UploadClientLogsOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            // The operation code is UploadClientLog, which is singular, while the class and the
            // failure code use Logs.
            get { return CustomOperationCode.UploadClientLog; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.UploadClientLogsFailed; }
        }

        
    }
}
