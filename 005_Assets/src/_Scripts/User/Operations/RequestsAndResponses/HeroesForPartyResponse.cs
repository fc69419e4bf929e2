/*
 * Response returning two separate hero lists, friends' heroes under code 142 and top heroes under
 * 141, each a list of byte-keyed dictionaries.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class HeroesForPartyResponse : BaseResponse
    {
        public HeroesForPartyResponse() { }

		public HeroesForPartyResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Both lists are stored as passed, by reference and without null checks.
        /// </summary>
        public HeroesForPartyResponse(List<Dictionary<byte, object>> friendsHeroes, List<Dictionary<byte, object>> topHeroes)
        {            
            FriendsHeroes = friendsHeroes;
            TopHeroes = topHeroes;
        }

        [DataMember(Code = (byte)142, IsOptional = false)]
        public List<Dictionary<byte, object>> FriendsHeroes { get; private set; }

        [DataMember(Code = (byte)141, IsOptional = false)]
        public List<Dictionary<byte, object>> TopHeroes { get; private set; }        
    }
}
