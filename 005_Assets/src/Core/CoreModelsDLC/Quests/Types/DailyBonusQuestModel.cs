/*
 * Daily login-bonus quest that pays an extra reward chosen by how far the player has come in a
 * fixed 21-step calendar. The quest stores two values in its byte-parsed data: the current day
 * index in slot 0 and a last-activity integer in slot 1. GetDataDescription defines that slot
 * layout, and the Day and LastActivity properties read and write by the same indices. GetReward
 * appends the calendar entry for Day to whatever the base quest already grants. The quest begins
 * already Accepted.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;

namespace Epic.Data.Common.QuestModel
{
    public class DailyBonusQuestModel : AbstractBaseQuest
    {
        /// <summary>
        /// Matches the length of RewardDaily; valid Day values are 0 to MaxDays - 1.
        /// </summary>
        public const int MaxDays = 21;
        /// <summary>
        /// One entry per day, indexed by Day; the second value is passed to AddItem as the item's
        /// data, e.g. index 0 gives 1 HealthPotion and index 11 gives 2500 Gold.
        /// </summary>
        private static readonly QuestRewardItem[] RewardDaily = new []
        {
                new QuestRewardItem(QuestRewardType.HealthPotion, 1),
                new QuestRewardItem(QuestRewardType.Gold, 400),
                new QuestRewardItem(QuestRewardType.Crystal, 7),
                new QuestRewardItem(QuestRewardType.ManaPotion, 1),
                new QuestRewardItem(QuestRewardType.Teeth, 50),
                new QuestRewardItem(QuestRewardType.Item, 191),
                new QuestRewardItem(QuestRewardType.Item, 224),

                new QuestRewardItem(QuestRewardType.HealthPotion, 2),
                new QuestRewardItem(QuestRewardType.Crystal, 10),
                new QuestRewardItem(QuestRewardType.ManaPotion, 2),
                new QuestRewardItem(QuestRewardType.Item, 191),
                new QuestRewardItem(QuestRewardType.Gold, 2500),
                new QuestRewardItem(QuestRewardType.Teeth, 100),
                new QuestRewardItem(QuestRewardType.Item, 575),

                new QuestRewardItem(QuestRewardType.HealthPotion, 3),
                new QuestRewardItem(QuestRewardType.Item, 191),
                new QuestRewardItem(QuestRewardType.ManaPotion, 3),
                new QuestRewardItem(QuestRewardType.Gold, 3000),
                new QuestRewardItem(QuestRewardType.Crystal, 15),
                new QuestRewardItem(QuestRewardType.Item, 192),
                new QuestRewardItem(QuestRewardType.Teeth, 500)
        };

        public byte Day
        {
            // Slot 0 must stay the Byte entry declared first in GetDataDescription.
            get { return GetDataByte(0); }
            set { SetData(0, value); }
        }

        public int LastActivity
        {
            get { return GetDataInt(1); }
            set { SetData(1, value); }
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Accepted;
        }

        /// <summary>
        /// The order here fixes the slot indices used by Day (0) and LastActivity (1); reordering
        /// breaks both properties.
        /// </summary>
        protected override List<BaseDataType> GetDataDescription()
        {
            List<BaseDataType> description = new List<BaseDataType>();
            description.Add(BaseLibrary.Byte);
            description.Add(BaseLibrary.Int);
            return description;
        }

        public override QuestType Type
        {
            get { return QuestType.DailyBonus; }
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            // Day is used directly as the array index, so a value of 21 or more throws
            // IndexOutOfRangeException.
            QuestRewardItem item = GetRewardDaily[Day];
            AddItem(res, item.type, item.data);
            return res;
        }

        public QuestRewardItem[] GetRewardDaily
        {
            // Returns the shared static array itself, so changing an element affects every
            // instance.
            get { return RewardDaily; }
        }
    }
}
