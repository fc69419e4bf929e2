/*
 * Request carrying one required 64-bit user id under code 225, the same code HeroProfileResponse
 * uses for its UserId.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroProfileRequest : BaseRequest
    {
        public HeroProfileRequest() { }

		public HeroProfileRequest(long userId) 
        {
            UserId = userId;
        }

        [DataMember(Code = (byte)225, IsOptional = false)]
		public long UserId {get; set;}
    }
}
