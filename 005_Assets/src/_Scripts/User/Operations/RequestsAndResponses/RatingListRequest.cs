/*
 * Paged rating query made of four required bytes: rating type, period, and a skip/take window.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class RatingListRequest : BaseRequest
    {
        public RatingListRequest() { }

		public RatingListRequest(byte ratingType, byte ratingPeriod, byte skip, byte take)        
        {
            RatingType = ratingType;
            RatingPeriod = ratingPeriod;
            Skip = skip;
            Take = take;
        }

        [DataMember(Code = (byte)152, IsOptional = false)]
		public byte RatingType {get;set;}
        [DataMember(Code = (byte)147, IsOptional = false)]
		public byte RatingPeriod {get;set;}
        /// <summary>
        /// Skip and Take are bytes, so each stays within 0 to 255; with 20 per page, the 13th page
        /// needs Skip 240, and the next page's 260 no longer fits.
        /// </summary>
        [DataMember(Code = (byte)149, IsOptional = false)]
		public byte Skip {get;set;}
        [DataMember(Code = (byte)148, IsOptional = false)]
		public byte Take {get;set;}
    }
}
