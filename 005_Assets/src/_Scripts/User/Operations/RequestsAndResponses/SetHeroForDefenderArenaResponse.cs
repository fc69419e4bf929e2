/*
 * Response returning a list of 64-bit hero ids under required code 186.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class SetHeroForDefenderArenaResponse : BaseResponse
	{
		public SetHeroForDefenderArenaResponse() { }

		public SetHeroForDefenderArenaResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// The argument named defenders becomes Heroes unchanged and uncopied, so later edits to
        /// that list show through the response.
        /// </summary>
        public SetHeroForDefenderArenaResponse(List<long> defenders)
        {
			Heroes = defenders;
        }

        [DataMember(Code = (byte)186, IsOptional = false)]
        public List<long> Heroes { get; private set; }
				
	}
}
