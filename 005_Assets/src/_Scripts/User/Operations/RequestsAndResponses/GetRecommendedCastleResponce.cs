/*
 * Response holding a single required floor number, set by the short constructor or built from a
 * byte-keyed dictionary handed to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
	public class GetRecommendedCastleResponce : BaseResponse
	{
		public GetRecommendedCastleResponce() { }

		public GetRecommendedCastleResponce(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public GetRecommendedCastleResponce(short floor)
        {
            Floor = floor;
        }

        /// <summary>
        /// Signed 16-bit, so values range from -32768 to 32767.
        /// </summary>
        [DataMember(Code = (byte)146, IsOptional = false)]
        public short Floor { get; set;}
		
	}
}
