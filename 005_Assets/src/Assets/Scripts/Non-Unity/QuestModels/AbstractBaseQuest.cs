/*
 * Abstract base for server quest models that add no behavior.
 */
namespace Epic.Data.Common.QuestModel
{
    public abstract class AbstractBaseQuest : BaseQuest
    {
        protected AbstractBaseQuest()
        {
        }
    }
}
