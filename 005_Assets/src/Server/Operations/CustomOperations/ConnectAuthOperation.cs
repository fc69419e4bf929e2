/*
 * Holds the connect and disconnect operations. Each binds its own request and response types to
 * the generic base and returns fixed codes. The class names drop the Auth suffix that the
 * operation codes ConnectAuth and DisConnectAuth carry.
 */
namespace Common.Operations.CustomOperations
{
	using Common.Operations.RequestAndResponse;
	using Common.Facets;
	using Common.DbEntities;
	using Extentions.Server;
	
    
    /// <summary>
    /// The class is named ConnectOperation, while the code it returns is ConnectAuth.
    /// </summary>
    public class ConnectOperation : CustomBaseOperation<ConnectRequest, ConnectResponse>
    {
        public ConnectOperation()
        {
        }
        
        
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.ConnectAuth; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            // ConnectFailed is returned on every read, paired with ConnectAuth.
            get { return CustomErrorCode.ConnectFailed; }
        }
        
    }
    
    /// <summary>
    /// Mirrors ConnectOperation and returns DisConnectAuth with DisConnectFailed.
    /// </summary>
    public class DisConnectOperation : CustomBaseOperation<DisConnectRequest, DisConnectResponse>
    {
        public DisConnectOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.DisConnectAuth; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.DisConnectFailed; }
        }
        
    }
}
