using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Types;
using GameServerStandIn;
using PelviMex.Xbox;
using UnityEngine;
using Xunit;

// The single arena and its guards, profiles, ratings, events and achievements.
public class ArenaAndProfileTests : HostTest
{
    // a player whose leader (the swordsman) is at level 4: the arena asks for level 3
    void EnterVillageAtLevel4()
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 1000;
        EnterVillage();
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    [Fact]
    public void AnArenaFightAgainstAnotherPlayersDefendersEndsWithTheArenaPoints()
    {
        EnterVillageAtLevel4();
        Tap("arenaButton OnClick", "wait 3");
        Assert.Equal("Stonefist", GameObject.Find("_item_000").GetComponent<ArenaDefItem>().nameLabel.text);
        Tap("EventTab OnClick", "wait 2");   // the arena season's standings
        Assert.Contains(GameObject.Find("ArenaDefenderList(Clone)").GetComponentsInChildren<EventStandingItem>(), r => r.userLabel.text == "5. Heroes1 (you)");
        Tap("BattleTab OnClick", "wait 2");

        int gold = AccountState.UserInfo.Funds.Gold;
        Tap("_item_000 FightButtonClick", "wait 5");
        Assert.Equal("SingleArena", Host.CurrentScene);
        Assert.Equal(gold - 50, AccountState.UserInfo.Funds.Gold);   // the fight's price
        Assert.NotNull(GameObject.Find("AxeMan 2003"));         // Stonefist's axeman defends

        Tap("click \"AxeMan 2003\"");   // the leader joins his party at once
        for (int i = 0; i < 40 && GameObject.Find("FightResultArenaUI(Clone)") == null; i++) Tap("wait 3");
        Tap("wait 2");
        Assert.True(GameServer.ArenaFights.Single().Finished);
        Assert.Equal(GameServer.AccountArenaPoints > GameServer.StartArenaPoints ? "+10" : "-5", Text("reviveLabel"));
        Tap("FightResultArenaUI(Clone) FinishLevel", "wait 5");
        if (UIManager.IsTutorialScrollVisible()) Tap("TutorialScroll(Clone) CloseScroll", "wait 5");   // after a loss: the how-to-win hint, read
        Assert.Equal("HomeScene", Host.CurrentScene);
    }

    [Fact]
    public void TheGuardScreenPutsAnotherOwnHeroAmongTheArenaDefenders()
    {
        GameServer.AccountHeroes.Add(new GameServer.ServerHero { Id = 113, Type = HeroType.Mage });
        GameServer.HiredHeroes.Add(20011); GameServer.HiredInPlaceOf[20011] = 112;   // the party's second place: another player's hero, the archer guards
        GameServer.DefenderHeroes.AddRange(new long[] { 110, 112, 111 });
        EnterVillage();
        UIManager.Instance.ShowScreen(NPC.ScreenNames.GuardAreanaHolder);
        Tap("wait 1", "changeHeroButton1 OnClick", "wait 1");

        HeroListItem[] rows = GameObject.Find("ChooseDefendParty(Clone)").GetComponentsInChildren<HeroListItem>();
        Assert.Equal(new[] { HeroType.Archer, HeroType.Mage }, rows.Select(r => r.hero.Type));
        Host.Call(rows[1], "OnClick");
        Tap("ChooseDefendParty(Clone) Hire", "wait 1", "confirmButton OnClick", "wait 2");
        Assert.Equal(new long[] { 110, 113, 111 }, GameServer.DefenderHeroes);   // in the archer's place
    }

    [Fact]
    public void AnArenaRowsProfileButtonShowsThatPlayersProfile()
    {
        EnterVillageAtLevel4();
        Tap("arenaButton OnClick", "wait 3", "_item_001 ProfileButtonClick", "wait 2");
        Assert.Equal("540", Text("gloryLabel"));
        Assert.Equal("1200", Text("mobLabel"));
        Assert.Equal("2", Text("rankLabel"));   // Ironhold is second in the arena
        Tap("ProfileRoot(Clone) MessageButtonClicked", "wait 1");
        Assert.Equal("Ironhold", GameObject.Find("personalMessagesPrefab(Clone)").GetComponent<PersonalMessagesUI>().titleLabel.text);
    }

