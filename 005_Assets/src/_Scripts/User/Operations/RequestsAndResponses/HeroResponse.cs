/*
 * Response pairing a list of hero records with a list of inventory records, each record a
 * byte-keyed dictionary; the list constructor stores both by reference, and the dictionary
 * constructor only calls BaseResponse.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Ответ - полный профиль героев и инвентарь
    /// </summary>
    public class HeroResponse : BaseResponse
    {
        public HeroResponse() { }

		public HeroResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public HeroResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {            
            Heroes = heroes;
            Inventory = inventory;
        }

        /// <summary>
        /// Codes 180 and 179 appear again with the same names and types in UnlockHeroResponse and
        /// UpdateInventoryResponse.
        /// </summary>
        [DataMember(Code = (byte)180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        [DataMember(Code = (byte)179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}
