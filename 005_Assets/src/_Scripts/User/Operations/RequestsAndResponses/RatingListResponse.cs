/*
 * Response carrying rating entries under required code 151, each a byte-keyed dictionary, set once
 * by the list constructor or built from a dictionary handed to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;


namespace Common.Operations.RequestAndResponse
{
	public class RatingListResponse : BaseResponse
	{
        public RatingListResponse()
        {
        }

        public RatingListResponse(Dictionary<byte, object> dictionary): base(dictionary) { }

        public RatingListResponse(List<Dictionary<byte, object>> ratings)
        {
            Ratings = ratings;
        }

        [DataMember(Code = (byte)151, IsOptional = false)]
        public List<Dictionary<byte, object>> Ratings { get; private set; }
	}
}
