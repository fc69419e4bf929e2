/*
 * Binds the set-defender-hero arena request and response types to the generic operation base
 * through constant operation and failure codes.
 */
using Extentions.Server;

namespace Common.Operations.CustomOperations
{
	/// <summary>
	/// Has no explicit constructor and relies on the implicit parameterless one.
	/// </summary>
	public class SetHeroForDefenderArenaOperation: CustomBaseOperation<
		Common.Operations.RequestAndResponse.SetHeroForDefenderArenaRequest,
		Common.Operations.RequestAndResponse.SetHeroForDefenderArenaResponse> 
	{

		protected override CustomOperationCode CodeType
		{ get { return CustomOperationCode.SetHeroForDefenderArena; } }
        
        protected override CustomErrorCode ErrorCodeType 
        { get { return CustomErrorCode.SetHeroForDefenderArenaFailed; } }
	}
}
