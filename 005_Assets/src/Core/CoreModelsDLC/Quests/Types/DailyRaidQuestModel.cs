/*
 * Daily raid quest whose text id, objective, extra reward and route all derive from the inherited
 * Raid value. The Dragon raid adds one health potion and routes to Boss, while every other raid
 * adds two potions and routes to Boss2.
 */
using System.Collections.Generic;
using Common;
using Common.Types;

namespace Epic.Data.Common.QuestModel
{
    public class DailyRaidQuestModel : RaidQuestModel
    {
        public override int GetTextId()
        {
            // Each raid type gets its own block of 100 ids, so a Raid byte of 3 gives 60300.
            return 60000 + (byte)Raid * 100;
        }

        public override List<QuestRewardItem> GetReward()
        {
            return AddItem(base.GetReward(), QuestRewardType.HealthPotion, (byte)Raid == (byte)RaidType.Dragon ? 1 : 2);
        }

        public override QuestType Type
        {
            get { return QuestType.DailyRaid; }
        }

        public override string Objective
        {
            get { return Language.Get("Quests:DailyRaid.objective." + (byte)Raid); }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(Raid == RaidType.Dragon ? NpcType.Boss : NpcType.Boss2);
        }
    }
}
