using Common;
using Common.Operations;
using Common.Types;
using UnityEngine;

/// <summary>MainMenu section that connects the account to a social network (or shows that it is).</summary>
public class SocialConnectSection : MonoBehaviour
{
    public ChooseHeroMenu menu;
    public UILabel statusLabel;
    public GameObject connectButton;

    private LoginInfoKind kind = LoginInfoKind.Facebook;

    public void UpdateInterface(LoginInfoKind loginInfoKind)
    {
        kind = loginInfoKind;
        bool connected = CredentialsManager.Instance.IsConnected(kind);
        if (connectButton != null) connectButton.SetActive(!connected);
        if (statusLabel != null)
        {
            statusLabel.text = connected ? Language.Get("MainMenu.SocialConnect.Connected")
                : Language.GetFormatted("MainMenu.Login.FacebookHint", SocialHelper.SocialConnectFunds().ToPriceStr());
        }
    }

    void OnConnectClick()
    {
        CredentialsManager.Instance.ConnectAccount(kind, OnConnected);
    }

    void OnConnected(LoginInfoKind loginInfoKind, CustomErrorCode errorCode)
    {
        if (errorCode != CustomErrorCode.Ok)
        {
            AlertManager.ShowConnectErrorMessage(errorCode);
        }
        else if (!CredentialsManager.Instance.SocialBonusReceived)
        {
            CredentialsManager.ShowConnectBonusAlert(loginInfoKind, null);
        }
        UpdateInterface(loginInfoKind);
    }

    void OnCloseClick()
    {
        if (menu != null) menu.OnConnectSectionClose();
    }
}
