using System.Collections.Generic;
using System.Linq;
using Common.Operations;
using Common.Operations.CustomOperations;
using Common.Operations.DataTransferObjects;
using Common.Operations.RequestAndResponse;
using Common.Types;
using GameServerStandIn;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;
using UnityEngine;
using Xunit;

// Log in, talk to the game server, name the party, choose the leader (scene MainMenu)
public class LoginTests : HostTest
{
    static ChooseHeroMenu Menu { get { return (ChooseHeroMenu)Object.FindObjectOfType(typeof(ChooseHeroMenu)); } }

    static AlertView Alert { get { return (AlertView)Object.FindObjectOfType(typeof(AlertView)); } }

    [Fact]
    public void GuestLoginReachesTheNameEntryAndTheNextStartFindsTheAccount()
    {
        AccountState.Progress.Tutorial = true;
        Host.LoadScene("Intro");
        Host.Wait(8);
        Assert.True(Menu.loginSection.activeSelf);

        Tap("LoginSection OnLoginDeviceClick", "wait 3");

        Assert.True(PhotonNetwork.connected);
        Assert.NotNull(PhotonNetwork.room);
        Assert.Equal(GameServer.AccountUserId, AccountState.UserInfo.Id);
        Assert.Equal(3, AccountState.GetMyHeroes().Count);
        Assert.False(Menu.loginSection.activeSelf);
        Assert.True(Menu.enterNameScreen.activeSelf);
        var log = Log.ToString();
        Assert.True(log.IndexOf("SyncStorageResponse") < log.IndexOf("UserInfoResponse") && log.IndexOf("UserInfoResponse") < log.IndexOf("ClientDataResponse"));
        Assert.DoesNotContain("Exception:", log.Substring(log.IndexOf("load MainMenu")));

        Tap("heroNameInput OnInput Heroes1", "EnterNameSection OnCreateClick", "wait 3", "SelectHeroSection OnPickHero Archer", "SelectHeroSection OnConfirmClick", "wait 2");

        Restart();   // the server finds the account it kept

        Assert.Equal("MainMenu", Host.CurrentScene);
        Assert.True(PhotonNetwork.connected);
        Assert.False(Menu.loginSection.activeSelf);
        Assert.False(Menu.enterNameScreen.activeSelf);
        Assert.Contains("partyNameLabel: Heroes1", Tap("screen"));
        Assert.Equal(HeroType.Archer, AccountState.CurrentHero.Type);
    }

    [Fact]
    public void AnEmptyOrBannedPartyNameIsRefusedAndAGoodOneIsTaken()
    {
        AccountState.Progress.Tutorial = true;
        Host.LoadScene("Intro");
        Host.Wait(8);
        Tap("LoginSection OnLoginDeviceClick", "wait 3");

        Tap("EnterNameSection OnCreateClick", "wait 1");
        Assert.Equal("The name must be 3 to 12 characters long.", Alert.text.text);
        Tap("heroNameInput OnInput shitty", "EnterNameSection OnCreateClick", "wait 1");
        Assert.Equal("This name is not allowed.", Alert.text.text);
        Assert.DoesNotContain("ChangeNameRequest", Log.ToString());
        Assert.Equal(string.Empty, GameServer.AccountPartyName);

        ((UIInput)Object.FindObjectOfType(typeof(UIInput))).text = string.Empty;
        Tap("heroNameInput OnInput Brave Ones", "EnterNameSection OnCreateClick", "wait 3");

        Assert.Equal("Brave Ones", GameServer.AccountPartyName);
        Assert.Equal("Brave Ones", AccountState.UserInfo.PartyName);
        Assert.True(AccountState.LocalSettings.NameChosen);
        Assert.True(Menu.selectHeroSection.gameObject.activeSelf);
    }

