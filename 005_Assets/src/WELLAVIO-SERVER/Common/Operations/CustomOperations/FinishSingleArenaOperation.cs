/*
 * Binds the finish-single-arena request and response types to the generic base by returning fixed
 * operation and failure codes.
 */
using Extentions.Server;

namespace Common.Operations.CustomOperations 
{
	/// <summary>
	/// No constructor is declared, so the implicit parameterless one applies.
	/// </summary>
	public class FinishSingleArenaOperation: CustomBaseOperation<
		Common.Operations.RequestAndResponse.FinishSingleArenaRequest,
		Common.Operations.RequestAndResponse.FinishSingleArenaResponse> 
	{

		protected override CustomOperationCode CodeType
		{ get { return CustomOperationCode.FinishSingleArena; } }
        
        protected override CustomErrorCode ErrorCodeType 
        { get { return CustomErrorCode.FinishSingleArenaFailed; } }
	}
}
