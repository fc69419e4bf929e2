/*
 * Request carrying two required 64-bit ids, HeroId under code 193 and NewHeroId under 134, set
 * together by the two-argument constructor.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class SetHeroForDefenderArenaRequest : BaseRequest
    {
        public SetHeroForDefenderArenaRequest() { }

        public SetHeroForDefenderArenaRequest(long heroId, long newHeroId)
        {
            HeroId = heroId;            
            NewHeroId = newHeroId;
        }

        /// <summary>
        /// Code 193 matches HeroId in HeroProfileResponse.
        /// </summary>
        [DataMember(Code = (byte)193, IsOptional = false)]
		public long HeroId {get;set;}

        [DataMember(Code = (byte)134, IsOptional = false)]
		public long NewHeroId {get;set;}		
	}
}
