/*
 * Request naming a single quest to cancel by its long id, sent under code 170.
 */
using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    public class CancelQuestRequest : BaseRequest
    {
        public CancelQuestRequest() { }

        public CancelQuestRequest(long questId)
        {
            QuestId = questId;
        }

        [DataMember(Code = 170)]
        public long QuestId { get; set; }
    }
}
