using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Types;
using GameServerStandIn;
using PelviMex.Xbox;
using UnityEngine;
using Xunit;

// Friends, chat and messages, rewarded video, ads, bug reports, the Xbox interface, cheats.
public class SocialTests : HostTest
{
    static string Label(string obj, string label) { return GameObject.Find(obj).transform.Find(label).GetComponent<UILabel>().text; }

    // the friends window: nothing in the tree opens it, so it is put on the screen as its prefab
    static void OpenFriendsList() { UIManager.AddUIObjectScaled((GameObject)Resources.Load("FriendsListUI")); Host.Wait(1); }

    // A profile (from the arena list) -> add friend (SendMessage, ChangeRelation); the friends list shows the
    // friend; its remove button, confirmed, sends ChangeRelation and the row goes
    [Fact]
    public void AFriendAddedFromAProfileIsListedAndRemovedFromTheFriendsList()
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = 1000; // the arena opens from level 4
        EnterVillage();
        Tap("arenaButton OnClick", "wait 3", "_item_000 ProfileButtonClick", "wait 3", "ProfileRoot(Clone) AddFriendClicked", "wait 2");
        string name = (string)GameServer.RelationRows.Single()[(byte)ParameterCode.AccountName];
        Assert.Equal("I have added you to my friends.", GameServer.SentMessages.Single().Value);

        OpenFriendsList();
        FriendItem row = Object.FindObjectsOfType<FriendItem>().Single(f => f.titleLabel.text == name);
        Tap("\"" + row.name + "\" RemoveButtonClick", "confirmButton OnClick", "wait 2");

