/*
 * Repeatable mission quest given by the Mage that pays gold or crystals, plus experience, for
 * clearing a target mission. It extends the mission quest's data layout with one extra byte
 * holding the SubType, which selects both the reward currency and the localization keys. Reward
 * amounts are not computed here: GetReward looks up a storage constant for the chosen currency and
 * asks it for an amount and experience value for the location and level derived from RewardLevel.
 * When the quest is tied to a specific hero type, Name, Description and Objective switch to
 * hero-specific text keys built from the numeric SubType.
 */
using System.Collections.Generic;
using Common;
using Common.Types;
using Common.Models.StorageModels;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common;
using Obravel.Extentions;
using Obravel.Operations;
using Obravel.Storage;

namespace Epic.Data.Common.QuestModel
{
    public class DailyMissionQuestModel : MissionQuestModel
    {
        public DailyMissionSubType SubType
        {
            // Index 1 must stay the position of the byte appended in GetDataDescription after the
            // base entries.
            get { return (DailyMissionSubType)GetDataByte(1); }
            set { SetData(1, (byte)value); }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            List<BaseDataType> description = base.GetDataDescription();
            // Appends a single Byte after the base layout, so the base slots keep their indices.
            foreach (ByteDataType dataType in new[] { BaseLibrary.Byte })
                description.Add(dataType);
            return description;
        }

        public override int GetTextId()
        {
            // The base id is drawn by CustomRandom.RandomRange between 20000 and 20003 and then
            // shifted by 100 per SubType value, e.g. SubType 2 gives an id starting from 20200.
            return CustomRandom.RandomRange(20000, 20003) + (byte)SubType * 100;
        }

        public override NpcType GetNpc()
        {
            return NpcType.Mage;
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Available;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.MaxLevelProgress;
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> rewards = base.GetReward();
            // RewardLevel is read as a level index to find its location, which the storage
            // constants use together with the level itself.
            LocationType locationType = GameParams.GetLocationType((LevelProgressType)RewardLevel);
            // Stays 0 for any SubType other than the two patrols, so those still get an Experience
            // entry of 0 and no currency.
            int exp = 0;
            switch (SubType)
            {
                case DailyMissionSubType.GoldPatrol:
                    QuestDailyMissionConstStorageItem goldItem = GetStorageItem(StorageKeyType.QuestDailyMissionGoldConst);
                    int amount;
                    // Fills both the currency amount and the experience from the same storage row.
                    goldItem.GetAmountAndExp(locationType, RewardLevel, out amount, out exp);
                    AddItem(rewards, QuestRewardType.Gold, amount);
                    break;
                case DailyMissionSubType.CrystalPatrol:
                    QuestDailyMissionConstStorageItem crystalItem = GetStorageItem(StorageKeyType.QuestDailyMissionCrystalConst);
                    crystalItem.GetAmountAndExp(locationType, RewardLevel, out amount, out exp);
                    AddItem(rewards, QuestRewardType.Crystal, amount);
                    break;
            }
            return AddItem(rewards, QuestRewardType.Experience, exp);
        }

        private static QuestDailyMissionConstStorageItem GetStorageItem(StorageKeyType key)
        {
            // Fetched from Storage on every GetReward call.
            return Storage.Get<QuestDailyMissionConstStorageItem>(new SimpleStorageKey(key));
        }

        public override QuestType Type
        {
            get { return QuestType.DailyMission; }
        }


        public override bool CanRefuse
        {
            // Refusal is allowed only once the quest has been accepted.
            get { return IsAccepted; }
        }

        public override bool IsForRandomHeroes
        {
            get { return true; }
        }

        public override string Name
        {
            get
            {
                // The SubType number is part of the key, so each subtype needs its own
                // hero-specific name, description and objective entries.
                if (ForHeroType != HeroType.Any)
                    return Language.GetFormatted("Quests:Hero.DailyMission." + ((int)SubType).ToString() + ".name", ForHeroType.Name());
                return base.Name;
            }
        }

        public override string Description
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.Get("Quests:Hero.DailyMission." + ((int)SubType).ToString() + ".description");
                return base.Description;
            }
        }

        public override string Objective
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.GetFormatted("Quests:Hero.DailyMission." + ((int)SubType).ToString() + ".objective",
                        ForHeroType.NameColored(),
                        MissionDetailsContainer.Get(TargetMission).Title);
                // Without a hero type, the objective uses one generic key for all subtypes, with
                // the mission title inserted.
                return Language.GetFormatted("Quests:DailyMission.objective",
                    MissionDetailsContainer.Get(TargetMission).Title);
            }
        }
    }
}
