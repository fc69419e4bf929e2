/*
 * Response carrying the quest list as byte-keyed dictionaries under required code 163.
 */
using System.Collections.Generic;
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <summary>
    /// Ответ на запрос <see cref="QuestListRequest"/>
    /// </summary>
    public class QuestListResponse : BaseResponse
    {
        public QuestListResponse() { }

		public QuestListResponse(Dictionary<byte, object> dictionary) : base(dictionary) { }

        /// <summary>
        /// The list is stored by reference with no null check, and the private setter keeps outside
        /// code from replacing it later.
        /// </summary>
        public QuestListResponse(List<Dictionary<byte, object>> quests)
        {            
            Quests = quests;            
        }

        [DataMember(Code = (byte)163, IsOptional = false)]
        public List<Dictionary<byte, object>> Quests { get; private set; }
    }
}
