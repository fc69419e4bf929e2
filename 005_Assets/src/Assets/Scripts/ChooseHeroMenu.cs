/*
 * Runs the start menu scene. It checks for internet, joins the home room or shows the login
 * section, then rebuilds the hero models and switches between the login, name entry, leader
 * choice, social connect and main menu sections through sceneState. UpdateHeroData is where
 * successful connections end up, and it picks the section from the saved NameChosen and
 * HeroTypeChosen flags. Leader changes go through static methods that send a change-hero request
 * and keep one pending callback. The static state field makes finishing a hero choice load another
 * scene instead of returning to the main menu.
 */
using System.Collections.Generic;
using Common.Resources;
using Common.Types;
using ExitGames.Client.Photon;
using UnityEngine;
using Common;
using Common.Operations.RequestAndResponse;
using Common.Operations;
using Common.Helpers;
using Obravel.Operations.CustomOperations;
using Obravel.Extentions.Unity3d;
using Obravel.Logger;

public class ChooseHeroMenu : MonoBehaviour
{
    private enum State
    {
        Initial = 0,
        ServerSelection,
        LoginMenu,
        ChangeName,
        ChooseLeader,
        SocialConnectMenu,
        MainMenu,
    }

    private enum ConnectionState
    {
        Idle,

        Logout,
        Disconnecting,
        StartConnection,
        ServerConnecting,
        CheckRoom,
        JoiningRoom,
        RequestingUserInfo,
        RequestingAccountProgress,
        GettingFacebookFriends,
        UpdatingFacebookFriends,
        Ready,
        Failed
    }

    /// <summary>
    /// Read by IsChooseLeader and OnPlayClick and reset to Normal in OnDestroy, so a choose-leader
    /// request lasts only for one visit to this scene.
    /// </summary>
    public static MainMenuState state;
    public static bool leaderChanged;
    public static UserAuthStateType userAuthStateType;
    public static bool IsChooseLeader
    {
        get
        {
            return state == MainMenuState.ChooseLeader || state == MainMenuState.ChooseLeaderCastle;
        }
    }

    public ConnectSession connectSession;
    public GameObject enterNameScreen;
    public GameObject partyHeroesBlock;
    public GameObject loginSection;
    public SelectHeroSection selectHeroSection;
    public SocialConnectSection socialConnectSection;
    public RegionSelectMenu regionSelectMenu;

    [SerializeField]
    private StartMenuSectionUI _mainScreenUi;
    [SerializeField]
    private StartMenuSectionUI _mainScreenUiXbox;
    /// <summary>
    /// Assigned from _mainScreenUi in Start; the section methods dereference it, so none of them
    /// may run before Start.
    /// </summary>
    private StartMenuSectionUI MainScreenUi;
    public Transform heroCenterPosition;
    public Transform heroLeftPosition;
    public BaseUnit[] units;

    [HideInInspector]
    public GameObject heroObject;
    private GameObject prevSelectHero;

    private State sceneState;
    /// <summary>
    /// Written during the reconnect and friend-sync steps; OnFBFriendsUpdate reads it to ignore a
    /// friends reply that no longer matches UpdatingFacebookFriends.
    /// </summary>
    private ConnectionState connectionState;

    /// <summary>
    /// Static, so the hero picked here survives scene reloads; it starts as Any and is refreshed
    /// from the current hero in UpdateHeroData once a type has been chosen.
    /// </summary>
    private static HeroType selectedType = HeroType.Any;
    /// <summary>
    /// Holds only one pending change-hero callback; a second confirm before the reply replaces the
    /// first, which is then never called.
    /// </summary>
    private static System.Action<bool> _onHeroChanged;

    /// <summary>
    /// Time scale is forced back to unpaused normal speed before the menu builds, and the escape
    /// handler added here is removed in OnDestroy.
    /// </summary>
    void Start()
    {
        AccountState.isNetwork = true;
        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

        MainScreenUi = _mainScreenUi;
        MainScreenUi.UpdateSocialBonusSection();

        InputManager.onEscapeButtonDelegate += OnEscapeActions;

        StartConnectIfCan();
    }

