/*
 * Binds the user-heroes request and response types to the generic base with constant operation and
 * failure codes.
 */
using Extentions.Server;

namespace Common.Operations.CustomOperations
{
	/// <summary>
	/// Declares no constructor, and its type arguments are fully qualified.
	/// </summary>
	public class UserHeroesOperation: CustomBaseOperation<
		Common.Operations.RequestAndResponse.UserHeroesRequest,
		Common.Operations.RequestAndResponse.UserHeroesResponse> 
	{

		protected override CustomOperationCode CodeType
		{ get { return CustomOperationCode.UserHeroes; } }
        
        protected override CustomErrorCode ErrorCodeType 
        { get { return CustomErrorCode.UserHeroesFailed; } }
	}
}
