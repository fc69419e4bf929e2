/*
 * Reply that lists items as byte-keyed dictionaries under required code 175. It is built empty,
 * from a raw dictionary, or from a prepared list.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class CompleteQuestResponse : BaseResponse
    {
        public CompleteQuestResponse() { }

        public CompleteQuestResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public CompleteQuestResponse(List<Dictionary<byte, object>> items)
        {
            Items = items;
        }

        /// <summary>
        /// Items has a public setter, so it can be replaced after construction, unlike the
        /// private-set lists in the other responses here.
        /// </summary>
        [DataMember(Code = 175, IsOptional = false)]
        public List<Dictionary<byte, object>> Items { get; set; }
    }
}