        Assert.Empty(GameServer.RelationRows);
        Assert.DoesNotContain(Object.FindObjectsOfType<FriendItem>(), f => f.titleLabel.text == name);
        Tap("FriendsListUI(Clone) CloseClick");
    }

    // A castle chat line shows in the chat, a blank one is not sent; a player's message comes as the server's
    // event, counts as unread and shows in the messages window; the reply (not an empty one) goes out
    [Fact]
    public void CastleChatAndPersonalMessages()
    {
        LogInAsNewPlayer();
        SceneLoader.LoadScene("Castle");
        Host.Wait(6);
        const string chat = "\"Block - Chat Root(Clone)\" OnSubmit ";
        Tap(chat + "\"Hi all\"", chat + "\" \"", "wait 1");
        Assert.EndsWith("Heroes1: Hi all", ChatUI.Instance.textLabel.text.TrimEnd());

        int unread = AccountState.LocalSettings.NewMessages(GameMessageType.Personal);
        Tap("server message 2001 Hello there", "wait 1");
        Assert.Equal(unread + 1, AccountState.LocalSettings.NewMessages(GameMessageType.Personal));
        Tap("messageButton OnClick", "wait 1");
        Assert.Contains("Ironhold: Hello there", Label("PersonalMessages(Clone)", "messagesLabel"));
        Tap("PersonalMessages(Clone) Close");

        UIManager.Instance.ShowPrivateMessageWindow(2001, "Ironhold"); // as a friend's row opens it
        Tap("PersonalMessages(Clone) OnSubmit", "PersonalMessages(Clone) OnSubmit Thanks", "wait 1");
        Assert.Equal(new[] { "Thanks" }, GameServer.SentMessages.Select(m => m.Value));
        Assert.EndsWith("Heroes1: Thanks", Label("PersonalMessages(Clone)", "messagesLabel").TrimEnd());
    }

    // The crystal coffer with no video ready offers none: it breaks, throws the day's diamond, is gone for the day
    [Fact]
    public void TheCrystalCofferWithoutAVideoBreaksAndComesOnceADay()
    {
        EnterVillage();
        Tap("click \"CrystalCoffer(Clone)\"", "wait 3");
        Assert.False(AlertManager.IsVisible());
        Assert.NotNull(GameObject.Find("diamondPrefab(Clone)"));
        Assert.DoesNotContain("FyberTransaction", Log.ToString());
        SceneLoader.LoadScene("HomeScene");
        Host.Wait(3);
        Assert.Null(GameObject.Find("CrystalCoffer(Clone)"));
        Assert.DoesNotContain("Exception", Log.ToString());   // the village's second load finds its layout's parts again
    }

    // The reward of a video of an earlier session, asked in the village: the server has no transaction for
    // it (no ad is ever shown), so nothing is given and the player is told to wait
    [Fact]
    public void AVideoRewardWithoutATransactionGivesNothing()
    {
        PlayerPrefs.SetInt("StateRequestNewChest", 2);
        EnterVillage();
        int crystals = AccountState.UserInfo.Funds.Crystal;
        Tap("closePopupButton OnClick", "wait 6");
        Assert.Contains("FyberTransactionRequest", Log.ToString());
        Assert.Equal("Free crystals", Label("alertView(Clone)", "header"));
        Assert.Equal(crystals, AccountState.UserInfo.Funds.Crystal);
        Assert.Equal(1, PlayerPrefs.GetInt("StateRequestNewChest"));
    }

    // The banner interstitial with no banner (no ad comes) calls back at once, opens no popup, comes once
    [Fact]
    public void TheBannerInterstitialWithoutABannerClosesAtOnceAndOnlyOnce()
    {
        EnterVillage();
        ObravelBanner.Instance.Cache();
        Host.Wait(1);
        int closed = 0;
        Assert.True(ObravelBanner.Instance.ShowInterstitial(() => closed++));
        Assert.Null(Object.FindObjectOfType(typeof(BannerPopups)));
        Assert.False(ObravelBanner.Instance.ShowInterstitial(() => closed++));
        Assert.Equal(2, closed);
    }

    // A server asking for the logs (IsSyncClientLog) gets the log files at the next login (UploadClientLogs)
    [Fact]
    public void TheServerAskingForLogsGetsTheLogFiles()
    {
        LogInAsNewPlayer();
        Tap("server logs", "ChooseHeroMenu OnLogoutClick", "wait 2", "LoginSection OnLoginDeviceClick", "wait 3");
        Assert.Equal("Automatic report send", GameServer.UploadedLogs.Single().Key);
        Assert.NotEmpty(GameServer.UploadedLogs.Single().Value);
        Tap("ChooseHeroMenu OnLogoutClick", "wait 2", "LoginSection OnLoginDeviceClick", "wait 3");
        Assert.Single(GameServer.UploadedLogs);                           // asked once, sent once
    }

    // Signed in to Xbox Live (as on the console), the village's level check unlocks the Xbox achievement
    [Fact]
    public void XboxAchievementsFollowTheHeroLevel()
    {
        Assert.False(XboxUnityManager.IsSignedIn); // XboxCredentials.Login asks first
        XboxUnityManager.SignIn();
        try
        {
            GameServer.AccountLevelProgress = 1; // past the first mission
            LogInAsNewPlayer();
            GameServer.AccountHero(HeroType.SwordsMan).Exp = ExpHelper.GetExp(30);
            Tap("ChooseHeroMenu OnChangeClick", "SelectHeroSection OnConfirmClick", "wait 2", "ChooseHeroMenu OnPlayClick", "wait 5");
            Assert.True(XboxUnityManager.GetAchievementById((uint)AchievementType.Level6).IsEarned);
        }
        finally { XboxManager.SignedOut(null, new XboxManager.SignedOutArgs()); }
    }

    // The pause menu's cheat "+1 level" (the day's bonus popup closed first), confirmed, sends Cheat
    [Fact]
    public void TheCheatAddsOneLevelToTheLeader()
    {
        EnterVillage();
        Tap("closePopupButton OnClick", "wait 1", "pauseButton OnClick", "wait 1", "MainUI(Clone) Cheat1", "confirmButton OnClick", "wait 2");
        Assert.Equal(2, AccountState.CurrentHeroLevel);
        Assert.Equal(ExpHelper.GetExp(2), GameServer.AccountHero(HeroType.SwordsMan).Exp);
        Assert.Null(Object.FindObjectOfType(typeof(PauseMenu))); // the cheat closes the pause menu
    }

    static Dictionary<byte, object> Relation(long id, string name, RelationType type, bool online)
    { return new Dictionary<byte, object> { { 225, id }, { 195, name }, { 153, (byte)type }, { 143, online } }; }

    // Rules: the friends list leaves out the blocked, puts online ones first, then Facebook friends, then by name;
    // only game friends count towards the limit
    [Fact]
    public void TheFriendsListPutsOnlineFirstThenFacebookFriendsThenNamesAndLeavesOutTheBlocked()
    {
        EnterVillage();
        var F = RelationType.Friend;
        GameServer.RelationRows.AddRange(new[] { Relation(2004, "Starfall", F, false), Relation(2002, "Greenleaf", RelationType.FbFriend, false),
            Relation(2003, "Stonefist", RelationType.Block, true), Relation(2001, "Ironhold", F, true), Relation(2005, "Ash", F, false) });
        OpenFriendsList();
        FriendsManager.Instance.SetFriendsList(GameServer.RelationRows); // as the RelationList answer sets it

        var rows = Object.FindObjectsOfType<FriendItem>().OrderBy(f => f.name).Select(f => f.titleLabel.text);
        Assert.Equal(new[] { "Ironhold", "Greenleaf", "Ash", "Starfall" }, rows);
        Assert.Equal(3, FriendsManager.Instance.GetInGameFriendsCount());
        FriendsManager.Instance.SetFriendsList(new List<Dictionary<byte, object>>());
        Tap("FriendsListUI(Clone) CloseClick");
    }

    // Rules: an analytics event is named by its category and subcategories joined by ':'; promotions' funds are paid
    [Fact]
    public void StatisticsEventNames()
    {
        LogInAsNewPlayer();
        Statistics.AddFinishLevelEvent(MissionType.SinglePlayer, 3, false, 61.237f);
        Statistics.AddFundsReceiveEvent(RewardSource.Quest, (int)QuestType.DailyBonus, new Funds(400));
        Statistics.AddFundsReceiveEvent(RewardSource.Promotion, (int)ResourcesShopItemType.BagOfCrystals, new Funds(0, 5));
        string log = Log.ToString();
        Assert.Contains("event Finish Level:SinglePlayer:01.Forest:03.Forest:Lose = 61.24", log);
        Assert.Contains("event Gold Receive:Free Funds Receive:Quest:DailyBonus = 400", log);
        Assert.Contains("event Crystals Receive:Paid Funds Receive:Promotion:BagOfCrystals = 5", log);
    }
}
