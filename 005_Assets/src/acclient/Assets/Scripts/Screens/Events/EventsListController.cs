/*
 * Shows the list of game events and keeps a static set of event ids whose reward the user has
 * received. That set is loaded from Keys storage in Awake and saved in OnDestroy. It is stored as
 * a comma-separated string under a key that includes the user id. The screen listens to
 * MessageService for event updates. Each handled update rebuilds the list and then drops rewarded
 * ids that no longer appear among the events. The first list handled in a process is always
 * treated as not cached.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Obravel.Logger;
using Obravel.Storage;
using Common.Types;
using Screens;
using static CustomNetwork;
using Obravel.ByteParser;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;

public class EventsListController : UIScreen
{
    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    public GameObject itemPrefab;

    /// <summary>
    /// Static, so the set is shared by all instances of the screen and outlives a destroyed screen
    /// until the next Load replaces its contents.
    /// </summary>
    private static HashSet<long> rewardedEvents = new HashSet<long>();
    /// <summary>
    /// Static, so only the very first list handled after start-up is forced to be treated as fresh.
    /// </summary>
    private static bool loadedEventsOnce;

    /// <summary>
    /// {0} is filled with the user id, so each account keeps its own rewarded list.
    /// </summary>
    private const string REWARDED_EVENTS_KEY = "Events.{0}.RewardedEvents";
    private const string REWARDED_EVENTS_SEPARATOR = ",";

    void Awake()
    {
        LoadRewardedList();
        MessageService.Instance.newsAndEventsDelegate += NewsAndEventsUpdated;
    }

    void OnDestroy()
    {
        MessageService.Instance.newsAndEventsDelegate -= NewsAndEventsUpdated;
        SaveRewardedList();
    }
    
    public override void Open(object[] param)
    {
        // When this returns false, nothing is built here. The list is then filled only through
        // NewsAndEventsUpdated.
        if (MessageService.Instance.LoadNewsAndEvents(immediately: true))
        {
            // Cached.
            GameEventListHandler(MessageService.Instance.Events, true);
        }
    }

    public override void ScreenRestored()
    {
        // A restored screen keeps its scroll position and treats the events as cached.
        if (MessageService.Instance.IsEventsLoaded)
        {
            UpdateList(MessageService.Instance.Events, true, resetPosition: false);
        }
    }

    void NewsAndEventsUpdated()
    {
        GameEventListHandler(MessageService.Instance.Events, false);
    }

    void GameEventListHandler(List<GameEventResponseData> eventsList, bool isCached)
    {
        if (!loadedEventsOnce)
        {
            // MessageService initial events never cached..
            loadedEventsOnce = true;
            isCached = false;
        }

        UpdateList(eventsList, isCached, resetPosition: true);

        // To avoid occupying memory.
        DeleteUnusedRewardedEvents(eventsList);
    }

    void UpdateList(List<GameEventResponseData> eventsList, bool isCached, bool resetPosition)
    {
        // The list is rebuilt from scratch. When requested, the scroll is reset both before and
        // after Reposition lays out the new items.
        AnimationHelper.ClearChildren(listContents.transform);

        if (resetPosition)
        {
            dragPanel.ResetPosition();
        }

        int n = 0;
        foreach (GameEventResponseData data in eventsList)
        {
            GameObject item = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            // Each item receives its zero-based position in eventsList.
            item.GetComponentInChildren<EventListItem>().SetData(data, n++, isCached);
        }
        listContents.Reposition();

        if (resetPosition)
        {
            dragPanel.ResetPosition();
        }
    }

    static void LoadRewardedList()
    {
        rewardedEvents.Clear();
        string idsStr = Keys.GetString(string.Format(REWARDED_EVENTS_KEY, AccountState.UserInfo.Id), string.Empty);
        // RemoveEmptyEntries turns an empty stored string into an empty set; "12,,34" gives {12,
        // 34}.
        string[] ids = idsStr.Split(REWARDED_EVENTS_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        for (int x = 0, xLen = ids.Length; x < xLen; ++x)
        {
            rewardedEvents.Add(long.Parse(ids[x]));
        }
    }

    static void SaveRewardedList()
    {
        List<string> ids = new List<string>();
        foreach (long eventId in rewardedEvents)
        {
            ids.Add(eventId.ToString());
        }
        Keys.SetString(string.Format(REWARDED_EVENTS_KEY, AccountState.UserInfo.Id), string.Join(REWARDED_EVENTS_SEPARATOR, ids.ToArray()));
    }

    public static bool IsRewardReceived(long eventId)
    {
        return rewardedEvents.Contains(eventId);
    }

    public static void SetRewardReceived(long eventId, bool received)
    {
        // Does nothing when the state already matches, so repeated calls are harmless.
        if (IsRewardReceived(eventId) == received)
        {
            return;
        }

        if (received)
        {
            rewardedEvents.Add(eventId);
        }
        else
        {
            rewardedEvents.Remove(eventId);
        }
    }

    /// <summary>
    /// Keeps only the ids that still occur in eventsList. For example, rewarded {5, 7} with events
    /// 7 and 9 leaves {7}. The check compares every rewarded id with every event, and the field is
    /// replaced with a new set.
    /// </summary>
    static void DeleteUnusedRewardedEvents(List<GameEventResponseData> eventsList)
    {
        HashSet<long> retainedEvents = new HashSet<long>();
        foreach (long eventId in rewardedEvents)
        {
            foreach (GameEventResponseData data in eventsList)
            {
                if (eventId == data.Id)
                {
                    retainedEvents.Add(eventId);
                    break;
                }
            }
        }
        rewardedEvents = retainedEvents;
    }
}
