using System.Collections.Generic;
using Common.Types;
using Epic.Data.Common.QuestModel;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class VillageTests : HostTest
{
    // Job 6: login -> Play -> HomeScene: the village is up with its quest giver and the account's quests
    [Fact]
    public void PlayEntersTheVillageWithTheMageAndTheAccountsQuests()
    {
        EnterVillage();

        Assert.Equal("HomeScene", Host.CurrentScene);
        Assert.NotNull(GameObject.Find("Mage"));
        Assert.Contains(AccountState.FindQuestByNPC(NpcType.Mage), q => q.Type == QuestType.OnceNpcTalk);
    }

    // Rule: a quest row as the server sends it becomes its model, and the daily bonus gives the reward of its day
    [Fact]
    public void DailyBonusQuestGivesTheRewardOfItsDay()
    {
        var day1 = BaseQuest.Create(new QuestResponseData { Id = 7, QuestType = (byte)QuestType.DailyBonus, Available = 1, Data = new byte[] { 1, 0, 0, 0, 0 } });
        var day0 = BaseQuest.Create(new QuestResponseData { Id = 8, QuestType = (byte)QuestType.DailyBonus, Available = 1, Data = new byte[] { 0, 0, 0, 0, 0 } });

        Assert.IsType<DailyBonusQuestModel>(day1);
        Assert.Equal(QuestStatus.Accepted, day1.Status);
        List<QuestRewardItem> reward = day1.GetReward();
        Assert.Single(reward);
        Assert.Equal(QuestRewardType.Gold, reward[0].type);
        Assert.Equal(400, reward[0].data);
        Assert.Equal(QuestRewardType.HealthPotion, day0.GetReward()[0].type);
    }
}
