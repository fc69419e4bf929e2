/*
 * Local Elevator quest. It routes to the ElevatorPlace point and keeps LocalQuest's objective
 * text.
 */
namespace Epic.Data.Common.QuestModel
{
    using global::Common.Types;

    public class ElevatorQuestModel : LocalQuest
    {
        public ElevatorQuestModel() : base()
        {
        }

        public override QuestType Type
        {
            get
            {
                return QuestType.Elevator;
            }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(NpcType.ElevatorPlace);
        }
    }
}
