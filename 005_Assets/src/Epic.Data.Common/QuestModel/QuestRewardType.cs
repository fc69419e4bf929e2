/*
 * Reward kinds are numbered implicitly from Gold 0 to Skill 9, so a default value reads as Gold.
 */
namespace Epic.Data.Common.QuestModel
{
    public enum QuestRewardType
    {
        Gold,
        Crystal,        
        Reputation, 
        Experience,
        HealthPotion,
        ManaPotion,
        Item,
        Teeth,
        Attribute,
        Skill,
    }

}
