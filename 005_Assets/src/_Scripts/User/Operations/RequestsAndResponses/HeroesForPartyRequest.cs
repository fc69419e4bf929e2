/*
 * Request with one optional flag.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroesForPartyRequest : BaseRequest
    {
        public HeroesForPartyRequest() { }

		public HeroesForPartyRequest(bool randomOnly)        
        {
            RandomOnly = randomOnly;
        }

        /// <summary>
        /// A plain bool cannot be unset, so a request made with the parameterless constructor
        /// carries false rather than an absent value.
        /// </summary>
        [DataMember(Code = (byte)136, IsOptional = true)]
		public bool RandomOnly {get;set;}		
    }
}
