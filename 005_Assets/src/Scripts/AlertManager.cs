/*
 * Shows and hides the game's modal popups: a text alert with buttons, a connecting/loading view
 * and an item-reward view, plus a floating HUD text line, all parented under the camera on this
 * singleton's object. The state lives in static fields, so callers use static methods, and a show
 * request made before any instance exists is kept in stashedCall and replayed by Awake. Showing a
 * popup first closes the others through HideAlert, so at most one of the three views is open at a
 * time. While SetLockAlert(true) is in effect, the show calls and HideAlert do nothing. A
 * DelegateButton click tears all three views down through InnerHide and then runs that button's
 * action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Operations;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using Common.Operations.RequestAndResponse;
using Common.Types;
using UnityEngine;
using Common;

public class AlertManager : MonoBehaviour
{
	/// <summary>
	/// Default timeout given to the loading view when a caller passes none.
	/// </summary>
	private const int loadingViewTimeoutDefault = 30;

	/// <summary>
	/// Prefabs instantiated under the alert camera for each kind of popup; the HUD text prefab is
	/// instantiated once and then reused.
	/// </summary>
	public GameObject alertView;
	public GameObject loadingView;
	public GameObject itemsView;
	public GameObject hudAlertView;

	/// <summary>
	/// The currently open views; null means that view is closed, which IsVisible and the hide
	/// methods rely on.
	/// </summary>
	private static AlertView alert = null;
	private static LoadingView loadingAlert = null;
	private static UIItemsAlert itemsAlert = null;
	private static HUDText aHUDAlert = null;
	/// <summary>
	/// Holds only the most recent show request made before an instance existed; a newer request
	/// overwrites it, and HideAlert, HideLoadingAlert and InnerHide clear it.
	/// </summary>
	private static Action stashedCall = null;

	/// <summary>
	/// Callback from ShowResourcesAlert, run by ResourceCancel or handed to the shop screen by
	/// BuyResources.
	/// </summary>
	private static CloseCallback resourceCallback = null;
	/// <summary>
	/// Set by CheckPrice when the shortfall includes crystals, then passed to the resource shop by
	/// BuyResources.
	/// </summary>
	private static bool useCrystals = false;

	private static AlertManager instance = null;

	/// <summary>
	/// When true, the show calls and HideAlert return at once; Awake resets it to false.
	/// </summary>
	private static bool isLocked = false;

	public static AlertManager Instance { get { return instance; } }

	/// <summary>
	/// Keeps the first instance as the singleton and destroys later copies, then unlocks and
	/// replays any stashed show call now that the camera exists.
	/// </summary>
	public void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;

		isLocked = false;

		if (stashedCall != null)
		{
			stashedCall.Invoke();
			stashedCall = null;
		}
	}

	/// <summary>
	/// Hooks Unity's log stream so that errors raised anywhere reach HandleLog.
	/// </summary>
	private void OnEnable()
	{
        Application.RegisterLogCallback(HandleLog);
	}

    /// <summary>
    /// Sends errors and exceptions to analytics; for exceptions it also shows the message and stack
    /// trace in an alert whose OK button quits the application. Warnings and plain logs are
    /// ignored.
    /// </summary>
    private void HandleLog(string condition, string stackTrace, LogType type)
    {
		if (type != LogType.Exception && type != LogType.Error)
		{
			return;
		}

		FlurryAnalytics.Instance().LogError(condition, stackTrace);

		if (type == LogType.Exception)
		{
			DelegateButton.ButtonAction onOk = delegate { Application.Quit(); };

			ShowAlert(Language.Get("Errors:SocialConnect.ConnectFailedInUse.Title"), condition + "\n" + stackTrace,
			          onOk, OnClickSound.SoundType.Click);
		}
    }

	public static void SetLockAlert(bool isLocked)
	{
		AlertManager.isLocked = isLocked;
	}

	/// <summary>
	/// Both camera getters read components on the singleton's object and assume Awake has already
	/// set instance.
	/// </summary>
	public static UICamera GetAlertCamera()
	{
		return instance.GetComponent<UICamera>();
	}

	private static Camera GetCamera()
	{
		return instance.GetComponent<Camera>();
	}

	private static void HideCameraIfCan()
	{
	}

	/// <summary>
	/// One null action yields a single OK button that only closes the alert.
	/// </summary>
	public static void ShowAlert(string header, string message)
	{
		ShowAlert(header, message, new DelegateButton.ButtonAction[1]);
	}

	/// <summary>
	/// All text alerts end up here. actions and buttons are paired by index, and a null buttons
	/// array becomes a single OK caption. Any open alert, loading view or items view is closed
	/// first, and closing an open text alert presses its reject or confirm button, so that button's
	/// action runs.
	/// </summary>
	public static void ShowAlert(string header, string message, DelegateButton.ButtonAction[] actions,
	                              string[] buttons = null, OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
	{
		if (isLocked)
		{
			return;
		}

		// Before Awake there is no camera to parent the view to, so the request is deferred.
		if (instance == null)
		{
			stashedCall = delegate { ShowAlert(header, message, actions, buttons); };

			return;
		}

		UICamera alertCamera = GetAlertCamera();

		HideHUDText();
		SceneLoader.HideIfLoadingComplete();
		HideAlert();

		// The view is instantiated under the alert camera and shifted 10 units along negative z,
		// the same offset the loading and items views get.
		alert = NGUITools.AddChild(alertCamera.gameObject, instance.alertView).GetComponent<AlertView>();
		alert.transform.localPosition += new Vector3(0, 0, -10);

		if (buttons == null)
		{
			buttons = new [] { Language.Get("General.OK") };
		}

		alert.header.text = header;
		alert.text.text = message;
		alert.AddButtons(buttons, actions, soundType);
		alert.gameObject.SetActive(true);

		// Enables the Camera on this object so the popup is drawn.
		GetCamera().enabled = true;
	}

	public static void ShowAlert(string header, string message,
	                              DelegateButton.ButtonAction onClick,
	                              OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
	{
		ShowAlert(header, message, onClick, Language.Get("General.OK"), soundType);
	}

	public static void ShowAlert(string header, string message,
	                              DelegateButton.ButtonAction onClick,
	                              string buttonCaption,
	                              OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
	{
		ShowAlert(header, message, new [] { onClick }, new [] { buttonCaption }, soundType);
	}

	/// <summary>
	/// Cancel is paired with a null action, so it only closes the alert.
	/// </summary>
	public static void ShowAlertOkCancel(string header, string message,
	                                      DelegateButton.ButtonAction onOk)
	{
		ShowAlert(header, message,
		          new[] { onOk, null },
		          new[] { Language.Get("General.OK"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click);
	}

	/// <summary>
	/// Reads the key plus ".Title" and ".Message"; for example, ShowBetaAlert's key gives
	/// "Screens:Alert.Beta.Title" and "Screens:Alert.Beta.Message".
	/// </summary>
	public static void ShowAlertLang(string key)
	{
		ShowAlert(Language.Get(key + ".Title"), Language.Get(key + ".Message"));
	}

	public static void ShowAlertLang(string key, DelegateButton.ButtonAction onClick)
	{
		ShowAlert(Language.Get(key + ".Title"), Language.Get(key + ".Message"), onClick, Language.Get("General.OK"),
		          OnClickSound.SoundType.Click);
	}

	public static void ShowAlertOkCancelLang(string headerKey, string messageKey,
	                                          DelegateButton.ButtonAction onOk)
	{
		ShowAlert(Language.Get(headerKey), Language.Get(messageKey),
		          new[] { onOk, null },
		          new[] { Language.Get("General.OK"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click);
	}

	/// <summary>
	/// The message is formatted from messageKey with prms.
	/// </summary>
	public static void ShowAlertOkCancelLang(string headerKey, string messageKey, object[] prms,
	                                          DelegateButton.ButtonAction onOk, OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
	{
		ShowAlert(Language.Get(headerKey), Language.GetFormatted(messageKey, prms),
		          new[] { onOk, null },
		          new[] { Language.Get("General.OK"), Language.Get("General.Cancel") }, soundType);
	}

	public static void ShowOperationFailedAlert()
	{
		if (isLocked)
		{
			return;
		}

		// this custom method can be temporary call from any state,
		// so we'll hide custom popups that it's don't override system critical errors
		HideAlert();

		ShowAlertLang("Errors:Connection.OperationFailed");
	}

	/// <summary>
	/// Closes the text alert as if the user had dismissed it: CloseAlert presses reject if it is
	/// shown, otherwise confirm, so that button's action runs before the view is destroyed. Returns
	/// false when no text alert is open.
	/// </summary>
	private static bool HideTextAlert()
	{
		if (alert == null)
		{
			return false;
		}

		alert.gameObject.GetComponentInChildren<CloseAlert>().OnClick();
		DestroyTextAlert();
		return true;
	}

	/// <summary>
	/// Removes the view without running any button action; the delegates are dropped before the
	/// object is destroyed.
	/// </summary>
	private static void DestroyTextAlert()
	{
		if (alert != null)
		{
			alert.DropDelegates();
			Destroy(alert.gameObject);
			alert = null;
		}
		HideCameraIfCan();
	}

	/// <summary>
	/// Back-button handling. Both hides run before the OR, so an open text alert and an open items
	/// alert are both closed; the loading view is left alone. Returns true if either one was open.
	/// </summary>
	public static bool ProcessEscapeAction()
	{
		bool isTextAlertActive = HideTextAlert();
		bool isItemsAlertActive = HideItemsAlert();

		return isTextAlertActive || isItemsAlertActive;
	}

	/// <summary>
	/// Actions pair with the captions by index: actions[0] for Main Menu, actions[1] for Reconnect.
	/// </summary>
	public static void ShowReconnectAlert(CustomErrorCode errorCode, params DelegateButton.ButtonAction[] actions)
	{
		SceneLoader.HideIfLoadingComplete();
		
		ShowAlert(Language.Get("Errors:Connection.Title"),
				  ConnectErrorText(errorCode),
		          actions,
		          new[] { Language.Get("Errors:Connection.Button.MainMenu"), Language.Get("Errors:Connection.Button.Reconnect") },
		          OnClickSound.SoundType.Click);
	}

	public static void ShowConnectErrorMessage(CustomErrorCode errorCode, DelegateButton.ButtonAction onOk = null)
	{
		ShowAlert(Language.Get("Errors:Connection.Title"),
				  ConnectErrorText(errorCode),
		          onOk,
				  OnClickSound.SoundType.Click);
	}



	/// <summary>
	/// Maps an error code to an "Errors:" localisation key, and codes not listed keep the
	/// UnknownError default; for example, ConnectionLost gives "Errors:Connection.Disconnected".
	/// </summary>
	public static string ConnectErrorText(CustomErrorCode errorCode)
	{
		string text = "Connection.UnknownError";

		switch (errorCode)
		{
			case CustomErrorCode.GeneralConnectionFailure:
				text = "Connection.UnknownError";
				break;

			case CustomErrorCode.ConnectionLost:
				text = "Connection.Disconnected";
				break;

			case CustomErrorCode.CustomAuthenticationFailed:
				text = "Connection.Authentication";
				break;

			case CustomErrorCode.AppAuthFailedAlreadyOnline:
				text = "Connection.AlreadyOnline";
				break;

			case CustomErrorCode.AppAuthFailedDataNotAvailable:
				text = "Connection.DataNotAvailable";
				break;

			case CustomErrorCode.AppAuthFailedDeviceIdIsEmpty:
				text = "Connection.DeviceIdIsEmpty";
				break;

			case CustomErrorCode.AppAuthFailedUseConnect:
				text = "Connection.UseConnect";
				break;

			case CustomErrorCode.SocialNetworkAuthFailed:
				text = "Connection.SocialNetwork";
				break;

			case CustomErrorCode.ConnectFailed:
				text = "SocialConnect.ConnectFailed";
				break;

			case CustomErrorCode.DisConnectFailed:
				text = "SocialConnect.DisConnectFailed";
				break;

			case CustomErrorCode.SocialShareFailed:
				text = "SocialConnect.SocialShareFailed";
				break;

			case CustomErrorCode.UpdateSocialFriendsFailed:
				text = "SocialConnect.UpdateSocialFriendsFailed";
				break;

			case CustomErrorCode.AppVersionFail:
				text = "Connection.VersionMismatch";
				break;

			case CustomErrorCode.Maintenance:
				text = "Connection.Maintenance";
				break;

			case CustomErrorCode.UserWrongFinishCode:
				text = "Connection.UserWrongFinishCode";
				break;

			case CustomErrorCode.UserHeroesFailed:
				text = "Connection.UserHeroesFailed";
				break;

			case CustomErrorCode.GetSingleArenaHeroesFailed:
				text = "Connection.GetSingleArenaHeroesFailed";
				break;
		}

		return Language.Get("Errors:" + text);
	}

	public static bool IsLoadingAlertShown()
	{
		return loadingAlert != null;
	}

	/// <summary>
	/// In the editor the message suggests Ethernet, on devices Wi-Fi.
	/// </summary>
	public static void ShowLoadingAlert(OnLoadingTimeoutDelegate timeoutCallback = null,
	                                           int timeout = loadingViewTimeoutDefault)
	{
		ShowLoadingAlert(Language.Get("Screens:Alert.Connecting"),
		                 Application.isEditor ?
		                          Language.Get("Screens:Alert.UseEthernet") :
		                          Language.Get("Screens:Alert.UseWiFi"),
		                 timeoutCallback, timeout);
	}

	/// <summary>
	/// An existing loading view is reused and only its texts and timeout change; the other popups
	/// are hidden only when a new view is created.
	/// </summary>
	public static void ShowLoadingAlert(string header, string message,
	                                     OnLoadingTimeoutDelegate timeoutCallback,
	                                     int timeout = loadingViewTimeoutDefault)
	{
		if (isLocked)
		{
			return;
		}

		if (instance == null)
		{
			stashedCall = delegate { ShowLoadingAlert(header, message, timeoutCallback, loadingViewTimeoutDefault); };

			return;
		}

		UICamera alertCamera = GetAlertCamera();

		HideHUDText();

		if (loadingAlert == null)
		{
			HideAlert();

			loadingAlert = NGUITools.AddChild(alertCamera.gameObject, instance.loadingView).GetComponent<LoadingView>();
			loadingAlert.transform.localPosition += new Vector3(0, 0, -10);
			loadingAlert.header.text = header;
			loadingAlert.text.text = message;
			loadingAlert.timeout = timeout;
			loadingAlert.gameObject.SetActive(true);
		}
		else
		{
			loadingAlert.header.text = header;
			loadingAlert.text.text = message;
			loadingAlert.SetTimeout(timeout);
		}

		GetCamera().enabled = true;

		// TimeoutDelegate is static on LoadingView, so each call replaces the callback, even with
		// null.
		LoadingView.TimeoutDelegate = timeoutCallback;
	}

	/// <summary>
	/// Unlike HideAlert, this ignores the lock, and it also discards any stashed show request.
	/// </summary>
	public static void HideLoadingAlert()
	{
		if (stashedCall != null)
		{
			stashedCall = null;
		}

		DestroyLoadingAlert();
	}

	private static void DestroyLoadingAlert()
	{
		if (loadingAlert != null)
		{
			Destroy(loadingAlert.gameObject);
			loadingAlert = null;
		}
		HideCameraIfCan();
	}

	/// <summary>
	/// Uses the generic reward title, subtitle and message texts.
	/// </summary>
	public static void ShowItemsAlert(IEnumerable<InvGameItem> items,
	                                   DelegateButton.ButtonAction action,
	                                   OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
	{
		ShowItemsAlert(items, action, Language.Get("Screens:Alert.RewardTitle"), Language.Get("Screens:Alert.RewardSubtitle"),
		               Language.Get("Screens:Alert.RewardMessage"), soundType);
	}

	public static void ShowItemsAlert(IEnumerable<InvGameItem> items,
	                                   DelegateButton.ButtonAction action, string title, string itemDescription, string description,
	                                   OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
	{
		ShowItemsAlert(items, new[] { action }, title, itemDescription, description, null, soundType);
	}

	/// <summary>
	/// Builds the reward popup with UIManager.AddUIObjectScaled rather than NGUITools.AddChild;
	/// names may be null and is passed to SetButtonNames as given.
	/// </summary>
	public static void ShowItemsAlert(IEnumerable<InvGameItem> items,
	                                   DelegateButton.ButtonAction[] actions, string title, string itemDescription,
	                                   string description,
	                                   string[] names = null,
	                                   OnClickSound.SoundType soundType = OnClickSound.SoundType.Click,
	                                   bool canSold = false)
	{
		if (isLocked)
		{
			return;
		}

		if (instance == null)
		{
			stashedCall = delegate {
										ShowItemsAlert(items, actions, title, itemDescription, description);
			                       };

			return;
		}

		UICamera alertCamera = GetAlertCamera();

		HideHUDText();

		HideAlert();

		itemsAlert = UIManager.AddUIObjectScaled(instance.itemsView, alertCamera.gameObject).GetComponent<UIItemsAlert>();
		itemsAlert.transform.localPosition += new Vector3(0, 0, -10);
		itemsAlert.header.text = title;
		itemsAlert.text.text = description;
		itemsAlert.itemDescription.text = itemDescription;
		itemsAlert.AddItems(items);
		itemsAlert.CanSold(canSold);
		itemsAlert.SetSound(soundType);
		itemsAlert.SetButtonNames(names);
		itemsAlert.SetButtonDelegates(actions);

		itemsAlert.gameObject.SetActive(true);

		GetCamera().enabled = true;
	}

	/// <summary>
	/// Dismissing the items view presses its OK button, so that action runs, and then destroys the
	/// view.
	/// </summary>
	private static bool HideItemsAlert()
	{
		if (itemsAlert == null)
		{
			return false;
		}

		itemsAlert.okButton.OnClick();
		DestroyItemsAlert();
		return true;
	}

	private static void DestroyItemsAlert()
	{
		if (itemsAlert != null)
		{
			itemsAlert.DropDelegates();
			Destroy(itemsAlert.gameObject);
			itemsAlert = null;
		}
		HideCameraIfCan();
	}


	/// <summary>
	/// Returns true when own covers price. Otherwise need receives the shortfall and an alert is
	/// shown: a teeth price gets a plain notice, and any other price gets the Buy/Cancel resource
	/// alert carrying the callback.
	/// </summary>
	public static bool CheckPrice(Funds own, Funds price, CloseCallback callback = null)
	{
		Funds need;

		if (!own.Has(price, out need))
		{
			// Remembered so that BuyResources opens the shop with crystals selected when crystals
			// are what is short.
			useCrystals = need.Crystal > 0;
			if (price.IsTeeth())
			{
				ShowAlert(Language.Get("Screens:Alert.LittleResources"),
				          Language.GetFormatted("Screens:Alert.LittleResourcesMessageTeeth", need.ToPriceStr()));
			}
			else
			{
				ShowResourcesAlert(Language.GetFormatted("Screens:Alert.LittleResourcesMessage", need.ToPriceStr()),
				                   callback);
			}
			return false;
		}
		return true;
	}

	public static bool CheckPrice(Funds price, CloseCallback callback = null)
	{
		// Checks the price against the signed-in account's current funds.
		return CheckPrice(AccountState.UserInfo.Funds, price, callback);
	}

	/// <summary>
	/// The callback is kept in a static field, so a second resource alert replaces the callback of
	/// the first.
	/// </summary>
	public static void ShowResourcesAlert(string message, CloseCallback callback = null)
	{
		resourceCallback = callback;
		ShowAlert(Language.Get("Screens:Alert.LittleResources"),
		          message,
		          new[] { new DelegateButton.ButtonAction(BuyResources), new DelegateButton.ButtonAction(ResourceCancel) },
		          new[] { Language.Get("Screens:Alert.Buy"), Language.Get("General.Cancel") },
		          OnClickSound.SoundType.Click);
	}

	/// <summary>
	/// Cancel path: closes the popups, then runs the stored callback once and clears it.
	/// </summary>
	public static void ResourceCancel()
	{
		HideAlert();
		if (resourceCallback != null)
		{
			resourceCallback();
		}
		resourceCallback = null;
		ScreenController.closeCallback -= resourceCallback;
	}

	/// <summary>
	/// Opens the resource shop and registers the callback to run when that screen closes rather
	/// than now, then dismisses the alert.
	/// </summary>
	private static void BuyResources()
	{
		ScreenController.LoadScreen(NPC.ScreenNames.ResourceShop, useCrystals);
		if (resourceCallback != null)
		{
			ScreenController.closeCallback += resourceCallback;
		}
		HideTextAlert();
	}

	/// <summary>
	/// Closes the text, loading and items views in that order; the text and items views have their
	/// buttons pressed, as HideTextAlert and HideItemsAlert do.
	/// </summary>
	public static void HideAlert()
	{
		if (isLocked)
		{
			return;
		}

		if (stashedCall != null)
		{
			stashedCall = null;
		}

		HideTextAlert();
		HideLoadingAlert();
		HideItemsAlert();
	}

	/// <summary>
	/// Destroys all three views without pressing any button and regardless of the lock;
	/// DelegateButton relies on this so that closing does not fire a second action.
	/// </summary>
	public static void InnerHide()
	{
		if (stashedCall != null)
		{
			stashedCall = null;
		}

		DestroyTextAlert();
		DestroyLoadingAlert();
		DestroyItemsAlert();
	}

	/// <summary>
	/// Dropped silently when no instance exists, unlike the popups. The HUD text object is created
	/// once, placed 120 units up and then reused, and each message is added in red.
	/// </summary>
	public static void AddHUDText(string message)
	{
		if (instance == null)
		{
			return;
		}

		UICamera alertCamera = GetAlertCamera();

		if (aHUDAlert == null)
		{
			aHUDAlert = NGUITools.AddChild(alertCamera.gameObject, instance.hudAlertView).GetComponent<HUDText>();
			aHUDAlert.transform.localPosition += new Vector3(0, 120);
		}
		aHUDAlert.enabled = true;
		aHUDAlert.Add(message, Color.red, 1.5F);
	}

	/// <summary>
	/// Disables rather than destroys, so AddHUDText can enable the same object again.
	/// </summary>
	public static void HideHUDText()
	{
		if (aHUDAlert != null)
		{
			aHUDAlert.enabled = false;
		}
	}

	public static void ShowBetaAlert()
	{
		ShowAlertLang("Screens:Alert.Beta");
	}

	/// <summary>
	/// The HUD text does not count here, but the loading view does.
	/// </summary>
	public static bool IsVisible()
	{
		return alert != null || loadingAlert != null || itemsAlert != null;
	}
}
