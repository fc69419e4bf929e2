/*
 * Validates the hero name typed into the input field and, when it passes, sends a change-name
 * request while a loading alert covers the screen. Both callbacks passed with that request hide
 * the alert. The failure callback reports the name as taken. The success callback stores the name
 * in account state and on the network player, records the registration, and moves the menu on to
 * choosing a leader.
 */
using Common;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using Sounds;
using UnityEngine;
using Obravel.Logger;

public class EnterNameSection : MonoBehaviour
{
    [SerializeField]
    private UIInput heroNameInput;
    [SerializeField]
    private ChooseHeroMenu _menu;

    private void OnCreateClick()
    {
        var error = UserHelper.IsValidUsername(this.heroNameInput.text);
        if (error != UserHelper.ErrorCode.None)
        {
            // For an error code the switch does not list, the message stays empty and the alert
            // below shows only its title.
            string message = string.Empty;
            switch (error)
            {
                case UserHelper.ErrorCode.Format:
                    message = Language.Get("MainMenu.Alert.Nickname.Format");
                    break;
                case UserHelper.ErrorCode.Reserved:
                case UserHelper.ErrorCode.Banned:
                    message = Language.Get("MainMenu.Alert.Nickname.NotAllowed");
                    break;
                case UserHelper.ErrorCode.Length:
                    // The two numbers are format arguments for the localized length message and
                    // are fixed here rather than read from the validator.
                    message = Language.GetFormatted("MainMenu.Alert.Nickname.Length", 3, 12);
                    break;
                default:
                    break;
            }
            AlertManager.ShowAlert(Language.Get("MainMenu.Alert.Nickname.title"), message);

            return;
        }

        Log.i("[ChooseHeroMenu] OnCreateClick");

        AlertManager.ShowLoadingAlert(null, 30);

        Operations.ChangeNameOp.SendRequest(OnChangeNameHandler, new ChangeNameRequest(this.heroNameInput.text), this.OnChangeNameFail);
    }

    private void OnChangeNameFail(short returnCode)
    {
        AlertManager.HideLoadingAlert();
        // Every returnCode gets the same name-in-use message.
        AlertManager.ShowAlert(Language.Get("MainMenu.Alert.Nickname.title"), Language.Get("MainMenu.Alert.Nickname.Used"));
    }

    private void OnChangeNameHandler(ChangeNameResponse response)
    {
        AlertManager.HideLoadingAlert();

        AccountState.UserInfo.PartyName = this.heroNameInput.text;
        // This is copied from UserInfo after the line above, so the account and the network player
        // carry the same name.
        PhotonNetwork.player.name = AccountState.UserInfo.PartyName;

        AccountState.LocalSettings.NameChosen = true;
        // The device-level name is updated only when the logged-in account is the one saved for
        // this device.
        if (AccountState.LocalSettings.DeviceUserId == AccountState.UserInfo.Id)
            AccountState.LocalSettings.DeviceUserName = AccountState.UserInfo.PartyName;

        LoginInfoKind loginType = CredentialsManager.Instance.IsConnected(LoginInfoKind.Facebook) ? LoginInfoKind.Facebook : LoginInfoKind.Guest;
        Statistics.AddRegistrationEvent(loginType);
        Statistics.AddFlurryEvent("Registration", 
            "LoginType", loginType.ToString()
        );

        _menu.ShowChooseLeader();
    }

    
}
