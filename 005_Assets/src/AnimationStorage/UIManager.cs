/*
 * Runs the game's NGUI front end through a UIManager singleton that survives scene loads, lazily
 * instantiates prefabs from Resources (main UI, HUD root, notification, tutorial scroll, private
 * messages) under the GUI camera, and hands screen, popup and leader-change requests to other
 * controllers. HeroData builds a hero view from three kinds of response or transfer objects, or as
 * an offline default, unpacking three skill levels from one decimal-packed integer and caching its
 * level and party lookups. Each BaseAnimationEffect registers itself in Start with the
 * BaseUnitAnimationRunner found on its object or below it. From then on, every clip that runner
 * plays stops the effects started for the previous clip and starts those whose animationNames list
 * the new clip.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Common.Types;
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Obravel.Storage.Unity3d;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.Data;
using Common;

/// <summary>
/// Only the first instance to wake keeps the static reference; later copies destroy themselves in
/// Awake, so static helpers always act on that first object.
/// </summary>
public class UIManager : MonoBehaviour
{
	
	#region Singleton
	private static UIManager instance;
	public static UIManager Instance
	{
        get
		{
            return instance;
        }
    }
	#endregion Singleton


	/// <summary>
	/// Default parent for objects added through AddUIObjectScaled once the singleton exists.
	/// </summary>
	public Camera guiCamera;

	#region Values
	/// <summary>
	/// Both are created together on the first ShowNotification call and become null again after
	/// DisableNotificationUI destroys the object.
	/// </summary>
	[HideInInspector]
	public GameObject notificationUI;
	[HideInInspector]
	public UILabel notificationLabel;
	#endregion Values
	#region GameObjects

	/// Ui blocks available for showing.
	public enum UIBlocks
	{
		MainUI,
		Notification
	}
	#endregion GameObjects
	#region Prefabs
	private GameObject dialogPanelPrefab;
	/// <summary>
	/// Loaded from Resources on first access and cached; later reads reuse the same prefab
	/// reference.
	/// </summary>
	public GameObject DialogPanelPrefab
	{
		get
		{
			if (dialogPanelPrefab == null)
			{
				dialogPanelPrefab = (GameObject) Resources.Load("DialogPanel", typeof(GameObject));
			}
			return dialogPanelPrefab;
		}
	}
	#endregion Prefabs
	#region 2d components
	#endregion 2d components
	#region Sounds
	#endregion Sounds
	#region Constructors
	#endregion Constructor
	#region Functions
	public GameObject fullScreenMana;
	public GameObject fullScreenBlood;
	/// <summary>
	/// Created on demand by GetTutorialScroll; IsTutorialScrollVisible and CloseTutorialScroll read
	/// this field directly and never create it.
	/// </summary>
	TutorialScroll tutorialScroll;
	public TutorialScroll GetTutorialScroll()
	{
		if (tutorialScroll == null)
		{
			// The scroll is parented to the alert camera rather than the GUI camera, and then
			// moved 20 units further along z than the prefab's own position.
			GameObject scrollObject = AddUIObjectScaled((GameObject) Resources.Load("TutorialScroll", typeof(GameObject)), AlertManager.GetAlertCamera().gameObject);
			tutorialScroll = scrollObject.GetComponent<TutorialScroll>();
			tutorialScroll.transform.localPosition += new Vector3(0,0, -20);
		}
		return tutorialScroll;
	}

	private void Awake()
	{
		// The instance == this check lets Awake run again on the surviving object without
		// destroying it.
		if(instance == null || instance == this)
		{
            instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Filled lazily by TheMainUI through LoadMainUI.
	/// </summary>
	[HideInInspector]
#pragma warning disable 169
	private MainUI mainUI;
#pragma warning restore 169

	/// <summary>
	/// Destroying the main UI on each level load makes the next TheMainUI access build a fresh
	/// copy, because Unity compares a destroyed object equal to null.
	/// </summary>
	void OnLevelWasLoaded(int lvl)
	{
		if(mainUI != null) {
			Destroy(mainUI.gameObject);
		}
	}

	/// <summary>
	/// Returns null when no UIManager exists; otherwise loads the main UI on the first call after
	/// startup or after a level load.
	/// </summary>
	public static MainUI TheMainUI
	{
		get {
			if(instance != null) {
				if(instance.mainUI == null) {
					instance.LoadMainUI();
				}
				return instance.mainUI;
			}
			return null;
		}
	}

	/// <summary>
	/// The HUD prefab is instantiated only while HUDRoot.instance is null, so repeated calls add no
	/// second copy.
	/// </summary>
	public static void AddHUDRoot()
	{
		if(HUDRoot.instance == null)
		{
			GameObject hudRoot = (GameObject) Resources.Load("HUD");
			GameObject hudRootNGUI = AddUIObjectScaled(hudRoot);
			hudRootNGUI.transform.localPosition = new Vector3(0, 0, -5);
		}
	}

	/// <summary>
	/// Parent is picked in order: the given parent, then the singleton's guiCamera, then whichever
	/// camera renders the "GUI" layer when no singleton exists yet.
	/// </summary>
	public static GameObject AddUIObjectScaled(GameObject objPrefab, GameObject parent = null)
	{
		if (parent == null) {
			if (instance == null) {
				parent = UICamera.FindCameraForLayer(LayerMask.NameToLayer("GUI")).gameObject;
			} else {
				parent = instance.guiCamera.gameObject;
			}
		}

		GameObject go = NGUITools.AddChild(parent, objPrefab);
		if (go != null) {
			// Optional component: when present, its scale is adjusted for the current platform
			// right after instantiation.
			PlatformSpecifics scaler = go.GetComponent<PlatformSpecifics>();
			if (scaler != null) {
				scaler.ApplyLocalScale(Platforms.platform);
			}
		}
		return go;
	}

	public static bool IsInteractiveViewVisible {
		get {
			// An alert counts only when it is not the loading alert, so a loading screen alone
			// does not make this true.
			if(AlertManager.IsVisible() && !AlertManager.IsLoadingAlertShown()) return true;
			if(ChatUI.IsVisible()) return true;
			if(PersonalMessagesUI.IsVisible()) return true;
			if(PopUpController.IsAnyPopupActive()) return true;
			if(IsTutorialScrollVisible()) return true;
			if (ScreenController.ScreenShows) return true;
			return false;
		}
	}

	/// <summary>
	/// Unlike IsInteractiveViewVisible, any visible alert counts here, the loading alert included.
	/// </summary>
	public static bool IsUIViewsActive {
		get {
			if(AlertManager.IsVisible()) return true;
			if(IsInteractiveViewVisible) return true;
			return false;
		}
	}

	/// <summary>
	/// Instantiates the MainUI prefab under the GUI camera and keeps its MainUI component for
	/// TheMainUI.
	/// </summary>
	protected void LoadMainUI()
	{
        GameObject mainUIPrefab = (GameObject)Resources.Load("MainUI", typeof(GameObject));
        GameObject mainUITemp = AddUIObjectScaled(mainUIPrefab);
		mainUI = mainUITemp.GetComponent<MainUI>();
    }
	
	/// <summary>
	/// Show Notification
	/// </summary>
	/// <param name='message'>
	/// Message.
	/// </param>
	/// <param name='time'>
	/// Time.
	/// </param>
	public void ShowNotification(string message, float time = 2.0f, float delay = 0f)
	{
		// The notification object is rebuilt here whenever DisableNotificationUI has destroyed the
		// previous one.
		if(notificationUI == null)
		{
			GameObject notificationUIPrefab = (GameObject) Resources.Load("NotificationUI", typeof(GameObject));
			notificationUI = AddUIObjectScaled(notificationUIPrefab);
			notificationLabel = notificationUI.GetComponentInChildren<UILabel>();
		}
		
		// Cancelling the pending destroy keeps an older notification's timer from removing the
		// object that is about to be reused; deactivating it lets the show step restart its alpha
		// tweens from hidden.
		CancelInvoke("DisableNotificationUI");
		notificationUI.SetActive(false);
		
		notificationLabel.text = message;
		CancelInvoke("ShowNotification");
		CancelInvoke("HideNotification");
		
		// Timeline example: time 2 and delay 0.5 show the text at 0.5 s, start fading at 2.5 s and
		// destroy the object at 2.9 s. A new call before then cancels all three steps and starts
		// over.
		Invoke("ShowNotification", delay);
		Invoke("HideNotification", delay + time);
		AlertManager.HideHUDText();
	}
	
	/// <summary>
	/// Activates the object and plays every TweenAlpha forward, inactive children included.
	/// </summary>
	private void ShowNotification()
	{
		notificationUI.SetActive(true);
		TweenAlpha[] alphas = notificationUI.GetComponentsInChildren<TweenAlpha>(true);
		foreach(TweenAlpha alpha in alphas) alpha.Play(true);
	}

	/// <summary>
	/// Plays the same tweens in reverse, then destroys the object 0.4 s later so the fade-out can
	/// finish first.
	/// </summary>
	private void HideNotification()
	{
		TweenAlpha[] alphas = notificationUI.GetComponentsInChildren<TweenAlpha>(true);
		foreach(TweenAlpha alpha in alphas) alpha.Play(false);

		Invoke("DisableNotificationUI", 0.4f);
	}
	private void DisableNotificationUI()
	{
		Destroy(notificationUI);
	}


	/// <summary>
	/// Returns null when OpenPopUp returns no object; otherwise starts the delayed result display
	/// and returns its component. ShowFightRevive and ShowFightDefeat follow the same pattern.
	/// </summary>
	public UIFightResult ShowFightResult(FightResultInfo info)
	{
		GameObject resultUI = PopUpController.OpenPopUp(Popups.FightResultUI, checkActive:true, permissionLayer: "GUI");
		if (resultUI != null) {
			resultUI.GetComponent<UIFightResult>().ShowResultWithDelay(info);
			return resultUI.GetComponent<UIFightResult>();
		}
		return null;
	}
	
	public UIFightRevive ShowFightRevive(FightResultInfo info)
	{
		GameObject reviveUI = PopUpController.OpenPopUp(Popups.FightReviveUI, checkActive: true, permissionLayer: "GUI");
		if (reviveUI != null) {
			reviveUI.GetComponent<UIFightRevive>().ShowResultWithDelay(info);
			return reviveUI.GetComponent<UIFightRevive>();
		}
		return null;
	}
	
	public UIFightDefeat ShowFightDefeat(FightResultInfo info)
	{
		GameObject defeatUI = PopUpController.OpenPopUp(Popups.FightDefeatUI, checkActive: true, permissionLayer: "GUI");
		if (defeatUI != null) {
			defeatUI.GetComponent<UIFightDefeat>().ShowResultWithDelay(info);
			return defeatUI.GetComponent<UIFightDefeat>();
		}
		return null;
	}
	
	/// <summary>
	/// Both level-progress setters go through TheMainUI, so the first call may instantiate the main
	/// UI.
	/// </summary>
	public void SetLevelProgressVisible(bool visible)
	{
		TheMainUI.levelProgressBar.gameObject.SetActive(visible);
	}

	public void SetLevelProgress(float progress)
	{
		TheMainUI.levelProgressBar.SetProgress(progress);
	}

	/// <summary>
	/// The main UI fades over 0.4 s, or at once when immediately is true. Hiding fades to 0.01
	/// alpha, not 0.
	/// </summary>
	public static void Fade(bool show, bool immediately = false)
	{
        var time = immediately? 0f : 0.4f;
		TweenAlpha.Begin(instance.mainUI.gameObject, time, show ? 1f : 0.01f);

		// The pause button and HUD are switched on only after the fade-in time, but switched off
		// with zero delay when hiding.
		instance.StartCoroutine(instance.ActivatePauseButton(show, show? time : 0f));
	}

	/// <summary>
	/// After the delay, sets the pause button and the HUD panel to the same active state.
	/// </summary>
	IEnumerator ActivatePauseButton(bool active, float delay) {
		yield return new WaitForSeconds(delay);
		TheMainUI.pauseButton.SetActive(active);
		instance.ActivateHUDRoot(active);
	}

	/// <summary>
	/// AddHUDRoot runs first so that HUDRoot.instance exists before its panel is enabled or
	/// disabled.
	/// </summary>
	public void ActivateHUDRoot(bool active)
	{
		AddHUDRoot();
		
		HUDRoot.instance.gameObject.GetComponent<UIPanel>().enabled = active;
	}

	/// <summary>
	/// Empties the avatar anchor and the abilities block and clears specials on the main UI.
	/// </summary>
	public void ClearHeroUI()
	{
		AnimationHelper.ClearChildren(TheMainUI.avatarsAnchor.transform);
		TheMainUI.ClearSpecials();
		AnimationHelper.ClearChildren(TheMainUI.abilitiesBlock.transform);
	}
	
	public HeroUIStats AddHeroIcon(BaseCharacter character, int index = -1)
	{
		var stats = TheMainUI.AddHeroIcon(character, index);

		return stats;
	}

	/// <summary>
	/// Destroys the character's stats object immediately, not at frame end, so the Reposition call
	/// that follows already lays out the remaining avatars without it.
	/// </summary>
	public void RemoveHeroIcon(BaseCharacter character)
	{
		DestroyImmediate(character.StatsManager.gameObject);
		TheMainUI.avatarsAnchor.Reposition();
	}

	public GameObject ShowProfile(params object[] idOrUnit)
	{
		return ScreenController.LoadScreen(NPC.ScreenNames.Profile, idOrUnit);
	}

	/// <summary>
	/// Sends the close-screen notification, shows a popup through PopUpController, unloads unused
	/// assets, then releases the screen.
	/// </summary>
	public void HideScreen()
	{
		DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnCloseScreen);
		PopUpController.ShowPopUp();
		Resources.UnloadUnusedAssets();
		ReleaseScreen();
	}

	/// <summary>
	/// Yes closes the current screen and runs Confirm; No has a null action and only dismisses the
	/// alert.
	/// </summary>
	private void ShowChangeHero()
	{
		AlertManager.ShowAlert(Language.Get("Screens:ChangeLeader.Confirm.Title"), Language.Get("Screens:ChangeLeader.Confirm.Message"),
			                       new DelegateButton.ButtonAction[2]{
				//Confirm
				()=>
				{
					ScreenController.Close();
					Confirm();
				},
				null
			},
			new string[2]{Language.Get("General.Yes"), Language.Get("General.No")},

			OnClickSound.SoundType.Click);
	}

	/// <summary>
	/// Only the first accepted change-leader quest is completed. Its success callback does the
	/// leader change, so the return skips the direct OnChangeLeader call further down.
	/// </summary>
	private void Confirm() {
		AlertManager.HideAlert();
		// finish local quests.
		foreach (var localQuest in AccountState.FindQuestsOfType<ChangeLeaderQuestModel>(Common.Types.QuestType.ChangeLeader)) {
			if (localQuest.IsAccepted) {
				SceneLoader.Show();
				Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", localQuest.Type);
				LocalQuestsBase.Complete(localQuest.LocalId, OnChangeLeader, OnFailLocalQuest);
				return;
			}
		}
		// Reached when no change-leader quest is accepted; the leader change then happens without
		// a quest request.
		OnChangeLeader();
	}

	private void OnFailLocalQuest() {
		Obravel.Logger.Log.e("OnFailLocalQuest");
	}

	/// <summary>
	/// Sets which leader-choice state the main menu opens in. In a castle the room is left first,
	/// and MainMenu loads from that callback.
	/// </summary>
	private void OnChangeLeader() {
		ChooseHeroMenu.state = AccountState.isCastle ? MainMenuState.ChooseLeaderCastle : MainMenuState.ChooseLeader;
		if (AccountState.isCastle) {
			Connection.Instance.LeaveRoom(() => {
				SceneLoader.LoadScene("MainMenu");
			});
		} else {
			SceneLoader.LoadScene("MainMenu");
		}
	}
	
	public void ShowScreen(NPC.ScreenNames name)
	{
		// The enum's default value only releases the screen and opens nothing.
		if (name == default(NPC.ScreenNames)) {
			ReleaseScreen();
			return;
		}
		switch (name) {
			case NPC.ScreenNames.ChangeHero:
				ShowChangeHero();
				break;
			case NPC.ScreenNames.Inventory:
			case NPC.ScreenNames.AlchemyShop:
		    case NPC.ScreenNames.WeaponShop:
			case NPC.ScreenNames.Tavern:
			case NPC.ScreenNames.ResourceShop:
			case NPC.ScreenNames.CraftSelectMenu:
			case NPC.ScreenNames.AbilityUnlock:
			case NPC.ScreenNames.CastleShop:
			case NPC.ScreenNames.RatingMenu:
			case NPC.ScreenNames.RatingList:
			case NPC.ScreenNames.Craft:
			case NPC.ScreenNames.Wings:
			case NPC.ScreenNames.EventsList:
			case NPC.ScreenNames.LegendaryChestShop:
			case NPC.ScreenNames.CrystalShop:
			case NPC.ScreenNames.FunScrollShop:
			case NPC.ScreenNames.CastleWeaponShop:
			case NPC.ScreenNames.GuardAreanaHolder:
				ScreenController.LoadScreen(name);
				break;
			// Names absent from this switch are ignored.
			case NPC.ScreenNames.None:
				HideScreen();
				break;
		}
	}

	/// <summary>
	/// Does nothing while the home tutorial is active; otherwise stops the hero's forced movement
	/// when a hero exists.
	/// </summary>
	private void ReleaseScreen()
	{
		if(HomeTutorialScript.IsActive) {
			return;
		}
		
		if (Hero.instance != null) {
			Hero.Unit.ForcePositionStop();
		}
	}

	/// <summary>
	/// HideHud and ShowHud toggle the pause button and the main UI object together.
	/// </summary>
	public void HideHud()
	{
		TheMainUI.pauseButton.SetActive(false);
		TheMainUI.gameObject.SetActive(false);
	}

	public void ShowHud()
	{
		TheMainUI.pauseButton.SetActive(true);
		TheMainUI.gameObject.SetActive(true);
	}

	/// <summary>
	/// Creates a new personal-messages window on each call and starts a chat with the given user.
	/// </summary>
	public void ShowPrivateMessageWindow(long userId, string userName)
	{
		GameObject privateMessagesPrefab = (GameObject) Resources.Load("PersonalMessages", typeof(GameObject));
		GameObject privateMessages = AddUIObjectScaled(privateMessagesPrefab);
		privateMessages.GetComponent<PersonalMessagesUI>().ChatWith(userId, userName, MessagesParentScreen.Other);
		
		privateMessages.transform.localPosition = new Vector3(0,0, -10);
	}

    /// <summary>
    /// Title and text are translated keys. The single step is wrapped in a TipsList and performed
    /// on the scroll returned by GetTutorialScroll, which creates the scroll if needed.
    /// </summary>
    public static void ShowTutorial(string titleKey, string textKey, string image, OnContinueButtonClicked onContinueButtonClicked = null)
	{
        var tutorial = new TutorialScroll.TutorialStep(Language.Get(titleKey), Language.Get(textKey), image);
		
        if (onContinueButtonClicked != null)
        {
            tutorial.onContinueButtonClicked += onContinueButtonClicked;
        }

		TipsList tips = new TipsList(UIManager.Instance.GetTutorialScroll(),
		                                 new TutorialScroll.TutorialStep[] { tutorial }
		                                 );
		tips.Perform();
	}
	
	/// <summary>
	/// Returns false without acting when the scroll is absent or inactive; otherwise asks the
	/// scroll to close and returns true.
	/// </summary>
	public static bool CloseTutorialScroll()
	{
		if(!IsTutorialScrollVisible()) {
			return false;
		}
		Instance.tutorialScroll.CloseScroll();
		return true;
	}
	
	public static bool IsTutorialScrollVisible()
	{
		// Checks activeSelf only, so a scroll whose own flag is active but whose parent is
		// inactive still counts as visible.
		if(Instance == null || Instance.tutorialScroll == null || !Instance.tutorialScroll.gameObject.activeSelf) return false;
		return true;
	}

	/// <summary>
	/// Reacts to three popup types; every other popup closes with no extra action.
	/// </summary>
	public void PopupClosed(Popups closedPopup) {
		switch (closedPopup) {
			case Popups.ActivePromotions:
				PromotionButton promotionButton = TheMainUI.promotionButton.GetComponentInChildren<PromotionButton>();
				if(promotionButton != null) promotionButton.UpdatePromotions();
				break;
			case Popups.AbilityUnlock:
				AlertManager.HideAlert();
				break;
			case Popups.QuestScreen:
				DelegateNotificationCenter.DefaultCenter.PostNotification(this, DelegateNotificationCenter.NotificationID.OnCloseScreen);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// OpenBag and CloseBag go through TheMainUI, which is null only when no UIManager instance
	/// exists.
	/// </summary>
	public void OpenBag()
	{
		if (TheMainUI != null)
			TheMainUI.bagButton.OpenBag ();
	}

	public void CloseBag()
	{
		if (TheMainUI != null)
			TheMainUI.bagButton.CloseBag ();
	}
	#endregion Functions

	// current size
	public Vector2 UIScreenSize
	{
		// Gives the screen size in UIRoot units. The half-scale factor builds a rectangle centred
		// on zero, and the full width and height are then measured across it.
		get
		{
			// locals
			Rect r = new Rect();
			
			// find manager
			UIRoot m = NGUITools.FindInParents<UIRoot>(gameObject);
			// Example: activeHeight 640 on a 2272x1280 screen gives scale 0.25, so the size is
			// 1136x640. With a UIRoot, height always comes out as activeHeight. Without one, scale
			// 0.5 returns the pixel size.
			float scale = (m != null) ? ((float)m.activeHeight / Screen.height) * 0.5f : 0.5f;
			
			// screen
			r.xMin = -((float)Screen.width) * scale;
			r.yMin = -((float)Screen.height) * scale;
			r.xMax = -r.xMin;
			r.yMax = -r.yMin;
			
			// done
			float width = r.xMax - r.xMin;
			float height = r.yMax - r.yMin;
			return new Vector2(width, height); 
		}
	}
}

/// <summary>
/// Identity rests on Id alone, through Equals and GetHashCode, while experience, skills and party
/// stay changeable after construction.
/// </summary>
[Serializable]
public class HeroData : HeroView
{
    #region Constructors
    /// <summary>
    /// Player and account fields are copied from the response, and a missing party becomes an empty
    /// array.
    /// </summary>
    public HeroData(HeroResponseData data)
	{
		Id = data.Id;
		Type = (HeroType)data.Type;
		Exp = data.Experience;
		AccountId = data.UserId;
		AccountName = data.PartyName;
		partyIds = data.Party ?? new long[0];

		// Skills are packed two decimal digits each. For example, 30205 gives 5, 2 and 3 for
		// skills 0, 1 and 2.
		skills[0] = (ObscuredByte)(data.Skills % 100);
		skills[1] = (ObscuredByte)((data.Skills / 100) % 100);
		skills[2] = (ObscuredByte)((data.Skills / 10000) % 100);

		List<InvGameItem> items = new List<InvGameItem>();
		foreach(ItemResponseData item in data.Inventory) {
			items.Add(new InvGameItem(item));
		}
		// The inventory is flagged as the current user's own only when the hero's account id
		// matches the logged-in user's id.
		HeroInventory = new Inventory(AccountId == AccountState.UserInfo.Id, items);
	}

	/// <summary>
	/// Same mapping as the first constructor, except each inventory entry is deserialized into
	/// ItemResponseData before being wrapped.
	/// </summary>
	public HeroData(Common.Operations.DataTransferObjects.HeroDTO dto) {
		Id = dto.Id;
		Type = (HeroType)dto.Type;
		Exp = dto.Experience;
		AccountId = dto.UserId;
		AccountName = dto.PartyName;
		partyIds = dto.Party ?? new long[0];

		skills[0] = (ObscuredByte)(dto.Skills % 100);
		skills[1] = (ObscuredByte)((dto.Skills / 100) % 100);
		skills[2] = (ObscuredByte)((dto.Skills / 10000) % 100);
		
		List<InvGameItem> items = new List<InvGameItem>();
		
		foreach(var invItem in dto.Inventory) {
			items.Add(new InvGameItem(ItemResponseData.Deserialize(invItem)));
		}
		
		HeroInventory = new Inventory(AccountId == AccountState.UserInfo.Id, items);
	}

	public HeroData(Common.Operations.RequestAndResponse.HeroProfileResponse response) {
		Id = response.HeroId;
		Type = (HeroType)response.HeroType;
		Exp = response.Experience;
		AccountId = response.UserId;
		AccountName = response.PartyName;
		// A profile response carries no party ids here, so Party always resolves to an empty list
		// for such heroes.
		partyIds = new long[0];
		
		skills[0] = (ObscuredByte)(response.Skills % 100);
		skills[1] = (ObscuredByte)((response.Skills / 100) % 100);
		skills[2] = (ObscuredByte)((response.Skills / 10000) % 100);
		
		List<InvGameItem> items = ItemResponseData.DeserializeToGameItems(response.Inventory);
		HeroInventory = new Inventory(AccountId == AccountState.UserInfo.Id, items);
	}

	/// <summary>
	/// Used only by CreateNewHero, which sets every field itself.
	/// </summary>
	private HeroData() {}
	#endregion Constructors

	#region HeroView
	public long Id { get; private set; }
	public HeroType Type { get; private set; }
	/// <summary>
	/// The reported value is the stored experience plus FakeExp. Setting Exp resets FakeExp to 0
	/// and clears the cached level.
	/// </summary>
	public int Exp
	{
        get
		{
            return (int)exp + FakeExp;
        }
		set
		{
			FakeExp = 0;
			exp = value;
			_cacheLevel = -1;
		}
	}
	/// <summary>
	/// The level is computed from Exp once and cached. Only the Exp setter clears the cache, by
	/// setting it to -1.
	/// </summary>
	public int Level
	{
		get {
			if(_cacheLevel == -1) {
				_cacheLevel = Common.Helpers.ExpHelper.Calc(Exp).level;
			}
			return _cacheLevel;
		}
	}
	public long AccountId { get; private set; }
	public string AccountName { get; private set; }
	public Inventory HeroInventory { get; private set; }
	private List<HeroView> party;
	/// <summary>
	/// Resolves partyIds into hero views on the first read and caches the list until ChangeParty
	/// clears it.
	/// </summary>
	public List<HeroView> Party {
		get {
			// if have cache, give it
			if(party != null) {
				return party;
			}
			
			// init members
			party = new List<HeroView>();
			foreach(var mate in partyIds) {
				party.Add(AccountState.GetHeroView(mate));
			}
			return party;
		}
	}
	#endregion HeroView

    /// <summary>
    /// Stored as the anti-cheat library's ObscuredInt and exposed only through Exp.
    /// </summary>
    private ObscuredInt exp;
	public int FakeExp;
	private long[] partyIds;

	#region Skill extentions
	/// <summary>
	/// Three slots indexed by skill id; the constructors fill them from the packed integer.
	/// </summary>
	private ObscuredByte[] skills = new ObscuredByte[3];

	int _cacheLevel = -1;

	/// <summary>
	/// skillId must be 0 to 2; any other index throws IndexOutOfRangeException.
	/// </summary>
	public byte GetSkillLevel(int skillId)
	{
		return (byte)skills[skillId];
	}

	public void UpgradeSkill(int skillId)
	{
		skills[skillId]++;
	}
	#endregion Skill extentions

	/// <summary>
	/// Builds a local hero with account id 1 and name "offline", an owned inventory holding the
	/// default weapon and armor, and all three skills at level 1.
	/// </summary>
	public static HeroData CreateNewHero(int id, Common.Types.HeroType type, params long[] partyMembers)
	{
		var hero = new HeroData();
		// Exp is assigned before AddDefaultItem because AddDefaultItem reads Type, and Type is set
		// just above.
		hero.AccountId = 1;
		hero.AccountName = "offline";
		hero.Id = id;
		hero.Type = type;
		hero.Exp = 0;
		hero.HeroInventory = new Inventory(true, new List<InvGameItem>());
		hero.AddDefaultItem(EquippedSlotType.Weapon);
		hero.AddDefaultItem(EquippedSlotType.Armor);
		hero.partyIds = partyMembers;
		hero.skills = new ObscuredByte[3]{1, 1, 1};
		return hero;
	}

	#region Party

	/// <summary>
	/// The index must lie inside the existing party array. Nulling the cache makes the next Party
	/// read resolve the new member.
	/// </summary>
	public void ChangeParty(int index, long newHeroId) {
		partyIds[index] = newHeroId;
		// remove party cache
		party = null;
	}

	/// <summary>
	/// Returns the first slot holding the id, or -1 when the id is not in the party.
	/// </summary>
	public int GetBuddyIndex(long id)
	{
		for(int i = 0; i < partyIds.Length; i++)
		{
			if(partyIds[i] == id)
				return i;
		}
		return -1;
	}
	
	#endregion
	#region Inventory

	/// <summary>
	/// Adds and equips the class's default item, but only for weapon or armor slots that are still
	/// empty; other cases are logged and skipped.
	/// </summary>
	private void AddDefaultItem(EquippedSlotType slot)
	{
		if (HeroInventory.GetEquipedItem(slot) != null) {
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to add default item: {0}.", slot);
			return;
		}
		
		if (slot != EquippedSlotType.Armor && slot != EquippedSlotType.Weapon) {
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to add default item: {0}.", slot);
			return;
		}
		// The item id comes from the hero's Type, so Type must be set before this runs.
		var id = slot == EquippedSlotType.Armor ? DefaultArmor(Type) : DefaultWeapon(Type);

		InvBaseItem item = InvDatabase.Instance.GetItem(id);
		InvGameItem gameItem = new InvGameItem(item);
		HeroInventory.AddItem(gameItem);
		HeroInventory.EquipItem(gameItem, slot);
	}

	public static int DefaultWeapon(Common.Types.HeroType type) {
		switch (type) {
			case HeroType.SwordsMan:
				return 73;//Sword Tier 1
			case HeroType.Archer:
				return 101;//Bow Tier 1
			case HeroType.AxeMan:
				return 45;//Axe Tier 1
			case HeroType.Mage:
				return 444;//Stick Tier 1
		}
		// Hero types not listed fall through to id 0; DefaultArmor behaves the same way.
		return 0;
	}

	public static int DefaultArmor(Common.Types.HeroType type) {
		switch (type) {
			case HeroType.SwordsMan:
				return 87; //Iron armor
			case HeroType.Archer:
				return 117; //Hunter set
			case HeroType.AxeMan:
				return 59; //Warrior armor set
			case HeroType.Mage:
				return 440; //Wizard Hat likr
		}
		return 0;
	}

	#endregion Inventory

	#region Object

	/// <summary>
	/// Any HeroView with the same Id is equal, whatever its other fields hold.
	/// </summary>
	public override bool Equals(object obj)
	{
		var otherHero = obj as HeroView;
		
		if (otherHero == null)
			return false;
		return otherHero.Id == Id;
	}

	/// <summary>
	/// The hash is taken from the Id's string form, so heroes that are equal by Id always hash the
	/// same.
	/// </summary>
	public override int GetHashCode()
	{
		return Id.ToString().GetHashCode();
	}

	#endregion Object
}

#region Animations

/// <summary>
/// Base animation effect.
/// </summary>
/// <description>
/// Use this class and its derivatives to run animation-associated effects.
/// Derive your own class from BaseAnimationEffect and implement StartAnimation/StopAnimation methods (see derived classes for examples).
/// Use names of animations in effect to specify animation names in which the effect gonna start.
/// 
/// </description>
public abstract class BaseAnimationEffect : MonoBehaviour
{
	/// <summary>
	/// An effect starts whenever the runner plays a clip whose name matches one of these entries
	/// exactly.
	/// </summary>
	public string[] animationNames; //an array of animations when effect is associated in
	
	/// <summary>
	/// Start effect for specified animation
	/// </summary>
	/// <param name="name">animation name</param>
	public abstract void StartAnimation(string name);
	
	/// <summary>
	/// Stop effect for specfied animation
	/// </summary>
	/// <param name="name">animation name</param>
	public abstract void StopAnimation(string name);

	/// <summary>
	/// Start this instance. 
	/// </summary>
	protected virtual void Start()
	{
		// Registers with the first runner on this object or its children. Effects are never
		// unregistered, so a destroyed effect stays in the runner's list and is skipped there as
		// null.
		GetComponentInChildren<BaseUnitAnimationRunner>().RegisterEffect(this);
	}
}

/// <summary>
/// Base unit animation runner.
/// </summary>
/// <description>
/// This class manages animation playing.
/// </description>
public class BaseUnitAnimationRunner : MonoBehaviour
{
	
	/// <summary>
	/// Current animation name.
	/// </summary>
	public string currentAnimationName;
	/// <summary>
	/// Play compares against idleAnimationName to apply the deferred idle start.
	/// </summary>
	public string idleAnimationName = "iddle";
	public string runAnimationName = "run";
	public string attackAnimationName = "attack";
	public string gotHitAnimationName = "gothit";
	public string deathAnimationName = "death";
	public string evasionAnimationName = "evasion";
	
	/// <summary>
	/// Every effect that has registered, whatever clip it belongs to.
	/// </summary>
	private List<BaseAnimationEffect> animationEffects = new List<BaseAnimationEffect>();
	private Animation cachedAnimation;
	/// <summary>
	/// The effects started for the clip now playing; they are stopped and cleared when the next
	/// clip plays.
	/// </summary>
	private List<BaseAnimationEffect> currentEffects = new List<BaseAnimationEffect>();
	
	[HideInInspector]
	public SubAnimationController subAnimationController; //special script required to animate sub dynamic objects (e.g. weapon, shield...)
	
	public OnAnimationEvent onAnimationEvent;
	/// <summary>
	/// Prefers an Animation component on this object and falls back to the first one in its
	/// children, inactive ones included. The result is cached once found.
	/// </summary>
	public Animation animation
	{
		get {
			if(cachedAnimation == null) {
				if(base.animation != null) {
					cachedAnimation = base.animation;
				}
				else {
					Animation [] anims = GetComponentsInChildren<Animation>(true);
					if(anims.Length > 0) {
						cachedAnimation = anims[0];
					}
				}
			}
			return cachedAnimation;
		}
	}
	
	/// <summary>
	/// RefreshAnimation overwrites the cache here, so a component found at wake time takes
	/// precedence.
	/// </summary>
	private void Awake()
	{
		RefreshAnimation();
		subAnimationController = GetComponentInChildren<SubAnimationController>();
	}

	public void RefreshAnimation()
	{
		if(base.animation != null) {
			cachedAnimation = base.animation;
		}
		else {
			Animation [] anims = GetComponentsInChildren<Animation>(true);
			if(anims != null && anims.Length > 0) {
				cachedAnimation = anims[0];
			}
		}
	}

	/// <summary>
	/// Registers the effect to this instance. 
	/// </summary>
	/// <param name="effect">Effect.</param>
	public void RegisterEffect(BaseAnimationEffect effect)
	{
		animationEffects.Add(effect);
	}
	
	private void PlayIdle()
	{
		DoPlayAnimation(idleAnimationName);
	}

	/// <summary>
	/// Ignored while the object is inactive. Otherwise the coroutine is started by name, which lets
	/// InterruptDelaingPlay stop it.
	/// </summary>
	public void Play(string animationName, float delay)
	{
		if(!this.gameObject.activeSelf || !this.gameObject.activeInHierarchy) return;
		StartCoroutine("PlayDelayAcition", new object[2]{animationName, delay});
	}

	public void InterruptDelaingPlay()
	{
		StopCoroutine("PlayDelayAcition");
	}

	/// <summary>
	/// Unpacks the name and delay from the object array, waits, then goes through the normal Play
	/// path.
	/// </summary>
	IEnumerator PlayDelayAcition(object[] par) {
		string animationName = (string)par[0];
		float delay = (float)par[1];
		yield return new WaitForSeconds(delay);
		Play(animationName);
	}
	
	/// <summary>
	/// Play specified animation.
	/// </summary>
	/// <param name="animationName">Animation name.</param>
	public void Play(string animationName)
	{
		if(animation == null) return;
		
		// Idle is deferred by 0.05 s. Any other clip played within that window cancels it, so a
		// quick follow-up clip is not interrupted by idle.
		if(animationName.Equals(idleAnimationName))
		{
			Invoke("PlayIdle", 0.05f);
			return;
		}
		CancelInvoke("PlayIdle");
		DoPlayAnimation(animationName);
	}

	/// <summary>
	/// Plays the clip, forwards it to the sub-animation controller if one exists, then swaps the
	/// active effects.
	/// </summary>
	private void DoPlayAnimation(string animationName)
	{
		// A missing component or clip is logged and returns before any effect changes.
		if (animation == null || animation[animationName] == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find animation for name: {0}, for {1}, where animaion component is null: {2}.", 
			                 animationName, gameObject.name, animation == null);
			return;
		}

		animation.Play(animationName);
		currentAnimationName = animationName;
		
		if (subAnimationController != null) {
			subAnimationController.PlayAnimation(animationName);
		}
		
		// currentAnimationName has already been updated, so the stopped effects receive the new
		// clip's name.
		foreach(BaseAnimationEffect startedEffect in currentEffects)
		{
			if(startedEffect != null) startedEffect.StopAnimation(currentAnimationName);
		}
		currentEffects.Clear();
		
		// Null entries are skipped. The break stops the search after the first match, so an effect
		// that lists the same name twice starts only once.
		foreach(BaseAnimationEffect effect in animationEffects)
		{
			if(effect != null)
			foreach(string name in effect.animationNames)
			{
				if(name.Equals(animationName))
				{
					currentEffects.Add(effect);
					effect.StartAnimation(currentAnimationName);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Determines whether has speified animation.
	/// </summary>
	/// <returns><c>true</c> if this instance has animation the specified animationName; otherwise, <c>false</c>.</returns>
	/// <param name="animationName">Animation name.</param>
	public bool HasAnimation(string animationName)
	{
		if(animation == null) return false;
		if(animation[animationName] == null) return false;
		return true;
	}

	/// <summary>
	/// Get duration of animation with specified name.
	/// </summary>
	/// <returns>The duration.</returns>
	/// <param name="animationName">Animation name.</param>
	public float AnimationDuration(string animationName)
	{
		// Returns 1 when no Animation component is found; an unknown clip name throws instead.
		if(animation == null) return 1;
		return animation[animationName].length;
	}

	/// <summary>
	/// Forwards the event name to the onAnimationEvent delegate when one is attached.
	/// </summary>
	public void OnAnimationEvent(string eventName)
	{
		if(onAnimationEvent != null) onAnimationEvent(eventName);
	}
}
#endregion Animation

/// <summary>
/// Holds an effect object that DisableEffects deactivates.
/// </summary>
public class EffectsHolder : MonoBehaviour
{
	public GameObject shadowEffect;

	public void DisableEffects() {
		shadowEffect.SetActive(false);
	}
}
