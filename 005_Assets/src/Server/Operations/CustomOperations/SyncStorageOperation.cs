/*
 * Ties storage-sync requests and responses to the generic operation base by supplying one fixed
 * operation code and one failure code.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.Facets;
	using Common.DbEntities;
	using Extentions.Server;
	
    public class SyncStorageOperation : CustomBaseOperation<SyncStorageRequest, SyncStorageResponse>
    {
        public SyncStorageOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.SyncStorage; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // SyncStorageFailed is returned on every read, paired with SyncStorage.
            get { return CustomErrorCode.SyncStorageFailed; }
        }
        
    }
}
