/*
 * Request carrying one required 64-bit user id under code 225, which HeroProfileRequest and
 * UserHeroesRequest also use.
 */
using Obravel.Extentions.System;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class StartSingleArenaRequest : BaseRequest
	{
        public StartSingleArenaRequest() { }

        public StartSingleArenaRequest(long userId) 
        {
            UserId = userId;
        }

        [DataMember(Code = (byte)225, IsOptional = false)]
        public long UserId { get; set;}
	}
}
