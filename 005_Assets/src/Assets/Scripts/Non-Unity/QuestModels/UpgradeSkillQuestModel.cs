/*
 * Local quest to upgrade a hero skill. The Id selects which hero type it applies to, which fills
 * the objective text, and accepted quests route to the SkillUpgrade NPC.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using global::Common.Types;

    using Obravel.Logger;

    public class UpgradeSkillQuestModel : LocalQuest
    {
        public UpgradeSkillQuestModel() : base()
        {
        }

        public HeroType Hero
        {
            get
            {
                // Only the three UpgradeSkill local ids map to a hero. Any other id logs an error
                // and falls back to AxeMan.
                switch ((LocalQuests)this.Id)
                {
                    case LocalQuests.UpgradeSkillAxeman:
                        return HeroType.AxeMan;
                    case LocalQuests.UpgradeSkillSwordsman:
                        return HeroType.SwordsMan;
                    case LocalQuests.UpgradeSkillArcher:
                        return HeroType.Archer;
                    default:
                        Logger.WriteInfo(
                            LevelType.ERROR, LogOperation.NONE, "Incorrect upgrade skill quest: {0}.", (LocalQuests)this.Id);
                        return HeroType.AxeMan;
                }
            }
        }

        public override string Objective
        {
            get
            {
                // The hero's display name fills the placeholder of the shared UpgradeSkillQuest
                // objective.
                return Language.GetFormatted("Quests:UpgradeSkillQuest.Objective", this.Hero.Name());
            }
        }

        public override QuestType Type
        {
            get
            {
                return QuestType.UpgradeSkill;
            }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.SkillUpgrade);
        }
    }
}
