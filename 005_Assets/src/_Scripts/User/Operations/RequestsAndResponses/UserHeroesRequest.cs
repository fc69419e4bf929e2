/*
 * Request carrying one required 64-bit user id under code 225, the same key HeroProfileRequest and
 * StartSingleArenaRequest use.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class UserHeroesRequest : BaseRequest
    {
        public UserHeroesRequest() { }

		public UserHeroesRequest(long userId) 
        {
            UserId = userId;
        }

        [DataMember(Code = (byte)225, IsOptional = false)]
		public long UserId {get;set;}
    }
}
