using System;

/// <summary>The session with the game server: logging out drops the connection and the credentials.</summary>
public class ConnectSession : UnityEngine.MonoBehaviour
{
    public void Logout(Action onLogout)
    {
        Connection.Instance.Disconnect(() =>
        {
            CredentialsManager.Instance.LogoutAll();
            AccountState.OnLogout();
            if (onLogout != null) onLogout();
        });
    }
}
