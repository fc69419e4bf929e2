/*
 * Four reward level options, with None at 0 and the others implicitly 1 to 3.
 */
namespace Epic.Data.Common.QuestModel
{
    public enum QuestRewardLevel
    {
        None = 0,
        MaxCharacterLevel,
        MaxLevelProgress,
        Custom
    }
}
