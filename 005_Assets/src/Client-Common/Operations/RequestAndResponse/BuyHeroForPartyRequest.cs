/*
 * Request to buy a hero for a party, naming the current and the new hero ids and the gold and
 * crystal offered.
 */
using Common.Types;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyHeroForPartyRequest : BaseRequest
    {
        public BuyHeroForPartyRequest() { }

        public BuyHeroForPartyRequest(long heroId, long newHeroId, int gold, int crystal)
        {
            HeroId = heroId;
            NewHeroId = newHeroId;
            Gold = gold;
            Crystal = crystal;
        }

        [DataMember(Code = 193)]
        public long HeroId { get; set; }

        [DataMember(Code = 134)]
        public long NewHeroId { get; set; }

        [DataMember(Code = 192, IsOptional = true)]
        public int Gold { get; set; }

        [DataMember(Code = 191, IsOptional = true)]
        public int Crystal { get; set; }

        /// <summary>
        /// Builds a new Funds object on each read from Gold, Crystal and a fixed 0 as the third
        /// argument. For example, Gold 100 and Crystal 5 give new Funds(100, 5, 0). Changes to the
        /// result are not written back.
        /// </summary>
        public Funds Funds
        {
            get { return new Funds(Gold, Crystal, 0); }
        }
    }
}
