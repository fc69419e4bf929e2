using Obravel.Operations;
using Obravel.Operations.RequestAndResponse;

namespace Common.Operations.RequestAndResponse
{
    /// <remarks>
    /// В ответ будет приходить информация о всех активных квестах, описанных в операции <see cref="QuestListResponse"/>
    /// </remarks>
    public class QuestListRequest : BaseRequest
    {
        public QuestListRequest() { }
    }
}
