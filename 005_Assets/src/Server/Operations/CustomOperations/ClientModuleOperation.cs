/*
 * Declares two operations on the same ClientDataRequest and ClientDataResponse pair. One reads
 * client data and one updates it. They differ only in the operation code they return and share a
 * single failure code, so a failure alone does not say which of the two failed.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	using Common.DbEntities;
	
    /// <summary>
    /// Uses the GetClientData code, which is what separates it from the update operation below.
    /// </summary>
    public class GetClientDataOperation : CustomBaseOperation<ClientDataRequest, ClientDataResponse>
    {
        public GetClientDataOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.GetClientData; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.ClientDataFailed; }
        }
        
    }
    
    /// <summary>
    /// Its type arguments are identical to those of GetClientDataOperation, so the UpdateClientData
    /// code returned below is the only distinction.
    /// </summary>
    public class UpdateClientDataOperation : CustomBaseOperation<ClientDataRequest, ClientDataResponse>
    {
        public UpdateClientDataOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.UpdateClientData; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // This is the same ClientDataFailed value the get operation returns.
            get { return CustomErrorCode.ClientDataFailed; }
        }
        
    }
}
