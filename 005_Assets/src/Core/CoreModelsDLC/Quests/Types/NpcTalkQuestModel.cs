/*
 * Messenger quest in which the player must go and talk to another NPC, whose type is stored as a
 * byte in data slot 0 and used for the objective text, the icon and routing. The reward uses the
 * Custom reward level mode: RewardLevel is read as a reward type rather than a level.
 * CreateCompleted builds a copy of a quest that carries over its id, text id, reward level and
 * data, but assigns it to the target NPC.
 */
using System.Collections.Generic;
using Common;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Extentions;
using Obravel.Operations;
using UnityEngine;

namespace Epic.Data.Common.QuestModel
{
    public class NpcTalkQuestModel : AbstractNpcQuest
    {
        public NpcType TargetNpc
        {
            get { return (NpcType)GetDataByte(0); }
            set { SetData(0, (byte)value); }
        }

        protected override List<BaseDataType> GetDataDescription()
        {
            List<BaseDataType> description = new List<BaseDataType>();
            description.Add(BaseLibrary.Byte);
            return description;
        }

        public override int GetTextId()
        {
            // Text ids are grouped by the NPC giving the quest, 10 apart.
            return 30000 + 10 * (byte)Npc;
        }

        public override List<QuestRewardItem> GetReward()
        {
            List<QuestRewardItem> res = base.GetReward();
            // Because the reward level type is Custom, RewardLevel holds a QuestRewardType value
            // and selects a single small reward.
            QuestRewardType rewardType = (QuestRewardType)RewardLevel;
            switch (rewardType)
            {
                case QuestRewardType.HealthPotion:
                    AddItem(res, QuestRewardType.HealthPotion, 1);
                    break;
                case QuestRewardType.ManaPotion:
                    AddItem(res, QuestRewardType.ManaPotion, 1);
                    break;
                case QuestRewardType.Gold:
                    AddItem(res, QuestRewardType.Gold, 250);
                    break;
                // Any other reward type falls back to one health potion.
                default:
                    AddItem(res, QuestRewardType.HealthPotion, 1);
                    break;
            }
            return res;
        }

        public override QuestType Type
        {
            get { return QuestType.OnceNpcTalk; }
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.Custom;
        }

        public override string Objective
        {
            // Names the target NPC and the title of the location it belongs to.
            get { return Language.GetFormatted("Quests:Messanger.objective", TargetNpc.Name(), MissionDetails.GetTitle(TargetNpc.Location().ToString())); }
        }

        public override VisualObjective VisualObjective
        {
            get
            {
                // A single NPC sprite with an empty label, since there is no count to show.
                return new VisualObjective { atlas = (UIAtlas)Resources.Load("NPCAtlas", typeof(UIAtlas)), spriteNames = new[] { TargetNpc.ToString() }, spriteText = new[] { string.Empty } };
            }
        }

        protected override RoutingDestination GetDestinationInternal()
        {
            return new RoutingDestination(TargetNpc);
        }

        public static NpcTalkQuestModel CreateCompleted(NpcTalkQuestModel quest)
        {
            // The copy is given to TargetNpc as its Npc, and AvailableTime is set to -1; the data
            // field is carried over as it is.
            return new NpcTalkQuestModel
            {
                Id = quest.Id,
                AvailableTime = -1,
                TextId = quest.TextId,
                Npc = quest.TargetNpc,
                RewardLevel = quest.RewardLevel,
                data = quest.data,
            };
        }
    }
}
