/*
 * Base for NPC-given quests, which always start as Available.
 */
namespace Epic.Data.Common.QuestModel
{
    public abstract class AbstractNpcQuest : BaseQuest
    {
        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Available;
        }
    }
}
