/*
 * A daily tavern bonus quest with two int data slots, a count and a sum. It starts as Accepted and
 * rewards the base reward plus gold equal to Sum.
 */
using Common.Types;
using System;
using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;

namespace Epic.Data.Common.QuestModel
{
    public class TavernHireQuestModel : BaseQuest
    {
        public TavernHireQuestModel() { }

        public int Count
        {
            get { return GetDataInt(0); }
            set { SetData(0, value); }
        }

        public int Sum
        {
            get { return GetDataInt(1); }
            set { SetData(1, value); }
        }

        /// <summary>
        /// Slot 0 is Count and slot 1 is Sum, matching the indexes the properties use.
        /// </summary>
        protected override List<BaseDataType> GetDataDescription()
        {
            var retValue = new List<BaseDataType>();
            retValue.Add(BaseLibrary.Int);
            retValue.Add(BaseLibrary.Int);
            return retValue;
        }
        public override QuestType Type { get { return QuestType.DailyTavernBonus; } }
        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Accepted;
        }
        public override List<QuestRewardItem> GetReward()
        {
            // Count plays no part in the reward; only Sum does.
            return AddItem(base.GetReward(), QuestRewardType.Gold, Sum);
        }
    }
}