    [Fact]
    public void TheLeaderIsChosenAHeroUnlockedAndPlayLoadsTheVillage()
    {
        LogInAsNewPlayer("Heroes1", "Archer");
        Assert.Equal(GameServer.AccountHero(HeroType.Archer).Id, GameServer.AccountLeaderId);
        Assert.Equal(HeroType.Archer, AccountState.CurrentHero.Type);

        // the mage: the starter pack while the party is low, for free from level 20
        Tap("ChooseHeroMenu OnChangeClick", "SelectHeroSection OnPickHero Mage", "SelectHeroSection OnUnlockClick", "wait 1");
        Assert.Contains("titleLabel: Starter Pack", Tap("screen"));
        Assert.True(AccountState.HeroIsLocked(HeroType.Mage));
        Tap("StarterPack OnClose", "wait 1");

        foreach (var hero in GameServer.AccountHeroes) hero.Exp = Common.Helpers.ExpHelper.GetExp(20);
        Tap("SelectHeroSection OnPickHero SwordsMan", "SelectHeroSection OnConfirmClick", "wait 2");
        Assert.Equal(20, AccountState.MinDefaultHeroesLevel);
        Tap("ChooseHeroMenu OnChangeClick");
        Assert.Equal("Wizard can now be unlocked for free!", Alert.text.text);
        Tap("SelectHeroSection OnPickHero Mage", "SelectHeroSection OnUnlockClick", "wait 2");
        Assert.False(AccountState.HeroIsLocked(HeroType.Mage));
        Assert.NotNull(GameServer.AccountHero(HeroType.Mage));

        Tap("SelectHeroSection OnConfirmClick", "wait 2", "ChooseHeroMenu OnPlayClick", "wait 3");
        Assert.Equal(GameServer.AccountHero(HeroType.Mage).Id, GameServer.AccountLeaderId);
        Assert.Equal("HomeScene", Host.CurrentScene);
    }

    [Fact]
    public void FacebookAndXboxLoginReportTheirSignInFailure()
    {
        AccountState.Progress.Tutorial = true;
        Host.LoadScene("Intro");
        Host.Wait(8);

        foreach (string button in new[] { "OnLoginFacebookClick", "OnLoginXboxClick" })
        {
            Tap("LoginSection " + button, "wait 2");
            Assert.Equal("Could not sign in to the social network.", Alert.text.text);
            Assert.False(PhotonNetwork.connected);
            Assert.True(Menu.loginSection.activeSelf);
            AlertManager.HideAlert();
        }
    }

    [Fact]
    public void LogoutReturnsToTheLoginSection()
    {
        LogInAsNewPlayer();

        Tap("ChooseHeroMenu OnLogoutClick", "wait 2");

        Assert.False(PhotonNetwork.connected);
        Assert.True(Menu.loginSection.activeSelf);
        Assert.Equal(0, AccountState.UserInfo.Id);
        Assert.False(CredentialsManager.Instance.ActiveCredentials.IsLoggedIn);
    }

    [Fact]
    public void ADroppedConnectionIsRetriedThenTheReconnectAlertShows()
    {
        LogInAsNewPlayer();

        for (int drop = 1; drop <= 3; drop++)
        {
            PhotonNetwork.Disconnect();
            Host.Wait(3);
            Assert.Contains("Reconnect attempt " + drop, Log.ToString());
            Assert.True(PhotonNetwork.connected);
            Assert.NotNull(PhotonNetwork.room);
        }
        PhotonNetwork.Disconnect();
        Host.Wait(3);

        Assert.False(PhotonNetwork.connected);
        Assert.Equal("Connection error", Alert.header.text);
        Assert.Equal("The connection to the server was lost.", Alert.text.text);
    }

    // ---------- rules ----------

    [Fact]
    public void EachOperationIsRegisteredOnceUnderItsCode()
    {
        var operations = new Operations();
        var ops = typeof(Operations).GetProperties().Where(p => typeof(BaseOperation).IsAssignableFrom(p.PropertyType))
            .Select(p => (BaseOperation)p.GetValue(operations)).ToList();

        Assert.Equal(ops.Count, ops.Select(op => op.Code).Distinct().Count());
        foreach (var op in ops)
        {
            BaseOperation registered;
            Assert.True(operations.TryGetOperation(op.Code, out registered), op.GetType().Name);
            Assert.Same(op, registered);
        }
    }

