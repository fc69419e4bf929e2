using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Types;
using Epic.Data.Common.QuestModel;
using GameServerStandIn;
using Obravel.Common;
using UnityEngine;
using Xunit;

// The village (HomeScene), its NPCs and dialogs, quests, the daily bonus and gifts.
public class VillageTests : HostTest
{
    string Quest(QuestType type) { foreach (var row in GameServer.QuestRows) if ((byte)row[164] == (byte)type) return "status " + row[167]; return "gone"; }

    // The hero walks where the floor is tapped; the mage greets the hero walking by; the smith's screen opens on a tap and refuses the craft to a level-1 hero
    [Fact]
    public void NpcsGreetOpenTheirScreenAndRefuseWhatTheHeroHasNotReached()
    {
        EnterVillage();
        Assert.Equal("HomeScene", Host.CurrentScene);
        Tap("click Ground", "wait 3");   // the hero walks where the floor is tapped
        Assert.True(Vector3.Distance(GameObject.Find("Ground").transform.position, Hero.instance.transform.position) < 0.5f);
        Tap("MageDialogTrigger OnTriggerEnter \"" + Hero.instance.name + "\"", "wait 4");
        Assert.Contains("phraseLabel: Welcome back, hero!", Tap("screen"));
        string smith = Tap("click WeaponSmith", "wait 4", "NPCScreen(Clone) EnterScreen", "wait 1", "screen");
        Assert.Contains("phraseLabel: Bring me your weapons.", smith);
        Assert.Contains("text: The smith works for heroes of level 7 and up", smith);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    // A new player's first visit: the village tutorial's arrival talk plays phrase by phrase (hero, mage, buddy in turn); then its
    // steps, each with its hint and its progress kept: the scroll trader's screen, a potion and the scroll bought, the scroll put on, the teleport
    [Fact]
    public void FirstVisitTheArrivalTalkPlaysPhraseByPhrase()
    {
        LogInAsNewPlayer();
        var p = AccountState.Progress;
        p.HomeTutorialArrivalDialog = p.HomeTutorialPurchase = p.HomeTutorialInventory = p.HomeTutorialTeleport = false;   // the village tutorial is not done yet
        Tap("ChooseHeroMenu OnPlayClick", "wait 35");
        Assert.Equal(new[] { 2500, 2500 }, new[] { AccountState.UserInfo.Funds.Gold, GameServer.AccountFunds.Gold });   // the tutorial's gold is the account's
        MatchCollection said = Regex.Matches(Log.ToString(), @"\[Dialog\] (\d): (.*)");
        Assert.Equal(7, said.Count);
        Assert.Equal("0: So this is the village.", said[0].Groups[1].Value + ": " + said[0].Groups[2].Value.Trim());
        Assert.Equal("1: Welcome, heroes. You came just in time.", said[1].Groups[1].Value + ": " + said[1].Groups[2].Value.Trim());
        Assert.Equal("2: Then we will take them back!", said[4].Groups[1].Value + ": " + said[4].Groups[2].Value.Trim());
        Assert.True(p.HomeTutorialArrivalDialog);
        Assert.Contains("npcButtonArea: Tap the button to open the shop", Tap("click ScrollTrader", "wait 3", "screen"));
        Assert.Contains("shopSecondItemArea: Buy this potion", Tap("NPCScreen(Clone) EnterScreen", "wait 2", "screen"));
        Assert.Contains("shopThirdItemArea: Buy this scroll", Tap("ShopSlot(Clone) OnClick", "wait 2", "okButton OnClick", "ScrollTab OnClick", "wait 1", "screen"));
        Tap("ShopSlot(Clone) OnClick", "wait 2", "okButton OnClick", "closeButton OnClick", "wait 20");
        Assert.True(p.HomeTutorialPurchase);
        Assert.Equal(6, (int)AccountState.UserInfo.HealthPotions);
        Assert.Contains("Thank you, heroes!", Log.ToString());
        Assert.Contains("inventoryScrollsTabArea: Open your scrolls", Tap("screen"));
        Tap("InvItem6 OnClick", "wait 1", "closeButton OnClick", "wait 2");
        Assert.True(p.HomeTutorialInventory);
        Assert.Equal((byte)EquippedSlotType.Scroll1, GameServer.Items.Single(i => i.Hero == HeroType.SwordsMan && i.TypeId == HomeTutorialScript.neededScrollID).Slot);
        Tap("click Teleport", "wait 10");
        Assert.True(p.HomeTutorialTeleport);
        Assert.Equal("MapScene", Host.CurrentScene);   // the hero walked into the teleport, open once the tutorial is done
        Assert.False(HomeTutorialScript.IsActive);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    // While the village tutorial waits for the walk to the teleport, a tap at another trader opens nothing (a screen's close
    // would not free the hero before the tutorial's end): the hero walks on into the teleport
    [Fact]
    public void DuringTheTutorialAnotherTraderTakesNoTapAndTheHeroWalksOn()
    {
        LogInAsNewPlayer();
        AccountState.Progress.HomeTutorialTeleport = false;   // the tutorial's last step is left
        Tap("ChooseHeroMenu OnPlayClick", "wait 5", "click WeaponTrader", "wait 5", "closeButton OnClick", "wait 1", "click Teleport", "wait 6");
        Assert.Equal("MapScene", Host.CurrentScene);
        Assert.DoesNotContain("OpenScreen:NPCScreen", Log.ToString());
    }

    // The mage's talk quest: route, accept, refuse (confirmed), accept again; the smith it sends the hero to gives the reward
    [Fact]
    public void TalkQuestIsAcceptedRefusedAndRewardedAtTheSmith()
    {
        EnterVillage();
        int gold = GameServer.AccountFunds.Gold;
        string next = Tap("click Mage", "wait 3", "questBlockPrefab(Clone)#2 ButtonClicked", "wait 1", "screen");   // the mage's other quest: the next level
        Assert.Contains("descriptionLabel: Win battles", next);
        Assert.Contains("objectiveLabel: Bring the Knight to level 2", next);   // the leader, to the level after his
        Tap("questDetails GoBack", "questBlockPrefab(Clone) ButtonClicked", "questDetails OnRouteQuestClick", "wait 1");   // back to the list
        Assert.Equal("Mage", PathShower.Target.name);   // an available quest leads to its giver
        Tap("click Mage", "wait 3", "questBlockPrefab(Clone) ButtonClicked", "questDetails OnAcceptClick", "wait 2", "confirmButton OnClick");
        Assert.Equal("status -2", Quest(QuestType.OnceNpcTalk));
        Tap("questBlockPrefab(Clone) ButtonClicked", "questDetails OnCancelClick", "confirmButton OnClick", "wait 2");
        Assert.Equal("status 1", Quest(QuestType.OnceNpcTalk));
        Tap("questBlockPrefab(Clone) ButtonClicked", "questDetails OnAcceptClick", "wait 2", "confirmButton OnClick", "questBlockPrefab(Clone) OnRouteClick", "wait 1");
        Tap("click WeaponSmith", "wait 4", "questBlockPrefab(Clone) ButtonClicked", "questDetails OnRewardClick", "wait 2");
        Assert.Equal("gone", Quest(QuestType.OnceNpcTalk));
        Assert.Equal(gold + 250, GameServer.AccountFunds.Gold);
        Assert.Equal(gold + 250, AccountState.UserInfo.Funds.Gold);
    }

    // A cancel the server refuses (the quest no longer accepted there) shows the failure alert
    [Fact]
    public void ARefusedCancelShowsTheFailureAlert()
    {
        EnterVillage();
        Tap("click Mage", "wait 3", "questBlockPrefab(Clone) ButtonClicked", "questDetails OnAcceptClick", "wait 2", "confirmButton OnClick");
        GameServer.QuestRows.Single(r => (byte)r[164] == (byte)QuestType.OnceNpcTalk)[167] = BaseQuest.AvailableTimeAvailable;
        string shown = Tap("questBlockPrefab(Clone)#2 ButtonClicked", "questDetails OnCancelClick", "confirmButton OnClick", "wait 2", "screen");
        Assert.Contains("The quest could not be refused.", shown);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    // The mage's next-level quest is done by the server when the leader reaches its level (the pause menu's cheat);
    // the mage pays its gold (30 a level in the forest band, times the level plus one) and gives the next level's
    [Fact]
    public void NextLevelQuestIsDoneAtItsLevelAndRewardedWithTheNext()
    {
        EnterVillage();
        int gold = GameServer.AccountFunds.Gold;
        Tap("pauseButton OnClick", "MainUI(Clone) Cheat5", "confirmButton OnClick", "wait 6", "AbilityUnlock(Clone) OnCloseClick");
        Assert.Equal("status -1", Quest(QuestType.NextLevel));
        Tap("click Mage", "wait 3", "questBlockPrefab(Clone) ButtonClicked", "questDetails OnRewardClick", "wait 2");
        Assert.Equal(new[] { gold + 90, gold + 90 }, new[] { GameServer.AccountFunds.Gold, AccountState.UserInfo.Funds.Gold });
        string next = Tap("questBlockPrefab(Clone) ButtonClicked", "wait 1", "screen");
        Assert.Contains("objectiveLabel: Bring the Knight to level 3", next);
        Assert.Equal("status -1", Quest(QuestType.NextLevel));   // level 6 has it already
    }

    // The weapon trader's local quest for a level-13 swordsman: accepted, refused, accepted again through
    // ChangeLocalQuest; it leads to the smith, whose craft completes it; the trader gives its gold
    [Fact]
    public void LocalQuestIsAcceptedCompletedByACraftAndRewarded()
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 22100;
        GameServer.AddItem(HeroType.SwordsMan, (int)BaseItemType.GemSwordsMan6);
        EnterVillage();
        byte id = (byte)LocalQuests.UpgradeAndhWeapon;
        Tap("DailyBonus(Clone) ClaimReward", "wait 3", "DailyBonus(Clone) ClaimReward", "wait 1", "click WeaponTrader", "wait 4");
        Tap("questBlockPrefab(Clone) ButtonClicked", "questDetails OnAcceptClick", "wait 2", "confirmButton OnClick");
        Assert.Equal(1L << id, GameServer.LocalQuestMask);
        Tap("questBlockPrefab(Clone) ButtonClicked", "questDetails OnCancelClick", "confirmButton OnClick", "wait 2", "questBlockPrefab(Clone) ButtonClicked",
            "questDetails OnAcceptClick", "wait 2", "confirmButton OnClick", "questBlockPrefab(Clone) OnRouteClick", "wait 1");
        Assert.Equal("WeaponSmith", PathShower.Target.name);
        Tap("click WeaponSmith", "wait 8", "NPCScreen(Clone) EnterScreen", "wait 2", "itemPrefab(Clone) OnItemClick", "wait 2", "CraftGemController OnButtonClick", "wait 2",
            "000 OnClickSelect", "wait 2", "CraftDetails(Clone) OnCraft", "wait 12");
        Assert.True(LocalQuestsBase.IsCompleted(id));
        int gold = GameServer.AccountFunds.Gold;
        Tap("confirmButton OnClick", "closeButton OnClick", "wait 2", "click WeaponTrader", "wait 8", "questBlockPrefab(Clone) ButtonClicked", "questDetails OnRewardClick", "wait 2");
        Assert.True(LocalQuestsBase.IsRewarded(id));
        Assert.Equal(new[] { gold + 500, gold + 500 }, new[] { GameServer.AccountFunds.Gold, AccountState.UserInfo.Funds.Gold });
    }

    // A level-2 hero arriving in the village gets the popup with today's reward; claiming sends CompleteQuest once,
    // a second claim the same day sends nothing
    [Fact]
    public void DailyBonusIsClaimedOnceADay()
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 100;
        EnterVillage();
        int potions = GameServer.AccountHealthPotions;
        Assert.Contains("dayLabel: [E4E4e4]Day 1[-]", Tap("screen"));
        Assert.Contains("buttonLabel: OK", Tap("DailyBonus(Clone) ClaimReward", "wait 2", "screen"));
        Tap("DailyBonus(Clone) ClaimReward", "wait 2");
        Assert.Single(Regex.Matches(Log.ToString(), "CompleteQuestRequest"));
        Assert.Equal(potions + 1, GameServer.AccountHealthPotions);
        Assert.False(AccountState.isDailyBonusAvailable);
        Assert.Null(GameObject.Find("DailyBonus(Clone)"));
    }

    // A player back after two days finds the start gift among the promotions; Receive sends CompleteQuest
    [Fact]
    public void AfterTimeOfflineTheGiftIsReceived()
    {
        EnterVillage();
        var saved = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(GameServer.AccountFile));
        saved["LastSeen"] = (int)saved["LastSeen"] - 2 * 86400;   // the next start two days later: the server's last sight of the player is that far back
        System.IO.File.WriteAllText(GameServer.AccountFile, saved.ToString());
        Restart();
        Tap("ChooseHeroMenu OnPlayClick", "wait 5");
        int gold = GameServer.AccountFunds.Gold;
        Assert.True(PromotionManager.IsFreeGiftAvailable());
        Tap("MainUI(Clone) ShowDailyBonusMenu", "wait 1", "DailyBonus(Clone) ClaimReward", "wait 2", "DailyBonus(Clone) ClaimReward", "wait 1");
        Assert.Contains("text: Your gift is in your bag.", Tap("detailBlock OnBuy", "wait 2", "screen"));
        Assert.Equal("gone", Quest(QuestType.OffLineBonus));
        Assert.Equal(gold + 500, GameServer.AccountFunds.Gold);
    }

