/*
 * Reply to a local quest change that holds a required long under code 105 and an optional list of
 * byte-keyed item dictionaries under code 175.
 */
using System.Collections.Generic;
using Obravel.Operations.RequestAndResponse;
using Obravel.Operations.Attribute;
using Obravel.Operations;
using Common.Types;

namespace Common.Operations.RequestAndResponse
{
    public class ChangeLocalQuestResponse : BaseResponse
    {
        public ChangeLocalQuestResponse() { }

        public ChangeLocalQuestResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// items may be null, which matches its optional flag. localQuests is copied unchanged,
        /// with no conversion.
        /// </summary>
        public ChangeLocalQuestResponse(long localQuests, List<Dictionary<byte, object>> items)
        {
            LocalQuests = localQuests;
            Items = items;
        }        

        [DataMember(Code = 105, IsOptional = false)]
        public long LocalQuests { get; private set; }

        [DataMember(Code = 175, IsOptional = true)]        
        public List<Dictionary<byte, object>> Items { get; private set; }
    }
}
