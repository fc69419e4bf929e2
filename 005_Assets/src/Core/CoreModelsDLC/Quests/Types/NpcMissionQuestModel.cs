/*
 * One-off quest given by an NPC to complete a specific mission, which is stored as an int in data
 * slot 0 and also used as the routing destination. Rewards come from per-location linear formulas
 * on RewardLevel, which is read as a level index. A flat gold bonus is then added for the location
 * of the target mission itself, so the two locations can differ. When the quest is tied to a hero
 * type, name, description and objective switch to hero-specific text keys, with the objective also
 * inserting the mission title.
 */
using System.Collections.Generic;
using Common;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Extentions;
using Obravel.Operations;

namespace Epic.Data.Common.QuestModel
{
    public class NpcMissionQuestModel : AbstractNpcQuest, IMissionQuest
    {
        public LevelProgressType TargetMission
        {
            get { return (LevelProgressType)GetDataInt(0); }
            set { SetData(0, (int)value); }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            // The single Int entry is the slot TargetMission reads and writes at index 0.
            List<BaseDataType> description = new List<BaseDataType>();
            description.Add(BaseLibrary.Int);
            return description;
        }

        public override int GetTextId()
        {
            // Text ids are grouped by the quest-giving NPC, 10 apart, e.g. an Npc value of 3 gives
            // 40030.
            return 40000 + 10 * (byte)Npc;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.MaxLevelProgress;
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            int cashCoef;
            int experienceCoef;

            // Base amounts depend on the location of RewardLevel, counted from each location's
            // first level (7, 15, 24); a level outside these four locations gives 0 for both.
            switch (GameParams.GetLocationType((LevelProgressType)RewardLevel))
            {
                case LocationType.Forest:
                    cashCoef = 100 + RewardLevel * 10;
                    experienceCoef = 150 + RewardLevel * 50;
                    break;
                case LocationType.Desert:
                    cashCoef = 200 + (RewardLevel - 7) * 15;
                    experienceCoef = 500 + (RewardLevel - 7) * 100;
                    break;
                case LocationType.Swamp:
                    cashCoef = 400 + (RewardLevel - 15) * 25;
                    experienceCoef = 1300 + (RewardLevel - 15) * 160;
                    break;
                case LocationType.Winter:
                    cashCoef = 600 + (RewardLevel - 24) * 30;
                    experienceCoef = 3000 + (RewardLevel - 24) * 240;
                    break;
                default:
                    cashCoef = 0;
                    experienceCoef = 0;
                    break;
            }

            // Adds gold only, depending on where the target mission is: Desert +200, Swamp +400,
            // Winter +600, Forest nothing. Example: a Desert RewardLevel of 10 gives 245 gold and
            // 800 experience, and a Swamp target raises the gold to 645.
            if (GameParams.GetLocationType(TargetMission) == LocationType.Desert)
                cashCoef += 200;
            else if (GameParams.GetLocationType(TargetMission) == LocationType.Swamp)
                cashCoef += 400;
            else if (GameParams.GetLocationType(TargetMission) == LocationType.Winter)
                cashCoef += 600;

            // Unlike the kill-mob quest, the amounts are used as computed, with no coefficient or
            // rounding.
            AddItem(res, QuestRewardType.Gold, cashCoef);
            return AddItem(res, QuestRewardType.Experience, experienceCoef);
        }

        public override QuestType Type
        {
            get { return QuestType.OnceMission; }
        }

        public override bool IsForRandomHeroes
        {
            get { return true; }
        }

        public override string Name
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.GetFormatted("Quests:Hero.NpcMission.name", ForHeroType.Name());
                return base.Name;
            }
        }

        public override string Description
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.Get("Quests:Hero.NpcMission.description");
                return base.Description;
            }
        }

        public override string Objective
        {
            get
            {
                if (ForHeroType != HeroType.Any)
                    return Language.GetFormatted("Quests:Hero.NpcMission.objective",
                        ForHeroType.NameColored(),
                        MissionDetailsContainer.Get(TargetMission).Title);
                return Language.GetFormatted("Quests:NpcMission.objective",
                    MissionDetailsContainer.Get(TargetMission).Title);
            }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(TargetMission);
        }
    }
}
