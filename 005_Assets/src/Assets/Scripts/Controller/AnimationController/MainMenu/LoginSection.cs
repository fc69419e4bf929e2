/*
 * Drives the login panel, which offers a guest login on the device and social logins. Its texts
 * show either a generic offer or the saved device account's name, hero and level. A social login
 * goes through the credentials manager first and connects to the home room only on success, while
 * a guest login connects directly. Both paths pass OnConnect, which asks the menu to reload hero
 * data, and OnFail, which shows a general connection error. Reconnect-after-pause is turned off
 * when a social login starts and turned back on in its callback.
 */
using Common.Types;
using Obravel.Logger;

using CustomAutofac;
using Common.Helpers;
using Common.Operations;
using UnityEngine;
using Obravel.Tools;
using Common;

public class LoginSection : MonoBehaviour
{
    public ChooseHeroMenu menu;
    public UILabel deviceAccountDescription, guestButtonLabel;
    public EmoticonsLabel loginFacebookHint;
    [SerializeField]
    private GameObject _facebookGroup;
    [SerializeField]
    private GameObject _xboxGroup;

	void Start ()
    {
        _facebookGroup.SetActive(true);
        _xboxGroup.SetActive(false);
        loginFacebookHint.text = Language.GetFormatted("MainMenu.Login.FacebookHint", SocialHelper.SocialConnectFunds().ToPriceStr());
        UpdateInterface();
    }

    void OnLoginDeviceClick()
    {
        LoginWithGues();
    }

    void OnLoginFacebookClick()
    {
        LoginWithType(LoginInfoKind.Facebook);
    }

    void OnLoginXboxClick()
    {
        LoginWithType(LoginInfoKind.XBox);
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the texts are refreshed twice
    /// then, and again each time the panel is shown.
    /// </summary>
    void OnEnable()
    {
        UpdateInterface();
    }

    private void UpdateInterface()
    {
        loginFacebookHint.gameObject.SetActive(!AccountState.LocalSettings.LoggedInOnce);  
        string userAccount = null;
        string buttonLabel = null;
        // A DeviceUserId of zero is treated as no account saved on this device.
        if (AccountState.LocalSettings.DeviceUserId == 0)
        {
            userAccount = Language.Get("MainMenu.Login.DeviceDescription");
            buttonLabel = Language.Get("MainMenu.Login.DeviceButton");
        }
        else 
        {
            // The level shown is derived from the last hero's saved experience by ExpHelper.Calc.
            ExpRange exp = ExpHelper.Calc(AccountState.LocalSettings.DeviceUserLastHeroTypeExp);
            HeroType lastType = AccountState.LocalSettings.DeviceUserLastHeroType;
            userAccount = Language.GetFormatted("MainMenu.Login.DeviceAccountDetails", AccountState.LocalSettings.DeviceUserName,
                lastType.NameColored(), exp.level);
            buttonLabel = Language.Get("MainMenu.Login.DeviceButtonEnter");
        }
        
        deviceAccountDescription.text = userAccount;
        guestButtonLabel.text = buttonLabel;
    }

    private void LoginWithType(LoginInfoKind loginInfoKind)
    {
        Connection.ReconectAfterPause = false;
        Log.i("[LoginSection] LoginWithType {0}", loginInfoKind);
        CredentialsManager.Instance.LoginAccount(loginInfoKind, OnSocialConnect);
    }

    private void LoginWithGues()
    {
        Log.i("[LoginSection] LoginWithGues");
        if(AccountState.LocalSettings.DeviceUserId == 0)
            ChooseHeroMenu.userAuthStateType = UserAuthStateType.NewUser;
        
        Connection.Instance.ConnectToRoom(HomeGameManager.HomeRoomName, OnConnect, OnFail, Connection.RoomType.Offline, LoginInfoKind.Guest);
    }
    
    private void OnSocialConnect(LoginInfoKind loginInfoKind, CustomErrorCode errorCode)
    {
        Connection.ReconectAfterPause = true;
        Log.i("[LoginSection] OnSocialConnect {0} {1}", loginInfoKind, errorCode);
        
        // Zero means success. ConnectFailedInUse is split out so it is also logged, but it shows
        // the same kind of error alert as every other nonzero code.
        if (errorCode != 0 && errorCode != CustomErrorCode.ConnectFailedInUse)
        {
            AlertManager.ShowConnectErrorMessage(errorCode, null);
        }
        else if(errorCode == 0)
        {
            Connection.Instance.ConnectToRoom(HomeGameManager.HomeRoomName, OnConnect, OnFail, Connection.RoomType.Offline, loginInfoKind);
        }
        else if (errorCode == CustomErrorCode.ConnectFailedInUse)
        {
            AlertManager.ShowConnectErrorMessage(CustomErrorCode.ConnectFailedInUse, null);
            Log.e("ConnectFailedInUse");
        }
    }

    void OnFail()
    {
        AlertManager.ShowConnectErrorMessage(CustomErrorCode.GeneralConnectionFailure, null);
    }

    void OnConnect()
    {
        menu.UpdateHeroData();
    }


}
