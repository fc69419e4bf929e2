/*
 * A quest for an offline bonus, keyed by a push notification type stored in its single int data
 * slot. It starts as Accepted and takes its text id from the notification type. Its reward is
 * either a fixed start gift or the funds OfflineBonusLibrary gives for that type.
 */
using System;
using System.Collections.Generic;
using Epic.Data.Common;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Common.Models.OffLine;
using Common.Types;

namespace Epic.Data.Common.QuestModel
{
    public class OfflineQuestModel : BaseQuest
    {
        public OfflineQuestModel() { }

        public PushNotificationType NotificationType
        {
            get { return (PushNotificationType)GetDataInt(0); }
            set { SetData(0, (int)value); }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            var retValue = new List<BaseDataType>();
            retValue.Add(BaseLibrary.Int);
            return retValue;
        }

        public override int GetTextId()
        {
            // Example: a notification type with value 4 gives text id 10004.
            return 10000 + (int)NotificationType;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Accepted;
        }
        public override List<QuestRewardItem> GetReward()
        {
            var ret = base.GetReward();
            if (NotificationType == PushNotificationType.StartGift)
            {
                // StartGift does not consult OfflineBonusLibrary and always grants this fixed
                // list.
                AddItem(ret, QuestRewardType.Gold, 500);
                AddItem(ret, QuestRewardType.Crystal, 1);
                AddItem(ret, QuestRewardType.HealthPotion, 1);
                AddItem(ret, QuestRewardType.ManaPotion, 1);
                AddItem(ret, QuestRewardType.Item, 182);
                AddItem(ret, QuestRewardType.Item, 28);
            }
            else
            {
                // A null result adds nothing beyond the base reward. Only non-zero gold and
                // crystal amounts are added; any other amounts in the funds are ignored.
                Funds funds = OfflineBonusLibrary.GetFunds(NotificationType);
                if (funds != null)
                {
                    if (funds.NotZero(AmountType.Gold))
                        AddItem(ret, QuestRewardType.Gold, funds.Get(AmountType.Gold));

                    if (funds.NotZero(AmountType.Crystal))
                        AddItem(ret, QuestRewardType.Crystal, funds.Get(AmountType.Crystal));
                }
            }
            return ret;
        }

        public override QuestType Type { get { return QuestType.OffLineBonus; } }
    }
}
