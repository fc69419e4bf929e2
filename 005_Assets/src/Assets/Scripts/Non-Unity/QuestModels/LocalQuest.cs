/*
 * Quests defined in the client rather than sent by the server. Their status comes from
 * LocalQuestsBase flags keyed by LocalId instead of AvailableTime. Rewards are a fixed table keyed
 * by the quest id. CreateFromTemplate builds the concrete local quest from a template and takes
 * the template's data array as is.
 */
using Common;
namespace Epic.Data.Common.QuestModel
{
    using System.Collections.Generic;

    using global::Common.Types;

    using Obravel.ByteParser;
    using Obravel.ByteParser.DataTypes;

    using Obravel.Logger;

    /// <summary>Models for local game quests.</summary>
    public abstract class LocalQuest : BaseQuest
    {
        protected LocalQuest()
            : base()
        {
        }

        /// <summary>
        /// Key used for the LocalQuestsBase status lookups. CreateFromTemplate sets it to the same
        /// value as Id.
        /// </summary>
        public byte LocalId { get; set; }

        public override bool IsLocal
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Casts Id to LocalQuests to look up the fixed reward table.
        /// </summary>
        public override List<QuestRewardItem> GetReward()
        {
            return GetReward((LocalQuests)this.Id);
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        /// <summary>
        /// Fixed rewards per local quest. Ids without a case return an empty list. Armor and weapon
        /// purchases also give one crystal, for example BuyAxe gives Gold 250 and Crystal 1.
        /// </summary>
        public static List<QuestRewardItem> GetReward(LocalQuests localQuestId)
        {
            var reward = new List<QuestRewardItem>();
            switch (localQuestId)
            {
                case LocalQuests.ChangeLeader:
                    AddItem(reward, QuestRewardType.Gold, 250);
                    break;
                case LocalQuests.UpgradeAxe:
                case LocalQuests.UpgradeSword:
                case LocalQuests.UpgradeBow:
                    AddItem(reward, QuestRewardType.Gold, 500);
                    break;
                case LocalQuests.BuyScroll:
                    AddItem(reward, QuestRewardType.Gold, 100);
                    break;
                case LocalQuests.BuyRing1:
                    AddItem(reward, QuestRewardType.Gold, 50);
                    break;
                case LocalQuests.BuyRing3:
                    AddItem(reward, QuestRewardType.Gold, 100);
                    break;
                case LocalQuests.BuyRing5:
                    AddItem(reward, QuestRewardType.Gold, 150);
                    break;
                case LocalQuests.BuyRing7:
                    AddItem(reward, QuestRewardType.Gold, 250);
                    break;
                case LocalQuests.BuyArmorWarrior:
                case LocalQuests.BuyArmorSwordsman:
                case LocalQuests.BuyArmorArcher:
                    AddItem(reward, QuestRewardType.Gold, 350);
                    AddItem(reward, QuestRewardType.Crystal, 1);
                    break;
                case LocalQuests.BuyAxe:
                case LocalQuests.BuySword:
                case LocalQuests.BuyBow:
                    AddItem(reward, QuestRewardType.Gold, 250);
                    AddItem(reward, QuestRewardType.Crystal, 1);
                    break;
                case LocalQuests.UpgradeSkillAxeman:
                case LocalQuests.UpgradeSkillSwordsman:
                case LocalQuests.UpgradeSkillArcher:
                    AddItem(reward, QuestRewardType.Gold, 500);
                    break;
                case LocalQuests.Elevator:
                    AddItem(reward, QuestRewardType.Gold, 100);
                    break;
            }

            return reward;
        }

        /// <summary>
        /// Checks the flags from furthest to earliest: rewarded, then completed. Only a quest whose
        /// initial status is Available and which has not been accepted reports Available. All other
        /// cases report Accepted, so local quests never report NotAvailable and ignore
        /// AvailableTime.
        /// </summary>
        public override QuestStatus Status
        {
            get
            {
                if (LocalQuestsBase.IsRewarded(this.LocalId))
                {
                    return QuestStatus.Rewarded;
                }

                if (LocalQuestsBase.IsCompleted(this.LocalId))
                {
                    return QuestStatus.Completed;
                }

                return this.GetInitialStatus() == QuestStatus.Available && !LocalQuestsBase.IsAccepted(this.LocalId) ? QuestStatus.Available : QuestStatus.Accepted;
            }
        }

        public override string Objective
        {
            get
            {
                return Language.Get(this.TextId + ".Objective", "Quests");
            }
        }

        /// <summary>
        /// Maps the template's quest type to a local model. An unknown type is logged and built as
        /// a PurchaseQuestModel.
        /// </summary>
        public static BaseQuest CreateFromTemplate(LocalQuestTemplate t)
        {
            LocalQuest local;
            switch (t.type)
            {
                case QuestType.ChangeLeader:
                    local = new ChangeLeaderQuestModel();
                    break;
                case QuestType.Elevator:
                    local = new ElevatorQuestModel();
                    break;
                case QuestType.PurchaseQuest:
                    local = new PurchaseQuestModel();
                    break;
                case QuestType.UpgradeSkill:
                    local = new UpgradeSkillQuestModel();
                    break;
                case QuestType.UpgradeItem:
                    local = new UpgradeQuestModel();
                    break;
                default:
                    Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to create quest from template: {0}.", t.type);
                    local = new PurchaseQuestModel();
                    break;
            }

            // Id and LocalId both take the template id as a byte.
            local.Id = (byte)t.id;
            local.LocalId = (byte)t.id;
            local.Npc = t.npc;
            local.ForHeroType = t.hero;
            // Text keys are offset by 100. For example, template id 3 gives TextId 103 and keys
            // such as "103.Objective".
            local.TextId = 100 + (byte)t.id;
            // The template's array becomes the data directly, so its element types must match the
            // subclass's GetDataDescription.
            local.data = t.data;
            return local;
        }
    }
}
