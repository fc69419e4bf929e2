/*
 * Reply with an optional string array of news under code 124 and an optional list of event
 * dictionaries under code 175. It has no value constructor, so callers fill both fields through
 * the public setters after construction.
 */
using Obravel.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Operations.Attribute;
using System.Collections.Generic;
using Obravel.Operations;

namespace Common.Operations.RequestAndResponse
{
    public class GameEventListResponse : BaseResponse
    {
        public GameEventListResponse() { }

        public GameEventListResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        [DataMember(Code = 124, IsOptional = true)]
        public string[] News { get; set; }

        [DataMember(Code = 175, IsOptional = true)]
        public List<Dictionary<byte, object>> GameEvents { get; set; }
    }
}
