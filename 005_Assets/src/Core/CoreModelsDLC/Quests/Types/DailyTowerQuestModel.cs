/*
 * Daily Tower quest from the Angel NPC that always routes the player to the Tower level. It pays a
 * flat 500 gold plus reputation that grows with RewardLevel.
 */
using System.Collections.Generic;
using Common;
using Common.Types;

namespace Epic.Data.Common.QuestModel
{
    public class DailyTowerQuestModel : AbstractBaseQuest
    {
        public override NpcType GetNpc()
        {
            return NpcType.Angel;
        }

        public override int GetTextId()
        {
            return 61000;
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            AddItem(res, QuestRewardType.Gold, 500);
            // Integer division gives one extra point per 6 levels, e.g. RewardLevel 13 gives 5 + 2
            // = 7 reputation.
            AddItem(res, QuestRewardType.Reputation, 5 + RewardLevel / 6);
            return res;
        }

        public override QuestType Type
        {
            get { return QuestType.DailyTower; }
        }

        public override string Objective
        {
            get { return Language.Get("Quests:DailyTower.objective"); }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(LevelProgressType.Tower);
        }
    }
}
