/*
 * Purchase reply with optional lists of items, heroes and inventory entries, each kept as raw
 * byte-keyed dictionaries.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class BuyResourcesResponse : BaseResponse
    {
        public BuyResourcesResponse()
        {}

        public BuyResourcesResponse(Dictionary<byte, object> dictionary) : base(dictionary)
        { }

        /// <summary>
        /// Sets all three lists at once. Items has a private setter, so this constructor or the
        /// dictionary one is the only way to fill it.
        /// </summary>
        public BuyResourcesResponse(List<Dictionary<byte, object>> items, List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Items = items;
            Heroes = heroes;
            Inventory = inventory;
        }

        /// <summary>
        /// Null when code 175 was not included, so check before iterating.
        /// </summary>
        [DataMember(Code = 175, IsOptional = true)]
        public List<Dictionary<byte, object>> Items { get; private set; }

        [DataMember(Code = 180, IsOptional = true)]
        public List<Dictionary<byte, object>> Heroes { get; set; }

        [DataMember(Code = 179, IsOptional = true)]
        public List<Dictionary<byte, object>> Inventory { get; set; }
    }
}