    // a tap on a party hero in the village shows his profile icon; a tap on the icon opens his profile
    [Fact]
    public void ATapOnAHeroInTheVillageAndOnHisIconOpensHisProfile()
    {
        EnterVillage();
        Tap("click \"AxeMan 1\"", "wait 1", "click \"profileIconPrefab(Clone)\"", "wait 2");
        Assert.NotNull(GameObject.Find("ProfileRoot(Clone)"));
        Assert.Equal("Heroes1", Text("titleLabel"));   // HeroProfile's answer (an earlier test's may be cached: no request then)
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void TheRatingShowsTodaysPlayersThenAllTimeAPageAtATime()
    {
        EnterVillageAtLevel4();
        Tap("arenaButton OnClick", "wait 3", "_item_001 ProfileButtonClick", "wait 2", "ProfileRoot(Clone) ShowRating", "wait 2", "itemPrefab(Clone) OnClick", "wait 2");
        var list = GameObject.Find("RatingList(Clone)");
        System.Func<string[]> names = () => list.GetComponentsInChildren<RatingItem>().Select(r => r.nameLabel.text).ToArray();
        Assert.Equal(new[] { "Ironhold", "Ashvale", "Hollowmere" }, names());

        Tap("AllTimeFilter OnClick", "wait 2");
        Assert.Equal(10, names().Length);
        Assert.Equal("Stonefist", names()[0]);
        Tap("RatingList(Clone) ExpandList", "wait 2");
        Assert.Equal(new[] { "Glenmoor", "Hollowmere" }, names().Skip(10));
    }

    [Fact]
    public void AnEndedEventsRewardIsClaimedOnce()
    {
        EnterVillageAtLevel4();
        Tap("arenaButton OnClick", "wait 3", "_item_001 ProfileButtonClick", "wait 2", "ProfileRoot(Clone) ShowEvents", "wait 2");
        EventListItem arenaEvent = GameObject.Find("EventsList(Clone)").GetComponentsInChildren<EventListItem>().Single(e => e.titleLabel.text == "Arena season");
        Assert.Equal("Rewards", arenaEvent.buttonLabel.text);
        int gold = AccountState.UserInfo.Funds.Gold;

        Tap("itemPrefab(Clone)#2 OnButtonClick", "wait 2", "EventDetails(Clone) GetReward", "wait 2");   // the second row's button
        Assert.Equal(gold + 200, AccountState.UserInfo.Funds.Gold);   // fifth of the arena: 2 gold a point
        Assert.Equal("200 Gold\n10 Glory", Text("itemsLabel"));          // the alert names the funds and glory given
        Assert.False(GameObject.Find("EventDetails(Clone)").GetComponent<EventDetails>().rewardButton.activeSelf);
        Assert.Contains(MessageService.Instance.News, n => n.subject == "Welcome, heroes");
    }

    // the running Monster hunt counts the kills of the player's missions: his own row in its standings
    [Fact]
    public void TheRunningMonsterHuntCountsTheKillsOfAWonMission()
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 1000;
        LogInAsNewPlayer();
        AccountState.Progress.ForestTutorial = true;
        Host.LoadScene("MapScene");
        Tap("wait 2", "LevelForest1 OnClick", "wait 1", "MissionDetails(Clone) OnStart", "wait 14", "click BaseTeleport(Clone)", "wait 6",
            "FightResultUI(Clone) FinishLevel", "wait 5");
        Tap("arenaButton OnClick", "wait 3", "_item_001 ProfileButtonClick", "wait 2", "ProfileRoot(Clone) ShowEvents", "wait 2",
            "itemPrefab(Clone)#1 OnButtonClick", "wait 3");
        string screen = Tap("screen");
        Assert.Contains("userLabel: 13. Heroes1 (you)", screen);
        Assert.Contains("valueLabel: killed [FBBC47]3[-]", screen);
    }

