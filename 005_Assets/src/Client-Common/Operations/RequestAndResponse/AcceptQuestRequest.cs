/*
 * Request naming a single quest by its long id, sent under code 170.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class AcceptQuestRequest : BaseRequest
    {
        public AcceptQuestRequest() { }

        public AcceptQuestRequest(long questId)
        {
            QuestId = questId;
        }

        /// <summary>
        /// CancelQuestRequest uses the same code 170 for its quest id.
        /// </summary>
        [DataMember(Code = 170)]
        public long QuestId { get; set; }
    }
}
