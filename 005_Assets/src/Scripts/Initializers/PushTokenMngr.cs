using Obravel.Logger;

// Asks the device's push service for this device's token; this build's device has no push service, so there is no token
public class PushTokenMngr
{
    private static PushTokenMngr instance;

    public static PushTokenMngr Instance
    {
        get { return instance ?? (instance = new PushTokenMngr()); }
    }

    public void GetToken()
    {
        Log.i("PushTokenMngr: no push service on this device, no token");
    }
}