    [Fact]
    public void TheAchievementsScreenUnlocksWhatTheServerCountsEarned()
    {
        GameServer.EarnedAchievements.Add((byte)AchievementType.Dragons1);
        EnterVillage();
        var fetched = new List<XboxManager.XBOXAchievement> { new XboxManager.XBOXAchievement(31, "Dragon hunter", "", 10, false, false, ""), new XboxManager.XBOXAchievement(32, "Dragon slayer", "", 20, false, false, "") };
        ScreenController.LoadScreen(NPC.ScreenNames.Achievements, fetched);   // the list the Xbox plug-in fetched
        Tap("wait 2");
        Assert.True(AchievementMngr.IsUnlocked(AchievementType.Dragons1));
        Assert.False(AchievementMngr.IsUnlocked(AchievementType.Dragons2));
        Assert.Equal(new[] { "Dragon hunter", "Dragon slayer" }, GameObject.Find("Achievements(Clone)").GetComponentsInChildren<AchievementItem>().Select(a => a.nameLabel.text));
    }

    // Rule: the arena opens from the hero level the game data sets (3); below it the button only says so
    [Fact]
    public void TheArenaStaysClosedBelowItsHeroLevel()
    {
        EnterVillage();
        Tap("arenaButton OnClick", "wait 3");
        Assert.Equal("Your level is too low", Text("header"));
        Assert.Equal("Needs level 3", Text("text"));
        Assert.Null(GameObject.Find("ArenaDefenderList(Clone)"));
        Assert.DoesNotContain("GetSingleArenaHeroesRequest", Log.ToString());
    }

    // Rules: an event's reward by place (1, 2-10, 11-100...) with its floors, and a rating merged best first
    [Fact]
    public void EventRewardsFollowThePlaceAndRatingsMergeBestFirst()
    {
        StorageClient.Initialize();
        Obravel.Storage.Storage.Set(GameServer.GameDataRows().ToDictionary(r => r.Key, r => (byte[])r.Value));
        Funds funds;
        int reputation;
        GameEventHelper.Reward(1, GameEventType.SingleArena, 300, out funds, out reputation);
        Assert.Equal(new Funds(0, 30, 0), funds);
        Assert.Equal(60, reputation);
        GameEventHelper.Reward(1, GameEventType.SingleArena, 30, out funds, out reputation);
        Assert.Equal(new Funds(0, 10, 0), funds);   // the floors
        Assert.Equal(20, reputation);
        GameEventHelper.Reward(10, GameEventType.SingleArena, 100, out funds, out reputation);
        Assert.Equal(new Funds(200, 0, 0), funds);
        GameEventHelper.Reward(11, GameEventType.Dragon, 100, out funds, out reputation);
        Assert.Equal(new Funds(0, 0, 0), funds);    // no reward row for that event
        Assert.Equal(0, reputation);

        byte[] rating = RatingHelper.UpdateRating(new List<KeyValuePair<long, int>> { new KeyValuePair<long, int>(1, 100), new KeyValuePair<long, int>(2, 50), new KeyValuePair<long, int>(3, 10) }, new byte[0]);
        rating = RatingHelper.UpdateRating(new List<KeyValuePair<long, int>> { new KeyValuePair<long, int>(4, 70), new KeyValuePair<long, int>(2, 120) }, rating);
        Assert.Equal(new long[] { 2, 1, 4, 3 }, Enumerable.Range(0, 4).Select(i => System.BitConverter.ToInt64(rating, i * 8)));
        Assert.Equal(new[] { 120, 100, 70, 10 }, Enumerable.Range(0, 4).Select(i => System.BitConverter.ToInt32(rating, 32 + i * 4)));
    }
}
