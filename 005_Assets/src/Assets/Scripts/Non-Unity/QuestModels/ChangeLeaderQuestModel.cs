/*
 * Local quest asking the player to change the leading hero. The objective names the ChangeLeader
 * NPC and its location, and accepted quests route there.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using global::Common.Types;

    public class ChangeLeaderQuestModel : LocalQuest
    {
        public ChangeLeaderQuestModel() : base()
        {
        }

        public override string Objective
        {
            get
            {
                // The NPC name and location title fill the placeholders of the TextId plus
                // ".Objective" entry.
                var ni = NpcType.ChangeLeader;
                return Language.GetFormattedFromSheet(this.TextId + ".Objective", "Quests", ni.Name(), ni.Location().ToString().GetTitle());
            }
        }

        public override QuestType Type
        {
            get
            {
                return QuestType.ChangeLeader;
            }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.ChangeLeader);
        }
    }
}
