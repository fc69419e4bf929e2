/*
 * Binds the start-single-arena request and response types to the generic base by returning a fixed
 * operation code and failure code.
 */
using Extentions.Server;

namespace Common.Operations.CustomOperations
{
	/// <summary>
	/// Declares no constructor, and its types are named by full namespace.
	/// </summary>
	public class StartSingleArenaOperation: CustomBaseOperation<
		Common.Operations.RequestAndResponse.StartSingleArenaRequest,
		Common.Operations.RequestAndResponse.StartSingleArenaResponse> 
	{

		protected override CustomOperationCode CodeType
		{ get { return CustomOperationCode.StartSingleArena; } }
        
        protected override CustomErrorCode ErrorCodeType 
        { get { return CustomErrorCode.StartSingleArenaFailed; } }
	}
}
