/*
 * Daily raid quest that rewards a scroll item chosen by the raid type: Dragon raids map to item 33
 * and any other raid to 34. The scroll id also sets the text id and supplies the item name shown
 * in the objective. The quest starts already Completed.
 */
using System.Collections.Generic;
using Common;
using Common.Types;

namespace Epic.Data.Common.QuestModel
{
    public class DailyScrollQuestModel : RaidQuestModel
    {
        public int ScrollId
        {
            get { return Raid == RaidType.Dragon? 33 : 34; }
        }

        public override int GetTextId()
        {
            // Gives 70330 for the Dragon scroll and 70340 for the other one.
            return 70000 + ScrollId * 10;
        }

        public override List<QuestRewardItem> GetReward()
        {
            // The scroll is added on top of the raid quest's base rewards.
            return AddItem(base.GetReward(), QuestRewardType.Item, ScrollId);
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Completed;
        }

        public override QuestType Type
        {
            get { return QuestType.DailyScroll; }
        }

        public override string Objective
        {
            get
            {
                // The objective names the scroll by looking it up in the inventory database.
                InvBaseItem item = InvDatabase.Instance.GetItem(ScrollId);
                return Language.GetFormatted("Quests:DailyScroll.objective", item.Name);
            }
        }
    }
}
