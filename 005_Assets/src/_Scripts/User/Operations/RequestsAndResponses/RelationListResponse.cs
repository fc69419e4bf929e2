/*
 * Response carrying relation entries as byte-keyed dictionaries under required code 154, set by
 * the list constructor or built from a dictionary handed to the BaseResponse constructor.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;


namespace Common.Operations.RequestAndResponse
{
    public class RelationListResponse : BaseResponse
    {
        public RelationListResponse()
        {
        }

        public RelationListResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        public RelationListResponse(List<Dictionary<byte, object>> relations)
        {
            Relations = relations;
        }

        [DataMember(Code = (byte)154, IsOptional = false)]
        public List<Dictionary<byte, object>> Relations { get; private set; }
    }
}
