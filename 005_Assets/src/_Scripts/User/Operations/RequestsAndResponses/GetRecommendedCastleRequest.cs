/*
 * Request with one optional hero level, passed through the constructor or the public setter.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class GetRecommendedCastleRequest: BaseRequest
    {
        public GetRecommendedCastleRequest() { }

        public GetRecommendedCastleRequest(byte? currentHeroLevel) 
        {
            CurrentHeroLevel = currentHeroLevel;
        }

        /// <summary>
        /// A nullable byte, so null stands for no level and real values range from 0 to 255.
        /// </summary>
        [DataMember(Code = (byte)182, IsOptional = true)]
		public byte? CurrentHeroLevel { get; set;}
    }
}