    private void StartConnectIfCan()
    {
        // The check is asynchronous; with no connection the alert's Reconnect button calls this
        // method again, so the check repeats until it succeeds or the player closes the
        // application.
        Connection.Instance.HaveInternetConnection((r) =>
        {
            if (r)
            {
                Connect();
            }
            else
            {
                AlertManager.ShowAlert(
                    Language.Get("Errors:Connection.Title"),
                    AlertManager.ConnectErrorText(CustomErrorCode.GeneralConnectionFailure),
                    new DelegateButton.ButtonAction[] { ExitGame, StartConnectIfCan },
                    new string[] {Language.Get("General:CloseApplication.Title"), Language.Get("Errors:Connection.Button.Reconnect")}, OnClickSound.SoundType.Click);
            }
        });
    }

    /// <summary>
    /// Three paths: an existing Photon connection rejoins the home room and goes to
    /// ChangeHeroSection; no connection and no login shows the login section; a stored login
    /// connects and goes straight to UpdateHeroData. Both connect paths report failure through
    /// OnFail, whose Reconnect button calls Connect again.
    /// </summary>
    private void Connect()
    {
        if (PhotonNetwork.connected)
        {
            Connection.Instance.ConnectToRoom(HomeGameManager.HomeRoomName, ChangeHeroSection, OnFail, Connection.RoomType.Offline, LoginInfoKind.Guest);
        }
        else
        {
            if (CredentialsManager.Instance.ActiveCredentials.IsLoggedIn == false)
            {
                ShowLoginSection();
            }
            else
            {
                Connection.Instance.ConnectToRoom(HomeGameManager.HomeRoomName, UpdateHeroData, OnFail, Connection.RoomType.Offline, LoginInfoKind.Guest);
            }
        }
    }

    private void ChangeHeroSection()
    {
        HideLoading();
        UpdateHeroData();
        
        // UpdateHeroData has already chosen a section from the saved flags; this replaces it with
        // leader selection when state asks for it.
        if (IsChooseLeader)
        {
            ShowChooseLeader();
        }
    }

    private void OnFail()
    {
        HideLoading();
        AlertManager.ShowAlert(Language.Get("Errors:Connection.Title"),
            AlertManager.ConnectErrorText(CustomErrorCode.GeneralConnectionFailure),
            new DelegateButton.ButtonAction[] { ExitGame, Connect },
            new string[] { Language.Get("General:CloseApplication.Title"), Language.Get("Errors:Connection.Button.Reconnect") }, OnClickSound.SoundType.Click);
    }

    private void OnDestroy()
    {
        state = MainMenuState.Normal;
        InputManager.onEscapeButtonDelegate -= OnEscapeActions;
    }

