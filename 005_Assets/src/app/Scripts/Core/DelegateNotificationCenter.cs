/*
 * Lazily created event bus that maps each NotificationID to a multicast delegate. Observers
 * subscribe by ID, and posting synchronously invokes every delegate under the notification's name,
 * or does nothing if none is registered. One overload builds the payload from alternating key and
 * value arguments, and PostNotificationAction wraps a later post as a state machine action.
 */
using System.Collections.Generic;
using System.Collections;
using Obravel.Logger;
using UnityEngine;

public delegate void DelegateCallback(NotificationCenter.Notification notify);

public delegate void OnNotification(NotificationCenter.Notification notify);

public class DelegateNotificationCenter
{

    public enum NotificationID
    {
        OnQuestUpdate,
        OnEnemyDeath,
        SoldItem,
        OnLevelUp,
        OnRestoreHealth,
        OnRestoreMana,
        OnDefeat,
        ShowBlood,
        ShowDust,
        OnMainHeroDamage,
        OnCrystalHpTake,
        OnCrystalMpTake,
        OnAddExp,
        OnUpdateHeroView,
        OnAbilityUnlock,
        OnOutOfMana,
        OnChangeHealPotion,
        OnChangeManaPotion,
        OnCloseScreen
    }

    private static DelegateNotificationCenter defaultCenter;

    private Dictionary<NotificationID, DelegateCallback> callbackTable = new Dictionary<NotificationID, DelegateCallback>();

    public static DelegateNotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new DelegateNotificationCenter();
            }

            return defaultCenter;
        }
    }


    public void AddObserver(DelegateCallback callback, NotificationID name)
    {
        if (!callbackTable.ContainsKey(name))
        {
            callbackTable.Add(name, callback);
        }
        else
        {
            // Adding the same callback twice subscribes it twice, so it runs twice per post.
            callbackTable[name] += callback;
        }
    }

    public void RemoveObserver(NotificationID name, DelegateCallback callback)
    {
        if (callbackTable.ContainsKey(name))
        {
            // Removing the last callback leaves the key mapped to null, which PostNotification
            // checks for.
            callbackTable[name] -= callback;
        }
    }

    public void PostNotification(Component aSender, NotificationID aName, Hashtable aData)
    {
        PostNotification(new NotificationCenter.Notification(aSender, aName, aData));
    }

    public void PostNotification(Component sender, NotificationID name, params object[] data)
    {
        var obj = new Hashtable();
        // Arguments pair up as key then value, so ("hp", 10, "mp", 5) gives two entries. An odd
        // count reads past the end and throws, and a repeated key throws in Hashtable.Add.
        for (int i = 0; i < data.Length; i += 2)
        {
            obj.Add(data[i], data[i + 1]);
        }
        PostNotification(sender, name, obj);
    }

    public void PostNotification(NotificationCenter.Notification aNotification)
    {
        if (!callbackTable.ContainsKey(aNotification.name))
            return;

        if (callbackTable[aNotification.name] == null)
            return;

        callbackTable[aNotification.name](aNotification);
    }

    public static FiniteStateMachineList.StateAction PostNotificationAction(Component sender, NotificationID name, params object[] data)
    {
        // Sender, ID and data are captured now but posted only when the action runs, through the
        // default center.
        return new FiniteStateMachineList.DelegateAction(() =>{
            DefaultCenter.PostNotification(sender, name, data);});
    }

    public void Clean()
    {
        callbackTable.Clear();
    }
}
