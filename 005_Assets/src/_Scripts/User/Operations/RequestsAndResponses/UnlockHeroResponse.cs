/*
 * Response returning hero and inventory lists under codes 180 and 179, the same layout
 * HeroResponse uses, with each entry a byte-keyed dictionary.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;
using System.Collections.Generic;

namespace Common.Operations.RequestAndResponse
{
	public class UnlockHeroResponse : BaseResponse
	{
		public UnlockHeroResponse() { }

		public UnlockHeroResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// Both lists are stored by reference without null checks, and private setters stop outside
        /// code from replacing them afterwards.
        /// </summary>
        public UnlockHeroResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }

        [DataMember(Code = (byte)180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }
        [DataMember(Code = (byte)179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
	}
}