    [Fact]
    public void AFailingReturnCodeReachesTheFailCallbackAndAMissingValueIsRefused()
    {
        var sendRequest = BaseOperation.RequestAction;
        BaseOperation.RequestAction = (code, parameters, encrypt) => true;
        try
        {
            var op = new Operations().ChangeHeroOp;
            int handled = 0;
            short failed = 0;
            op.SendRequest(r => handled++, new ChangeHeroRequest(111), code => failed = code);
            op.OnOperationResponse(new CustomOperationResponse(op.Code, (short)CustomErrorCode.OperationInvalid, new Dictionary<byte, object>()));
            Assert.Equal(0, handled);
            Assert.Equal((short)CustomErrorCode.OperationInvalid, failed);

            // an Ok answer without the heroes the response must hold
            var refused = Assert.ThrowsAny<System.Exception>(() => op.OnOperationResponse(new CustomOperationResponse(op.Code, 0, new Dictionary<byte, object>())));
            Assert.Contains("Not optional value not found", refused.GetBaseException().Message);
            Assert.Equal(0, handled);
        }
        finally { BaseOperation.RequestAction = sendRequest; }
    }

    [Fact]
    public void ChangedPropertiesAreAppliedToTheAccount()
    {
        AccountState.UserInfo.Funds = new Funds(100, 50, 0);
        AccountState.UserInfo.ReputationAmount = 10;

        PhotonPeerListener.Instance.UpdateChangedProperties(new ChangePropertiesDTO(new Dictionary<byte, object>
        {
            { 100, 25 }, { 99, -20 }, { 98, 5 }, { 71, (byte)7 },
        }));

        Assert.Equal(125, AccountState.UserInfo.Funds.Gold);
        Assert.Equal(30, AccountState.UserInfo.Funds.Crystal);
        Assert.Equal(15, AccountState.UserInfo.ReputationAmount);
        Assert.Equal(7, AccountState.RandomSeed);
    }

    [Fact]
    public void UserInfoIsReadIntoTheAccount()
    {
        var sent = new UserResponseData { Id = 42, PartyName = "Known", Gold = 700, Crystal = 33, Teeth = 2, HeroId = 4213, LevelProgress = 5, Reputation = 9, HealthPotionCount = 4 };

        AccountState.UserInfo.SetResponceData(UserResponseData.Deserialize(sent.Serialize()));

        Assert.Equal(42, AccountState.UserInfo.Id);
        Assert.Equal("Known", AccountState.UserInfo.PartyName);
        Assert.Equal(new Funds(700, 33, 2).ToString(), AccountState.UserInfo.Funds.ToString());
        Assert.Equal(4213, AccountState.UserInfo.HeroId);
        Assert.Equal(9, AccountState.UserInfo.ReputationAmount);
        Assert.Equal(4, (int)AccountState.UserInfo.HealthPotions);
        Assert.Equal(5, (short)AccountState.UserInfo.FinishedLevel);
    }

    [Fact]
    public void PartyNameRules()
    {
        Autobanning.LoadBannedWords();
        Autobanning.LoadProhibitedIDs();

        Assert.Equal(UserHelper.ErrorCode.None, UserHelper.IsValidUsername("Brave Ones"));
        Assert.Equal(UserHelper.ErrorCode.Length, UserHelper.IsValidUsername(""));
        Assert.Equal(UserHelper.ErrorCode.Length, UserHelper.IsValidUsername("ab"));
        Assert.Equal(UserHelper.ErrorCode.Length, UserHelper.IsValidUsername("abcdefghijklm"));
        Assert.Equal(UserHelper.ErrorCode.Format, UserHelper.IsValidUsername(" Brave"));
        Assert.Equal(UserHelper.ErrorCode.Format, UserHelper.IsValidUsername("Brave!"));
        Assert.Equal(UserHelper.ErrorCode.Reserved, UserHelper.IsValidUsername("Admin"));
        Assert.Equal(UserHelper.ErrorCode.Banned, UserHelper.IsValidUsername("BigShit"));
    }
}
