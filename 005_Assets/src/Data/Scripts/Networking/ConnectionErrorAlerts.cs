/// <summary>
/// A static holder for a disconnect alert call; invoking it has no visible effect.
/// </summary>
public static class ConnectionErrorAlerts
{

    static public void ShowDisconnectAlert()
    {
    }
}
