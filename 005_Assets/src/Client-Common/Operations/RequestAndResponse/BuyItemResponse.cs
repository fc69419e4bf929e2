/*
 * Response listing bought items as raw byte-keyed dictionaries under code 175.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyItemResponse : BaseResponse
    {
        public BuyItemResponse()
        { }

        public BuyItemResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        { }

        /// <summary>
        /// Lets the sender build the reply straight from a ready item list.
        /// </summary>
        public BuyItemResponse(List<Dictionary<byte, object>> items)
        {
            Items = items;
        }

        [DataMember(Code = 175)]
        public List<Dictionary<byte, object>> Items { get; set; }
    }
}