    /// <summary>
    /// Hide all section.
    /// </summary>
    private void HideAllSection()
    {
        loginSection.SetActive(false);
        enterNameScreen.SetActive(false);
        partyHeroesBlock.SetActive(false);
        selectHeroSection.gameObject.SetActive(false);
        MainScreenUi.Show(false);
        socialConnectSection.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the login section.
    /// </summary>
    private void ShowLoginSection()
    {
        Statistics.AddFlurryEvent("Choose Hero Menu Show Login");
        Statistics.AddFunnelEvent("Choose Hero Menu Show Login");

        sceneState = State.LoginMenu;
        HideAllSection();
        loginSection.SetActive(true);

        // Shows the hero type last used on this device behind the login form.
        PickHero(AccountState.LocalSettings.DeviceUserLastHeroType);
    }

    /// <summary>
    /// Shows the enter name.
    /// </summary>
    private void ShowEnterName()
    {
        Statistics.AddFlurryEvent("Choose Hero Menu Enter Name");
        Statistics.AddFunnelEvent("Choose Hero Menu Enter Name");

        sceneState = State.ChangeName;
        HideAllSection();
        enterNameScreen.SetActive(true);
        partyHeroesBlock.SetActive(true);

        PickHero(HeroType.Any);
    }

    /// <summary>
    /// Shows the choose leader.
    /// </summary>
    public void ShowChooseLeader()
    {
        Statistics.AddFlurryEvent("Choose Hero Menu Choose Leader");
        Statistics.AddFunnelEvent("Choose Hero Menu Choose Leader");

        sceneState = State.ChooseLeader;
        HideAllSection();
        selectHeroSection.gameObject.SetActive(true);

        // Passes whether a hero type was chosen before, which decides the cancel button state.
        selectHeroSection.ShowCancelButton(AccountState.LocalSettings.HeroTypeChosen);

        ShowAlertCanIfUnlockCharacter();

        // The hero is picked after the sections are switched, so the selected model is the one
        // moved to the center position below.
        PickHero(selectedType);
        selectHeroSection.UpdateSelection();
        MoveHeroToLocation(heroCenterPosition);
    }

    /// <summary>
    /// Shows the social connect menu.
    /// </summary>
    public void ShowSocialConnectMenu()
    {
        Statistics.AddFlurryEvent("Choose Hero Menu Connect Menu");
        Statistics.AddFunnelEvent("Choose Hero Menu Connect Menu");

        sceneState = State.SocialConnectMenu;
        HideAllSection();
        MainScreenUi.Show(true);
        socialConnectSection.gameObject.SetActive(true);
        socialConnectSection.UpdateInterface(LoginInfoKind.Facebook);
    }

    /// <summary>
    /// Sets the state and update view.
    /// </summary>
    /// <param name="newState">New state.</param>
    private void SetStateAndUpdateView(State newState)
    {
        if (newState == State.MainMenu)
        {
            Statistics.AddFlurryEvent("Choose Hero Menu Play Button");
            Statistics.AddFunnelEvent("Choose Hero Menu Play Button");
        }

        Log.i("SetStateAndUpdateView {0} NameChosen={1} HeroTypeChosen={2}", newState, AccountState.LocalSettings.NameChosen, AccountState.LocalSettings.HeroTypeChosen);

        sceneState = newState;

        // Every section's visibility is derived from the new state, so one call fully replaces the
        // previous layout; the main screen UI is shared by MainMenu and SocialConnectMenu.
        loginSection.SetActive(sceneState == State.LoginMenu);
        enterNameScreen.SetActive(sceneState == State.ChangeName);
        partyHeroesBlock.SetActive(sceneState == State.ChangeName);
        selectHeroSection.gameObject.SetActive(sceneState == State.ChooseLeader);
        MainScreenUi.Show(sceneState == State.MainMenu || sceneState == State.SocialConnectMenu);
        socialConnectSection.gameObject.SetActive(sceneState == State.SocialConnectMenu);

        // Only the main menu picks a hero and refreshes the profile; any other state closes a
        // popup instead.
        if (sceneState == State.MainMenu)
        {
            PickHero(selectedType);
            UpdateLeaderInfo();
        }
        else
        {
            PopUpController.ClosePopUp();
        }
    }

    /// <summary>
    /// Shows the alert can if unlock character.
    /// </summary>
    private void ShowAlertCanIfUnlockCharacter()
    {
        // The alert appears only while the Mage is locked and can be unlocked for free at the
        // lowest default hero level, and it repeats on every entry to leader choice while that
        // holds.
        if (AccountState.HeroIsLocked(HeroType.Mage) && HeroHelper.CanBeUnlockedForFree(HeroType.Mage, AccountState.MinDefaultHeroesLevel))
        {
            AlertManager.ShowAlert(Language.Get("Screens:CharacterUnlocked.Confirm.Title"),
                Language.GetFormatted("Screens:CharacterUnlocked.Confirm.Message", EnumExtensions.GameType(HeroType.Mage)),
                new DelegateButton.ButtonAction[] { AlertManager.HideAlert },
                new string[] { Language.Get("General.OK") }, OnClickSound.SoundType.Click);
        }
    }

    /// <summary>
    /// Hides the loading.
    /// </summary>
    private void HideLoading()
    {
        AlertManager.HideLoadingAlert();
        SceneLoader.HideIfLoadingComplete();
    }

    private void Reconnect()
    {
        HideLoading();
        connectionState = ConnectionState.StartConnection;
    }

    private void CancelReconnect()
    {
        AlertManager.HideAlert();
        connectSession.Logout(null);
        connectionState = ConnectionState.Failed;
    }

    /// <summary>
    /// Updates the hero data.
    /// </summary>
    public void UpdateHeroData()
    {
        HideLoading();
        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

        // UpdateEquipment clears heroObject and prevSelectHero and hides every unit, so it must
        // run before any PickHero below.
        UpdateEquipment();
        Log.i("AccountState name {0}", AccountState.UserInfo.PartyName);

        if (AccountState.LocalSettings.HeroTypeChosen)
        {
            // A missing current hero falls back to AxeMan.
            selectedType = AccountState.CurrentHero == null ? HeroType.AxeMan : AccountState.CurrentHero.Type;
        }

        // The hero shown follows the section that was open before this refresh; the section itself
        // is decided afterwards.
        if (sceneState == State.ChangeName)
        {
            PickHero(HeroType.Any);
        }
        else if (sceneState == State.ChooseLeader)
        {
            selectHeroSection.UpdateSelection();
        }
        else
        {
            PickHero(selectedType);
            StartSelectionAnimation();
            UpdateLeaderInfo();
        }

        // Example: with NameChosen true and HeroTypeChosen false the view switches to
        // ChooseLeader; with both true it becomes MainMenu and the Play statistics events are
        // sent.
        if (AccountState.LocalSettings.NameChosen == false)
        {
            ShowEnterName();
        }
        else
        {
            SetStateAndUpdateView(AccountState.LocalSettings.HeroTypeChosen ? State.MainMenu : State.ChooseLeader);
        }
    }

    private void OnFBGetFriendsInGame(List<string> friendsInGame, string error)
    {
        Log.w("Delegate return {0}, {1}.", friendsInGame, error);

        // A friends lookup error still completes the connection, just without syncing friends.
        if (error != null)
        {
            OnConnectSuccess();
            return;
        }

        connectionState = ConnectionState.UpdatingFacebookFriends;

        CustomNetwork.Operations.UpdateSocialFriendsOp.SendRequest(OnFBFriendsUpdate, new UpdateSocialFriendsRequest(friendsInGame.ToArray()), UpdateSocialFriendsFail);
    }

    private void UpdateSocialFriendsFail(short returnCode)
    {
        Log.w("OnFBFriendsUpdated return fail code {0}.", returnCode);

        // Completes without the social bonus alert, then shows the server error for the returned
        // code.
        OnConnectSuccess(false);
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode);
    }

