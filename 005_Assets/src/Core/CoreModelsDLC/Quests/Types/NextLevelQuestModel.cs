/*
 * Quest for a given hero to reach a given level; it starts already accepted and is tied to the
 * Mage NPC. Hero type and level live in the base quest's data slots, and the text id, reward, name
 * rank and route are all computed from them.
 */
using System.Collections.Generic;
using Common;
using Common.Models.StorageModels;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Extentions;
using Obravel.Logger;
using Obravel.Operations;
using Obravel.Storage;

namespace Epic.Data.Common.QuestModel
{
    public class NextLevelQuestModel : BaseQuest
    {
        public HeroType HeroType
        {
            get { return (HeroType)GetDataByte(0); }
            set { SetData(0, (byte)value); }
        }

        public int HeroLevel
        {
            get { return GetDataInt(1); }
            set { SetData(1, value); }
        }

        /// <summary>
        /// Slot order must match the accessor indexes: slot 0 is the hero type byte and slot 1 is
        /// the level int.
        /// </summary>
        protected override List<BaseDataType> GetDataDescription()
        {
            List<BaseDataType> description = new List<BaseDataType>();
            description.Add(BaseLibrary.Byte);
            description.Add(BaseLibrary.Int);
            return description;
        }

        public override NpcType GetNpc()
        {
            return NpcType.Mage;
        }

        public override QuestType Type
        {
            get { return QuestType.NextLevel; }
        }

        public override int GetTextId()
        {
            // Levels are grouped in tens so that each group shares an id: hero byte 2 at level 25
            // gives 10000 + 200 + 24 / 10 = 10202.
            return 10000 + (byte)HeroType * 100 + ((HeroLevel - 1) / 10);
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Accepted;
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            QuestNextLevelConstStorageItem storage = Storage.Get<QuestNextLevelConstStorageItem>(new SimpleStorageKey(StorageKeyType.QuestNextLevelConst));
            // Falls back to 60 gold when the storage entry is missing; otherwise the gold is the
            // coefficient times (level + 1), so a coefficient of 5 at level 9 gives 50.
            int goldCoef = 60;
            if (storage != null)
                goldCoef = storage.GetGoldCoeffByHeroLevel(HeroLevel) * (HeroLevel + 1);
            else Log.e("[NextLevelQuestModel] GetReward storage null");
            AddItem(res, QuestRewardType.Gold, goldCoef);
            if (HeroLevel > 30)
                AddItem(res, QuestRewardType.Teeth, 50);
            // Even levels add an attribute point and odd levels a skill.
            return AddItem(res, HeroLevel % 2 == 0 ? QuestRewardType.Attribute : QuestRewardType.Skill, 1);
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override string Name
        {
            get
            {
                // Rank cycles from 1 to 10 within each ten levels: level 23 gives III and level 30
                // gives X. Rank 1 fills the placeholder with an empty string, and Trim drops the
                // surrounding whitespace.
                int rank = HeroLevel % 10;
                if (rank == 0) rank = 10;
                return string.Format(base.Name, rank == 1 ? string.Empty : rank.ToRoman()).Trim();
            }
        }

        public override string Objective
        {
            get {
                return Language.GetFormatted("Quests:NextLevel.objective", HeroType.NameGenitive(), HeroLevel); }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            // When the quest's hero is not the current one, the route leads to the leader-change
            // NPC. Otherwise it leads to the level progress point given by the finished level,
            // clamped to at least 0.
            if (HeroType != AccountState.CurrentHero.Type)
                return new RoutingDestination(NpcType.ChangeLeader);
            int level = System.Math.Max((short)0, (short)AccountState.UserInfo.FinishedLevel);
            return new RoutingDestination((LevelProgressType)level);
        }
    }
}
