/*
 * A quest that hands out a free gift. It stores a title, a message and two parallel int arrays of
 * item ids and counts, and turns those arrays into reward entries. It starts as Completed and
 * reports no reward level.
 */
using Common.Types;
using System;
using System.Collections.Generic;
using Epic.Data.Common;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;

namespace Epic.Data.Common.QuestModel
{
    public class GiftQuestModel : BaseQuest
    {
        public GiftQuestModel() { }

        public string Title
        {
            get { return GetDataString(0); }
            set { SetData(0, value); }
        }

        public string Message
        {
            get { return GetDataString(1); }
            set { SetData(1, value); }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            // The order here fixes the slot indexes used by the accessors: 0 title, 1 message, 2
            // ids, 3 counts. Reordering it would shift every accessor.
            var retValue = new List<BaseDataType>();
            retValue.Add(BaseLibrary.String);
            retValue.Add(BaseLibrary.String);
            retValue.Add(BaseLibrary.IntArray);
            retValue.Add(BaseLibrary.IntArray);
            return retValue;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Completed;
        }
        public override List<QuestRewardItem> GetReward()
        {
            var ret = base.GetReward();
            var ids = GetDataIntArray(2);
            var counts = GetDataIntArray(3);            
            // ids and counts are read as pairs by index, so counts must be at least as long as
            // ids.
            for (int i = 0; i < ids.Length; i++)
            {
                // Known resource ids become the matching resource reward, with counts[i] as the
                // amount. Any other id becomes an Item reward whose value is the id itself, and
                // its count is not used. Example: ids [the Gold id, 57] with counts [100, 3] give
                // 100 gold and item 57.
                switch ((BaseItemType)ids[i])
                {
                    case BaseItemType.LifePotion:
                        AddItem(ret, QuestRewardType.HealthPotion, counts[i]);
                        break;
                    case BaseItemType.ManaPotion:
                        AddItem(ret, QuestRewardType.ManaPotion, counts[i]);
                        break;
                    case BaseItemType.Reputation:
                        AddItem(ret, QuestRewardType.Reputation, counts[i]);
                        break;
                    case BaseItemType.Experience:
                        AddItem(ret, QuestRewardType.Experience, counts[i]);
                        break;
                    case BaseItemType.Gold:
                        AddItem(ret, QuestRewardType.Gold, counts[i]);
                        break;
                    case BaseItemType.Crystals:
                        AddItem(ret, QuestRewardType.Crystal, counts[i]);
                        break;
                    case BaseItemType.Teeth:
                        AddItem(ret, QuestRewardType.Teeth, counts[i]);
                        break;
                    default:
                        AddItem(ret, QuestRewardType.Item, ids[i]);
                        break;
                }
            }
            return ret;
        }

        public override QuestType Type { get { return QuestType.FreeGift; } }
    }
}