    private void OnFBFriendsUpdate(UpdateSocialFriendsResponse response)
    {
        Log.w("OnFBFriendsUpdated return {0}.", connectionState);

        // Ignores a late reply once the connection has moved past the friend sync step, for
        // example after UpdateSocialFriendsFail set it to Ready.
        if (connectionState != ConnectionState.UpdatingFacebookFriends)
        {
            return;
        }

        OnConnectSuccess();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            TimeScaleManager.Pause(false);
            TimeScaleManager.SetScale(1f);
            TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
        }
    }

    /// <summary>
    /// Raises the connect success event.
    /// </summary>
    /// <param name="canShowAlert">Last param for check regardless alert.</param>
    private void OnConnectSuccess(bool canShowAlert = true)
    {
        connectionState = ConnectionState.Ready;

        // Recorded on every successful connect, including ones where the friend sync failed.
        AccountState.LocalSettings.LoggedInOnce = true;

        HideLoading();
        // The bonus alert needs a new user, a received social bonus and canShowAlert;
        // UpdateSocialFriendsFail passes false.
        if (userAuthStateType == UserAuthStateType.NewUser && CredentialsManager.Instance.SocialBonusReceived && canShowAlert)
        {
            CredentialsManager.ShowConnectBonusAlert(LoginInfoKind.Facebook, null);
        }

        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
    }

    /// <summary>
    /// Raises the server select event.
    /// </summary>
    public void OnServerSelect()
    {
    }

    /// <summary>
    /// Raises the hero selection cancel event.
    /// </summary>
    /// <param name="currentSelectedType">Current selected type.</param>
    public void OnHeroSelectionCancel(HeroType currentSelectedType)
    {
        // The passed type is ignored; cancelling always reports that the leader did not change.
        OnHeroSelectionComplete(false);
    }

    /// <summary>
    /// Static so it can run without this menu: stores the callback and type, resolves the hero ID
    /// and sends the request, then shows either the full scene loader or a loading alert with a
    /// timeout of 30.
    /// </summary>
    public static void OnHeroSelectionConfirm(HeroType currentSelectedType, System.Action<bool> onHeroChanged, bool screenLoader = true)
    {
        _onHeroChanged = onHeroChanged;

        selectedType = currentSelectedType;
        long newHeroId = AccountState.GetHeroIdByType(selectedType);

        CustomNetwork.Operations.ChangeHeroOp.SendRequest(OnChangeHeroHandler, new ChangeHeroRequest(newHeroId), OnChangeHeroFail);
        if (screenLoader)
        {
            SceneLoader.Show();
        }
        else
        {
            AlertManager.ShowLoadingAlert(timeout: 30);
        }
    }

    private static void OnChangeHeroHandler(ChangeHeroResponse response)
    {
        AlertManager.HideLoadingAlert();

        // The account is refreshed from the response before the ID is looked up again and set as
        // leader, so the leader refers to the updated hero list.
        AccountState.UpdateReceivedHeroes(response.Heroes, response.Inventory);
        long newHeroId = AccountState.GetHeroIdByType(selectedType);
        AccountState.SetLeader(newHeroId);

        // This log line indexes Party[0] and Party[1], so the new current hero's party must hold
        // at least two members.
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Change leader to {0} with party member1 {1} and party member2 {2}.", newHeroId, AccountState.CurrentHero.Party[0].Id, AccountState.CurrentHero.Party[1].Id);

        if (!AccountState.LocalSettings.HeroTypeChosen)
        {
            AccountState.LocalSettings.HeroTypeChosen = true;
        }

        // The callback is cleared after one call, so each confirm gets at most one result.
        if (_onHeroChanged != null)
        {
            _onHeroChanged(true);
            _onHeroChanged = null;
        }
    }

    private static void OnChangeHeroFail(short returnCode)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Change leader failed with code {0}.", returnCode);

        SceneLoader.HideIfLoadingComplete();

        if (_onHeroChanged != null)
        {
            _onHeroChanged(false);
            _onHeroChanged = null;
        }
    }

    /// <summary>
    /// Raises the hero selection complete event.
    /// </summary>
    /// <param name="typeChanged">If set to <c>true</c> type changed.</param>
    public void OnHeroSelectionComplete(bool typeChanged)
    {
        // In choose-leader mode the result is stored in the static leaderChanged and OnPlayClick
        // loads the next scene; otherwise the menu returns to MainMenu.
        if (IsChooseLeader)
        {
            leaderChanged = typeChanged;
            OnPlayClick();
            return;
        }

        SetStateAndUpdateView(State.MainMenu);
    }

    /// <summary>
    /// Pick the hero.
    /// </summary>
    /// <param name="type">Type.</param>
    private void PickHero(HeroType type)
    {
        var prevHeroObject = heroObject;

        // EnumExtensions.GameObject maps the type to a scene object; the null checks below allow
        // it to return null.
        heroObject = EnumExtensions.GameObject(type);

        // HeroRotate is switched only when the object changes, so picking the same hero again
        // leaves it untouched.
        if (prevHeroObject != heroObject)
        {
            if (prevHeroObject != null) { prevHeroObject.GetComponent<HeroRotate>().SetAvailable(false); }
            if (heroObject != null) { heroObject.GetComponent<HeroRotate>().SetAvailable(true); }
        }
    }

    /// <summary>
    /// Raises the pick hero event.
    /// </summary>
    /// <param name="type">Type.</param>
    public void OnPickHero(HeroType type)
    {
        PickHero(type);
        StartSelectionAnimation();
        MoveHeroToLocation(heroCenterPosition);
    }

    /// <summary>
    /// Starts the selection animation.
    /// </summary>
    private void StartSelectionAnimation()
    {
        if (heroObject == null)
        {
            return;
        }

        // Animates the first hero after UpdateEquipment cleared prevSelectHero, or a hero
        // different from the last animated one; the same hero returns here, including the timed
        // repeat when no other hero was picked meanwhile.
        if (prevSelectHero == null)
        {
            prevSelectHero = heroObject;
        }
        else if (prevSelectHero == heroObject)
        {
            return;
        }

        prevSelectHero = heroObject;

        var selectHeroScript = heroObject.GetComponent<SelectHeroAnimator>();

        if (selectHeroScript == null)
        {
            return;
        }

        var animationRunner = selectHeroScript.animationRunner;

        if (animationRunner == null)
        {
            return;
        }

        animationRunner.InterruptDelaingPlay();

        // Plays idleUI once and queues the regular idle animation to start after idleUI's
        // duration; heroes without idleUI are neither animated nor rescheduled.
        if (animationRunner.HasAnimation("idleUI"))
        {
            animationRunner.Play("idleUI");
            animationRunner.Play(animationRunner.idleAnimationName, animationRunner.AnimationDuration("idleUI"));
        }
        else
        {
            return;
        }

        // CancelInvoke keeps at most one pending call; Invoke takes seconds, so with a 2 second
        // idleUI the next call comes 17 seconds later.
        CancelInvoke("StartSelectionAnimation");
        Invoke("StartSelectionAnimation", animationRunner.AnimationDuration("idleUI") + 15);
    }

    /// <summary>
    /// Raises the connect section close event.
    /// </summary>
    public void OnConnectSectionClose()
    {
        SetStateAndUpdateView(State.MainMenu);
    }

    /// <summary>
    /// Raises the change click event.
    /// </summary>
    public void OnChangeClick()
    {
        ShowChooseLeader();
    }

    /// <summary>
    /// Raises the play click event.
    /// </summary>
    private void OnPlayClick()
    {
        // ChooseLeaderCastle leads to the Castle scene, every other state to HomeScene.
        SceneLoader.LoadScene(state == MainMenuState.ChooseLeaderCastle ? "Castle" : "HomeScene");
    }

    /// <summary>
    /// Raises the social connect click event.
    /// </summary>
    private void OnSocialConnectClick()
    {
        ShowSocialConnectMenu();
    }

	void OnLogoutClick() 
	{
        Connection.Instance.Disconnect(OnDisconnect);
	}

	void OnDisconnect()
	{
		// Clears the room name, credentials and account in that order before returning to the
		// login section.
		HomeGameManager.ClearRoomName();
		CredentialsManager.Instance.LogoutAll();
		AccountState.OnLogout();
		ShowLoginSection();
	}

    /// <summary>
    /// Updates the leader info.
    /// </summary>
    private void UpdateLeaderInfo()
    {
        MainScreenUi.UpdateProfile();
        MoveHeroToLocation(heroLeftPosition);
    }

    /// <summary>
    /// Moves the hero to location.
    /// </summary>
    /// <param name="transform">Transform.</param>
    private void MoveHeroToLocation(Transform transform)
    {
        if (heroObject == null)
        {
            return;
        }

        // Both tweens take 0.5 seconds, moving and turning the hero to match the target transform.
        iTween.MoveTo(heroObject, transform.position, 0.5f);
        iTween.RotateTo(heroObject, transform.rotation.eulerAngles, 0.5f);
    }

    private void UpdateEquipment()
    {
        heroObject = null;
        prevSelectHero = null;

        // Each element of units must be a BaseUnitCharacter, since the foreach casts to that type.
        foreach (BaseUnitCharacter unit in units)
        {
            var view = AccountState.GetHeroViewByType(unit.GetHeroType());

            // Units without account data keep their current level and equipment.
            if (view != null)
            {
                unit.SetLevel(view.Level);

                unit.UnequipWings(true, true);
                Inventory.UpdateEquipment(view.HeroInventory, unit);
            }

            // Every unit ends hidden at its local origin, whether or not it had account data.
            unit.gameObject.SetActive(false);
            unit.transform.localPosition = Vector3.zero;
        }

        selectHeroSection.UpdateItemsLevel();
        selectHeroSection.UpdateHeroBlock();
    }

    /// <summary>
    /// Raises the escape actions event.
    /// </summary>
    void OnEscapeActions()
    {
        // Escape priority: a hero selection that handles its own cancel, then the social connect
        // section, and only then the quit confirmation.
        if (selectHeroSection.gameObject.activeSelf)
        {
            if (selectHeroSection.CancelSelection())
            {
                return;
            }
        }

        if (socialConnectSection.gameObject.activeSelf)
        {
            OnConnectSectionClose();
            return;
        }

        string key = "CloseApplication.";
        AlertManager.ShowAlert(Language.Get(key + "Title"), Language.Get(key + "Message"),
                               new DelegateButton.ButtonAction[] { ExitGame, AlertManager.HideAlert },
                               new string[] { Language.Get("General.Yes"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click);
    }

    private void ExitGame()
    {
        Application.Quit();
    }
}
