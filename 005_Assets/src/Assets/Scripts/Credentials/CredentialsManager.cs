using Common;
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Logger;
using UnityEngine;

/// <summary>
/// Keeps the credentials of each login kind (device guest, Facebook, Xbox), the one in use,
/// and the social accounts the server says are connected to the user.
/// </summary>
public class CredentialsManager
{
    const string ActiveKindKey = "Credentials.ActiveKind";

    static CredentialsManager instance;

    public static CredentialsManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CredentialsManager();
            }
            return instance;
        }
    }

    /// <summary>A dropped connection may be retried while someone is logged in.</summary>
    public static bool CanReconnect
    {
        get { return Instance.ActiveCredentials.IsLoggedIn || Instance.GetCredentials(LoginInfoKind.Guest).IsLoggedIn; }
    }

    readonly Dictionary<LoginInfoKind, ICredentials> credentials = new Dictionary<LoginInfoKind, ICredentials>();
    readonly HashSet<LoginInfoKind> socialConnections = new HashSet<LoginInfoKind>();

    public bool SocialBonusReceived { get; private set; }

    CredentialsManager()
    {
        credentials[LoginInfoKind.Guest] = new GuestCredentials();
        credentials[LoginInfoKind.Facebook] = new FacebookCredentials();
        credentials[LoginInfoKind.XBox] = new XboxCredentials();
    }

    LoginInfoKind ActiveKind
    {
        get { return (LoginInfoKind)PlayerPrefs.GetInt(ActiveKindKey, (int)LoginInfoKind.Guest); }
        set { PlayerPrefs.SetInt(ActiveKindKey, (int)value); }
    }

    public ICredentials ActiveCredentials
    {
        get { return GetCredentials(ActiveKind); }
    }

    public ICredentials GetCredentials(LoginInfoKind kind)
    {
        ICredentials result;
        return credentials.TryGetValue(kind, out result) ? result : credentials[LoginInfoKind.Guest];
    }

    /// <summary>True when the user's account is connected to that social network (or it is the guest device account in use).</summary>
    public bool IsConnected(LoginInfoKind kind)
    {
        return socialConnections.Contains(kind) && GetCredentials(kind).IsLoggedIn;
    }

    /// <summary>Signs in with a social network; the account it belongs to is then used for the connection.</summary>
    public void LoginAccount(LoginInfoKind kind, SocialConnectDelegate callback)
    {
        var account = GetCredentials(kind);
        Log.i("[CredentialsManager] LoginAccount {0}", kind);
        account.Login(c =>
        {
            if (c == null || !c.IsLoggedIn)
            {
                Log.w("[CredentialsManager] Login with {0} failed", kind);
                if (callback != null) callback(kind, CustomErrorCode.SocialNetworkAuthFailed);
                return;
            }
            ActiveKind = kind;
            PhotonNetwork.AuthValues = null;
            if (callback != null) callback(kind, CustomErrorCode.Ok);
        });
    }

    /// <summary>Connects a social network to the account already logged in (ConnectAuth on the server).</summary>
    public void ConnectAccount(LoginInfoKind kind, SocialConnectDelegate callback)
    {
        var account = GetCredentials(kind);
        Log.i("[CredentialsManager] ConnectAccount {0}", kind);
        account.Login(c =>
        {
            if (c == null || !c.IsLoggedIn)
            {
                if (callback != null) callback(kind, CustomErrorCode.SocialNetworkAuthFailed);
                return;
            }
            CustomNetwork.Operations.ConnectOp.SendRequest(
                response =>
                {
                    socialConnections.Add(kind);
                    if (callback != null) callback(kind, CustomErrorCode.Ok);
                },
                new ConnectRequest(c.AuthData.ToString(), false, AccountState.SendVersion),
                code =>
                {
                    if (callback != null) callback(kind, (CustomErrorCode)code);
                });
        });
    }

    /// <summary>Signs out of every kind and forgets the server's social connections.</summary>
    public void LogoutAll()
    {
        foreach (var account in credentials.Values)
        {
            account.Logout(null);
        }
        socialConnections.Clear();
        SocialBonusReceived = false;
        ActiveKind = LoginInfoKind.Guest;
        PhotonNetwork.AuthValues = null;
    }

    /// <summary>
    /// Takes the social connections that UserInfo reports (login kind → social id). The server has
    /// accepted the account the connection was made with, so its credentials count as logged in now.
    /// </summary>
    public void SetSocialConnections(Dictionary<byte, object> connections)
    {
        socialConnections.Clear();
        if (connections != null)
        {
            foreach (var pair in connections)
            {
                socialConnections.Add((LoginInfoKind)pair.Key);
            }
        }
        SocialBonusReceived = socialConnections.Contains(LoginInfoKind.Facebook);

        var active = ActiveCredentials as GuestCredentials;
        if (active != null)
        {
            active.Accepted();
        }
    }

    /// <summary>Tells the player about the funds given for connecting a social network.</summary>
    public static void ShowConnectBonusAlert(LoginInfoKind kind, DelegateButton.ButtonAction onOk)
    {
        AlertManager.ShowAlert(Language.Get("MainMenu.SocialConnect.Bonus.Title"),
            Language.GetFormatted("MainMenu.SocialConnect.Bonus.Message", kind.ToString(), SocialHelper.SocialConnectFunds().ToPriceStr()),
            onOk, OnClickSound.SoundType.Click);
    }
}

