/*
 * Reply to a hero change that carries two required lists of byte-keyed dictionaries: heroes under
 * code 180 and inventory under code 179.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeHeroResponse : BaseResponse
    {
        public ChangeHeroResponse() { }
        public ChangeHeroResponse(Dictionary<byte, object> dictionary): base(dictionary) { }

        /// <summary>
        /// Both lists are stored by reference as given. A null argument is kept as null, even
        /// though both fields are marked required.
        /// </summary>
        public ChangeHeroResponse(List<Dictionary<byte, object>> heroes, List<Dictionary<byte, object>> inventory)
        {
            Heroes = heroes;
            Inventory = inventory;
        }

        [DataMember(Code = 180, IsOptional = false)]
        public List<Dictionary<byte, object>> Heroes { get; private set; }

        [DataMember(Code = 179, IsOptional = false)]
        public List<Dictionary<byte, object>> Inventory { get; private set; }
    }
}
