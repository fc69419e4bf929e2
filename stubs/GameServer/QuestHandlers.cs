// Stand-in for the game server's quest topic: the account's server quests (rows in the form UserInfo sends them,
// QuestResponseData), the local-quest mask and the friends list, and the operations that change them:
// RelationList 179, AcceptQuest 176, CancelQuest 184, CompleteQuest 185, TalkNpc 175, ChangeLocalQuest 153.
// A quest's status travels in its Available field (BaseQuest: -2 accepted, -1 completed, 1 available, a later
// time = not available yet); changed quests go back as UpdatedQuests (119), removed ones as DeletedQuests (118).
// Rewards go back as Items (175), the way the client turns a quest's reward into items (BaseQuest.GetRewardItems).
// The mage's next-level quest names the leader and the level after his (a new leader takes an open one over, ChangeHero);
// it is done when that hero reaches the level (FinishLevel, Cheat) and, rewarded, is followed by the one of the next level.
// The UserInfo handler (Account) sends QuestRows as the account's Quests and LocalQuestMask as its LocalQuests,
// after ComeBack has given the offline bonus of a player back after a day or more.
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations;
using Common.Types;
using Epic.Data.Common.QuestModel;
using Obravel.Common;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        // The account's server quests, each as the client reads it (QuestResponseData.Deserialize).
        public static readonly List<Dictionary<byte, object>> QuestRows = new List<Dictionary<byte, object>>();
        // Local quests: bit id = accepted, id + 21 = completed, id + 42 = rewarded (LocalQuestsBase).
        public static long LocalQuestMask;
        // Friends and other relations (RelationResponseData rows).
        public static readonly List<Dictionary<byte, object>> RelationRows = new List<Dictionary<byte, object>>();
        // When the player last came (the time of his last login, CustomDate seconds; 0 before the first).
        public static int LastSeen;
        static long nextQuestId = 1000;
        static long nextItemUid = 900000;

        // after the fields above: field initializers run in the order they are written
        static readonly bool questHandlers = RegisterQuestHandlers();

        static bool RegisterQuestHandlers()
        {
            SeedQuests();
            Resetting += SeedQuests;
            Register((byte)CustomOperationCode.RelationList, p => new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.Relations, new List<Dictionary<byte, object>>(RelationRows) }
            });
            Register((byte)CustomOperationCode.AcceptQuest, p =>
            {
                Dictionary<byte, object> row = FindQuest(p);
                if (QuestStatusOf(row) != QuestStatus.Available)
                    throw new OperationError((short)CustomErrorCode.OperationDenied, "quest is not available");
                row[(byte)CustomParameterCode.Available] = BaseQuest.AvailableTimeAccepted;
                return Changed(row);
            });
            Register((byte)CustomOperationCode.CancelQuest, p =>
            {
                Dictionary<byte, object> row = FindQuest(p);
                if (QuestStatusOf(row) != QuestStatus.Accepted)
                    throw new OperationError((short)CustomErrorCode.OperationDenied, "quest is not accepted");
                row[(byte)CustomParameterCode.Available] = BaseQuest.AvailableTimeAvailable;
                return Changed(row);
            });
            Register((byte)CustomOperationCode.CompleteQuest, p => CompleteQuest(FindQuest(p)));
            Register((byte)CustomOperationCode.TalkNpc, p =>
            {
                byte npc = Convert.ToByte(p[(byte)CustomParameterCode.QuestNpc]);
                foreach (Dictionary<byte, object> row in QuestRows)
                {
                    if (Convert.ToByte(row[(byte)CustomParameterCode.QuestType]) != (byte)QuestType.OnceNpcTalk) continue;
                    // the talk quest whose target is this NPC (the client asks with the target, NpcTalkQuestModel.CreateCompleted)
                    NpcTalkQuestModel quest = (NpcTalkQuestModel)ToQuest(row);
                    if ((byte)quest.TargetNpc == npc && (quest.IsAccepted || quest.IsCompleted))
                        return CompleteQuest(row, quest);
                }
                throw new OperationError((short)CustomErrorCode.OperationDenied, "no talk quest for npc " + npc);
            });
            Register((byte)CustomOperationCode.ChangeLocalQuest, p =>
            {
                int id = Convert.ToByte(p[(byte)CustomParameterCode.QuestId]);
                LocalQuestStatus status = (LocalQuestStatus)Convert.ToByte(p.ContainsKey((byte)CustomParameterCode.LocalQuestStatus) ? p[(byte)CustomParameterCode.LocalQuestStatus] : (byte)0);
                switch (status)
                {
                    case LocalQuestStatus.Accept:
                        LocalQuestMask = CustomMask.SetBit(LocalQuestMask, id);
                        break;
                    case LocalQuestStatus.Refuse:
                        LocalQuestMask = CustomMask.UnsetBit(LocalQuestMask, id);
                        break;
                    case LocalQuestStatus.Complet:
                        if (!CustomMask.BitIsSet(LocalQuestMask, id))
                            throw new OperationError((short)CustomErrorCode.OperationDenied, "local quest is not accepted");
                        LocalQuestMask = CustomMask.SetBit(LocalQuestMask, id + 21);
                        break;
                    case LocalQuestStatus.Reward:
                        if (!CustomMask.BitIsSet(LocalQuestMask, id + 21))
                            throw new OperationError((short)CustomErrorCode.OperationDenied, "local quest is not completed");
                        LocalQuestMask = CustomMask.SetBit(LocalQuestMask, id + 42);
                        foreach (QuestRewardItem reward in LocalQuest.GetReward((LocalQuests)id))   // the quest's gold and crystals (LocalQuest)
                            AccountFunds = AccountFunds + new Funds(reward.type == QuestRewardType.Gold ? reward.data : 0, reward.type == QuestRewardType.Crystal ? reward.data : 0, 0);
                        break;
                }
                return new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.LocalQuests, LocalQuestMask },
                    { (byte)CustomParameterCode.ListOfItem, new List<Dictionary<byte, object>>() }
                };
            });
            return true;
        }

        // The quests a fresh account has: the daily bonus (day 1, open now), the mage's quest to talk to the weapon smith,
        // the mage's next-level quest (the leader to level 2) and the gift of the game's start.
        static void SeedQuests()
        {
            QuestRows.Clear();
            LocalQuestMask = 0;
            LastSeen = 0;
            QuestRows.Add(NewQuestRow(QuestType.DailyBonus, NpcType.None, BaseQuest.AvailableTimeAvailable, 1, new byte[] { 0, 0, 0, 0, 0 }));
            QuestRows.Add(NewQuestRow(QuestType.OnceNpcTalk, NpcType.Mage, BaseQuest.AvailableTimeAvailable, (int)QuestRewardType.Gold, new byte[] { (byte)NpcType.WeaponUpgrade }));
            QuestRows.Add(NewQuestRow(QuestType.NextLevel, NpcType.Mage, BaseQuest.AvailableTimeAccepted, 1, NextLevelData(AccountHeroType, 2)));
            QuestRows.Add(NewQuestRow(QuestType.OffLineBonus, NpcType.None, BaseQuest.AvailableTimeAccepted, 1,
                BitConverter.GetBytes((int)PushNotificationType.StartGift)));
        }

        // A login after a day or more away: the offline bonus quests the account holds are done (their gift waits
        // for the player); then the player is seen now.
        static void ComeBack()
        {
            if (LastSeen != 0 && CustomDate.Now - LastSeen >= Obravel.Extentions.IntExt.SecondsInDay)
                foreach (Dictionary<byte, object> row in QuestRows)
                    if (Convert.ToByte(row[(byte)CustomParameterCode.QuestType]) == (byte)QuestType.OffLineBonus && QuestStatusOf(row) == QuestStatus.Accepted)
                        row[(byte)CustomParameterCode.Available] = BaseQuest.AvailableTimeCompleted;
            LastSeen = CustomDate.Now;
        }

        // A next-level quest's data (NextLevelQuestModel): the hero and the level to reach.
        static byte[] NextLevelData(HeroType hero, int level)
        {
            var data = new List<byte> { (byte)hero };
            data.AddRange(BitConverter.GetBytes(level));
            return data.ToArray();
        }

        // The next-level quests open to the heroes: those whose hero has reached their level are done; the answer sends
        // them as UpdatedQuests.
        static Dictionary<byte, object> NextLevelReached(Dictionary<byte, object> answer)
        {
            return ChangeOpenNextLevelQuests(answer, (quest, row) =>
            {
                ServerHero hero = AccountHero(quest.HeroType);
                if (hero == null || ExpHelper.Calc(hero.Exp).level < quest.HeroLevel) return false;
                row[(byte)CustomParameterCode.Available] = BaseQuest.AvailableTimeCompleted;
                return true;
            });
        }

        // A new leader takes the open next-level quest over: it names him and the level after his.
        static Dictionary<byte, object> NextLevelForLeader(Dictionary<byte, object> answer)
        {
            ServerHero leader = AccountHeroes.Find(h => h.Id == AccountLeaderId);
            return leader == null ? answer : ChangeOpenNextLevelQuests(answer, (quest, row) =>
            {
                row[(byte)CustomParameterCode.Data] = NextLevelData(leader.Type, ExpHelper.Calc(leader.Exp).level + 1);
                return true;
            });
        }

        // Each accepted next-level quest that the change alters goes with the answer as UpdatedQuests.
        static Dictionary<byte, object> ChangeOpenNextLevelQuests(Dictionary<byte, object> answer, Func<NextLevelQuestModel, Dictionary<byte, object>, bool> change)
        {
            var changed = new List<Dictionary<byte, object>>();
            foreach (Dictionary<byte, object> row in QuestRows)
            {
                NextLevelQuestModel quest = ToQuest(row) as NextLevelQuestModel;
                if (quest != null && quest.IsAccepted && change(quest, row))
                    changed.Add(new Dictionary<byte, object>(row));
            }
            if (changed.Count > 0) answer[(byte)CustomParameterCode.UpdatedQuests] = changed;
            return answer;
        }

        public static Dictionary<byte, object> NewQuestRow(QuestType type, NpcType npc, int available, int rewardLevel, byte[] data)
        {
            return new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.QuestId, nextQuestId++ },
                { (byte)CustomParameterCode.QuestType, (byte)type },
                { (byte)CustomParameterCode.Available, available },
                { (byte)CustomParameterCode.QuestTextId, (int)type },
                { (byte)CustomParameterCode.QuestRewardLevel, rewardLevel },
                { (byte)CustomParameterCode.Data, data ?? new byte[0] },
                { (byte)CustomParameterCode.QuestNpc, (byte)npc },
                { (byte)ParameterCode.ForHero, (byte)HeroType.Any }
            };
        }

        static Dictionary<byte, object> FindQuest(Dictionary<byte, object> p)
        {
            long id = Convert.ToInt64(p[(byte)CustomParameterCode.QuestId]);
            foreach (Dictionary<byte, object> row in QuestRows)
                if ((long)row[(byte)CustomParameterCode.QuestId] == id) return row;
            throw new OperationError((short)CustomErrorCode.OperationInvalid, "no quest " + id);
        }

        static BaseQuest ToQuest(Dictionary<byte, object> row)
        {
            return BaseQuest.Create(QuestResponseData.Deserialize(row));
        }

        static QuestStatus QuestStatusOf(Dictionary<byte, object> row)
        {
            return ToQuest(row).Status;
        }

        static Dictionary<byte, object> Changed(Dictionary<byte, object> row)
        {
            return new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.UpdatedQuests, new List<Dictionary<byte, object>> { new Dictionary<byte, object>(row) } }
            };
        }

        static Dictionary<byte, object> CompleteQuest(Dictionary<byte, object> row)
        {
            return CompleteQuest(row, ToQuest(row));
        }

        // Gives the quest's reward as items; a daily bonus moves on to the next day and closes until tomorrow,
        // any other quest is done and leaves the account.
        static Dictionary<byte, object> CompleteQuest(Dictionary<byte, object> row, BaseQuest quest)
        {
            bool daily = quest.Type == QuestType.DailyBonus;
            if (!daily && quest.Status != QuestStatus.Completed && quest.Status != QuestStatus.Accepted)
                throw new OperationError((short)CustomErrorCode.OperationDenied, "quest " + quest.Id + " is " + quest.Status);
            if (daily && (quest.IsNotAvailable || quest.IsCompleted))
                throw new OperationError((short)CustomErrorCode.OperationDenied, "daily bonus already taken");

            var items = new List<Dictionary<byte, object>>();
            foreach (QuestRewardItem reward in quest.GetReward())
            {
                if (reward.type == QuestRewardType.Attribute || reward.type == QuestRewardType.Skill) continue;   // a point the game keeps nowhere, not an item
                items.Add(RewardItem(reward));
                // the account gets the reward's funds and potions (items go with the answer)
                if (reward.type == QuestRewardType.Gold) AccountFunds = new Funds(AccountFunds.Gold + reward.data, AccountFunds.Crystal, AccountFunds.Teeth);
                else if (reward.type == QuestRewardType.Crystal) AccountFunds = new Funds(AccountFunds.Gold, AccountFunds.Crystal + reward.data, AccountFunds.Teeth);
                else if (reward.type == QuestRewardType.Teeth) AccountFunds = new Funds(AccountFunds.Gold, AccountFunds.Crystal, AccountFunds.Teeth + reward.data);
                else if (reward.type == QuestRewardType.Reputation) AccountReputation += reward.data;
                else if (reward.type == QuestRewardType.HealthPotion) AccountHealthPotions += reward.data;
                else if (reward.type == QuestRewardType.ManaPotion) AccountManaPotions += reward.data;
            }

            var answer = new Dictionary<byte, object> { { (byte)CustomParameterCode.ListOfItem, items } };
            if (daily)
            {
                byte[] data = (byte[])row[(byte)CustomParameterCode.Data];
                byte day = data.Length > 0 ? data[0] : (byte)0;
                byte[] next = new byte[5];
                next[0] = (byte)((day + 1) % DailyBonusQuestModel.MaxDays);
                BitConverter.GetBytes(CustomDate.Now).CopyTo(next, 1);
                row[(byte)CustomParameterCode.Data] = next;
                int secondsToTomorrow = Obravel.Extentions.IntExt.SecondsInDay - (CustomDate.Now % Obravel.Extentions.IntExt.SecondsInDay);
                row[(byte)CustomParameterCode.Available] = CustomDate.Now + secondsToTomorrow;
                answer[(byte)CustomParameterCode.UpdatedQuests] = new List<Dictionary<byte, object>> { new Dictionary<byte, object>(row) };
            }
            else
            {
                QuestRows.Remove(row);
                answer[(byte)CustomParameterCode.DeletedQuests] = new long[] { quest.Id };
                NextLevelQuestModel done = quest as NextLevelQuestModel;
                if (done != null)
                {
                    Dictionary<byte, object> next = NewQuestRow(QuestType.NextLevel, NpcType.Mage, BaseQuest.AvailableTimeAccepted, 1, NextLevelData(done.HeroType, done.HeroLevel + 1));
                    QuestRows.Add(next);
                    NextLevelReached(new Dictionary<byte, object>());   // done at once if the hero is there already
                    answer[(byte)CustomParameterCode.CreatedQuests] = new List<Dictionary<byte, object>> { new Dictionary<byte, object>(next) };
                }
            }
            return answer;
        }

        // One reward as an item row (ItemResponseData): funds, experience and reputation as the client's pseudo items.
        static Dictionary<byte, object> RewardItem(QuestRewardItem reward)
        {
            int typeId;
            int count = reward.data;
            switch (reward.type)
            {
                case QuestRewardType.Experience: typeId = -5000; break;
                case QuestRewardType.Reputation: typeId = -6000; break;
                case QuestRewardType.Gold: typeId = -3000; break;
                case QuestRewardType.Crystal: typeId = -4000; break;
                case QuestRewardType.HealthPotion: typeId = 22; break;
                case QuestRewardType.ManaPotion: typeId = 23; break;
                case QuestRewardType.Teeth: typeId = -7000; break;
                default: typeId = reward.data; count = 1; break;
            }
            return new Dictionary<byte, object>
            {
                { (byte)CustomParameterCode.ItemId, nextItemUid++ },
                { (byte)CustomParameterCode.BaseItemId, typeId },
                { (byte)CustomParameterCode.Slot, (byte)0 },
                { (byte)CustomParameterCode.Level, count }
            };
        }
    }
}
