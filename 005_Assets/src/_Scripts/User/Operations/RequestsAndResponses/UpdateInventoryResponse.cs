/*
 * Response returning hero and inventory lists under codes 180 and 179, the same keys HeroResponse
 * uses, but both marked optional here.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class UpdateInventoryResponse : BaseResponse
	{
		public UpdateInventoryResponse() { }

		public UpdateInventoryResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Either list may be null and is stored by reference without checks, so code reading
        /// Heroes or Inventory must allow for null.
        /// </summary>
        public UpdateInventoryResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }

        [DataMember(Code = (byte)180, IsOptional = true)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }
        [DataMember(Code = (byte)179, IsOptional = true)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
	}
}
