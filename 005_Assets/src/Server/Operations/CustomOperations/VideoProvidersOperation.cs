/*
 * Declares two operations whose request and response types carry a Fyber prefix. Each binds its
 * pair to the generic base and returns its own constant operation code and failure code.
 */
namespace Common.Operations.CustomOperations
{

	using Common.Operations.RequestAndResponse;
	using Extentions.Server;
	
	/// <summary>
	/// The response type argument is FyberTransactionResponce, spelled with ce, unlike
	/// FyberResponse below.
	/// </summary>
	public class FyberTransactionOperation : CustomBaseOperation<FyberTransactionRequest, FyberTransactionResponce>
    {
        public FyberTransactionOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.FyberTransaction; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FyberTransactionFailed; }
        }
        
    }
	
	/// <summary>
	/// Pairs the Fyber code with FyberFailed and is distinct from the transaction operation above.
	/// </summary>
	public class FyberOperation : CustomBaseOperation<FyberRequest, FyberResponse>
    {
        public FyberOperation()
        {
        }
        
        protected override CustomOperationCode CodeType
        {
            get { return CustomOperationCode.Fyber; }
        }
        
        protected override CustomErrorCode ErrorCodeType 
        {
            get { return CustomErrorCode.FyberFailed; }
        }		
    }
}
