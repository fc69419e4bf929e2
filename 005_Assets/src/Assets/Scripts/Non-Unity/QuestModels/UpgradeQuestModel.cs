/*
 * Local quest to upgrade an item. It has a fixed objective text key and routes accepted quests to
 * the WeaponUpgrade NPC.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using global::Common.Types;

    public class UpgradeQuestModel : LocalQuest
    {
        public UpgradeQuestModel() : base()
        {
        }

        public override string Objective
        {
            get
            {
                return Language.Get("Quests:UpgradeQuest.Objective");
            }
        }

        public override QuestType Type
        {
            get
            {
                return QuestType.UpgradeItem;
            }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.WeaponUpgrade);
        }
    }
}
