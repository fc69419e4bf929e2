/*
 * Game event quest whose data holds four int amounts: reputation, gold, crystals and teeth. The
 * rewards include each amount above zero. It starts as Completed, and its texts come straight from
 * TextId keys.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using System.Collections.Generic;

    using global::Common.Types;

    using Obravel.ByteParser;
    using Obravel.ByteParser.DataTypes;

    public class GameEventQuestModel : BaseQuest
    {
        public GameEventQuestModel() : base()
        {
        }

        /// <summary>
        /// Each amount property reads or writes its own slot. Slot 0 is Reputation, 1 is Gold, 2 is
        /// Crystal and 3 is Teeth, matching the four Int entries of GetDataDescription.
        /// </summary>
        public int Reputation
        {
            get
            {
                return this.GetDataInt(0);
            }

            set
            {
                this.SetData(0, value);
            }
        }

        public int Gold
        {
            get
            {
                return this.GetDataInt(1);
            }

            set
            {
                this.SetData(1, value);
            }
        }

        public int Crystal
        {
            get
            {
                return this.GetDataInt(2);
            }

            set
            {
                this.SetData(2, value);
            }
        }

        public int Teeth
        {
            get
            {
                return this.GetDataInt(3);
            }

            set
            {
                this.SetData(3, value);
            }
        }

        /// <summary>
        /// Adds the rewards in the order gold, crystal, reputation, teeth, and skips zero or
        /// negative amounts. For example, Gold 100, Crystal 0, Reputation 5 and Teeth 0 give [Gold
        /// 100, Reputation 5].
        /// </summary>
        public override List<QuestRewardItem> GetReward()
        {
            var reward = base.GetReward();

            if (this.Gold > 0)
            {
                AddItem(reward, QuestRewardType.Gold, this.Gold);
            }

            if (this.Crystal > 0)
            {
                AddItem(reward, QuestRewardType.Crystal, this.Crystal);
            }

            if (this.Reputation > 0)
            {
                AddItem(reward, QuestRewardType.Reputation, this.Reputation);
            }

            if (this.Teeth > 0)
		    {
                 AddItem(reward, QuestRewardType.Teeth, this.Teeth);
		    }

            return reward;
        }

        /// <summary>
        /// Four Ints in slot order. Changing the count or order changes how the stored bytes
        /// decode.
        /// </summary>
        protected override List<BaseDataType> GetDataDescription()
        {
            var desc = new List<BaseDataType>();
            desc.Add(BaseLibrary.Int);
            desc.Add(BaseLibrary.Int);
            desc.Add(BaseLibrary.Int);
            desc.Add(BaseLibrary.Int);
            return desc;
        }

        /// <summary>
        /// With Completed as the initial status, a quest without a sentinel or future time shows as
        /// Completed. CanRefuse is then false.
        /// </summary>
        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Completed;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override QuestType Type
        {
            get
            {
                return QuestType.GameEvent;
            }
        }

        public override NpcType GetNpc()
        {
            return NpcType.Elrond;
        }

        /// <summary>
        /// Fixed id returned for callers of GetTextId. The Objective and Description properties
        /// read the TextId property instead.
        /// </summary>
        public override int GetTextId()
        {
            return 80000;
        }

        public override string Objective
        {
            get
            {
                return Language.Get(this.TextId + ".Objective", "Quests");
            }
        }

        /// <summary>
        /// Unlike the base, this never picks a random completed text, even though the quest usually
        /// reports Completed.
        /// </summary>
        public override string Description
        {
            get
            {
                return Language.Get(this.TextId + ".description", "Quests");
            }
        }
    }
}