    // Rules: each quest type's row becomes its model with its initial status; the daily bonus gives the reward of its day
    // and closes until the next day; a kill quest counts up to the number needed
    [Fact]
    public void QuestRowsBecomeTheirModels()
    {
        var day1 = BaseQuest.Create(new QuestResponseData { Id = 7, QuestType = (byte)QuestType.DailyBonus, Available = 1, Data = new byte[] { 1, 0, 0, 0, 0 } });
        var day0 = BaseQuest.Create(new QuestResponseData { Id = 8, QuestType = (byte)QuestType.DailyBonus, Available = 1, Data = new byte[] { 0, 0, 0, 0, 0 } });
        Assert.IsType<DailyBonusQuestModel>(day1);
        List<QuestRewardItem> reward = day1.GetReward();
        Assert.Equal(QuestRewardType.Gold, Assert.Single(reward).type);
        Assert.Equal(400, reward[0].data);
        Assert.Equal(QuestRewardType.HealthPotion, day0.GetReward()[0].type);

        var talk = BaseQuest.Create(new QuestResponseData { Id = 9, QuestType = (byte)QuestType.OnceNpcTalk, Available = 1, Data = new byte[] { (byte)NpcType.WeaponUpgrade } });
        Assert.Equal(NpcType.WeaponUpgrade, Assert.IsType<NpcTalkQuestModel>(talk).TargetNpc);
        Assert.Equal(QuestStatus.Available, talk.Status);
        var offline = BaseQuest.Create(new QuestResponseData { Id = 10, QuestType = (byte)QuestType.OffLineBonus, Available = -1, Data = System.BitConverter.GetBytes((int)PushNotificationType.Week1) });
        Assert.Equal(QuestStatus.Completed, Assert.IsType<OfflineQuestModel>(offline).Status);
        Assert.Contains(offline.GetReward(), r => r.type == QuestRewardType.Gold && r.data > 0);
        var tomorrow = BaseQuest.Create(new QuestResponseData { Id = 12, QuestType = (byte)QuestType.DailyBonus, Available = CustomDate.Now + 3600, Data = new byte[5] });
        Assert.Equal(QuestStatus.NotAvailable, tomorrow.Status);   // taken today: closed until the next day's start, then open again (its initial status)
        Assert.Equal(QuestStatus.Accepted, BaseQuest.Create(new QuestResponseData { Id = 13, QuestType = (byte)QuestType.DailyBonus, Available = CustomDate.Now - 60, Data = new byte[5] }).Status);
        var kills = new MobKillInfo(8, 10);   // kills count up to the number needed, no further
        kills.UpdateProgress(5);
        Assert.True(kills.IsCompleted && kills.killed == 10);
        Assert.IsType<NextLevelQuestModel>(BaseQuest.Create(new QuestResponseData { Id = 11, QuestType = (byte)QuestType.NextLevel, Available = -2, Data = new byte[5] }));
    }
}