/// <summary>The account of this device: its id is the device id; it counts as logged in once the server accepted it.</summary>
public class GuestCredentials : ICredentials
{
    const string LoggedInKey = "Credentials.Guest.LoggedIn";

    public LoginInfoKind LoginType { get { return LoginInfoKind.Guest; } }

    public AuthData AuthData { get { return new AuthData(LoginInfoKind.Guest, UserId, UserId, null); } }

    public string UserId { get { return AccountState.GetDeviceID; } }

    public string UserName { get { return AccountState.LocalSettings.DeviceUserName; } }

    public string PictureUrl { get { return string.Empty; } }

    public bool IsLoggedIn { get { return PlayerPrefs.GetInt(LoggedInKey, 0) != 0; } }

    public void Accepted()
    {
        PlayerPrefs.SetInt(LoggedInKey, 1);
    }

    public void Login(CredentialsReplyDelegate callback)
    {
        Accepted();
        if (callback != null) callback(this);
    }

    public void Logout(CredentialsReplyDelegate callback)
    {
        PlayerPrefs.SetInt(LoggedInKey, 0);
        if (callback != null) callback(this);
    }
}

/// <summary>Facebook sign-in through FacebookHelper.</summary>
public class FacebookCredentials : ICredentials
{
    public LoginInfoKind LoginType { get { return LoginInfoKind.Facebook; } }

    public AuthData AuthData { get { return new AuthData(LoginInfoKind.Facebook, AccountState.GetDeviceID, UserId, null); } }

    public string UserId { get; private set; }

    public string UserName { get; private set; }

    public string PictureUrl { get { return string.Empty; } }

    public bool IsLoggedIn { get { return FacebookHelper.Instance.IsLoggedIn; } }

    public void Login(CredentialsReplyDelegate callback)
    {
        FacebookHelper.Instance.Login(() =>
        {
            if (callback != null) callback(this);
        });
    }

    public void Logout(CredentialsReplyDelegate callback)
    {
        UserId = null;
        UserName = null;
        if (callback != null) callback(this);
    }
}

/// <summary>Xbox Live sign-in through XboxUnityManager; only an Xbox offers it.</summary>
public class XboxCredentials : ICredentials
{
    public LoginInfoKind LoginType { get { return LoginInfoKind.XBox; } }

    public AuthData AuthData { get { return new AuthData(LoginInfoKind.XBox, AccountState.GetDeviceID, UserId, null); } }

    public string UserId { get; private set; }

    public string UserName { get; private set; }

    public string PictureUrl { get { return string.Empty; } }

    public bool IsLoggedIn { get { return XboxUnityManager.IsSignedIn; } }

    public void Login(CredentialsReplyDelegate callback)
    {
        if (Application.platform == RuntimePlatform.XBOX360 && !XboxUnityManager.IsSignedIn)
        {
            XboxUnityManager.SignIn();
        }
        if (!XboxUnityManager.IsSignedIn)
        {
            Log.w("[XboxCredentials] Not signed in to Xbox Live");
        }
        if (callback != null) callback(this);
    }

    public void Logout(CredentialsReplyDelegate callback)
    {
        UserId = null;
        UserName = null;
        if (callback != null) callback(this);
    }
}
