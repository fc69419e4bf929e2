using System.Collections;
using UnityEngine;

// Holder of the message that DelegateNotificationCenter hands to its observers.
public class NotificationCenter
{
    public class Notification
    {
        public Component sender;
        public DelegateNotificationCenter.NotificationID name;
        public Hashtable data;

        public Notification(Component aSender, DelegateNotificationCenter.NotificationID aName)
        {
            sender = aSender;
            name = aName;
            data = null;
        }

        public Notification(Component aSender, DelegateNotificationCenter.NotificationID aName, Hashtable aData)
        {
            sender = aSender;
            name = aName;
            data = aData;
        }
    }
}
