/*
 * A row in the events list. SetData shows the title and time, and syncs the server's reward flag
 * unless the data is cached. It shows a Rewards button when a reward can be claimed, and a Details
 * button otherwise. Update refreshes the time label about every ten seconds. A click opens the
 * EventDetails screen for this event.
 */
using Obravel.Logger;
using Common.Operations.RequestAndResponse;
using Common.Types;
using System;
using System.Collections.Generic;
using Obravel.Common;
using UnityEngine;
using Common.Helpers;
using Common;

public class EventListItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel timeLabel;
    public UISprite buttonBG;
    public UILabel buttonLabel;
    
    GameEventResponseData eventData;
    /// <summary>
    /// SetData always sets this to true, so UpdateTimeLabel formats the finish time.
    /// </summary>
    bool eventStarted;
    bool eventEnded;
    DateTime lastLabelUpdate;
    int index;
    
    public void SetData(GameEventResponseData eventData, int index, bool isCached)
    {
        this.eventData = eventData;
        eventStarted = true;
        eventEnded = eventData.IsEnded;
        this.index = index;
        titleLabel.text = eventData.Title;
        UpdateTimeLabel();

        // The reward counts as earned whenever the server sent a CurrentIsRewarded value of either
        // true or false. Only fresh data overwrites the locally stored received flag.
        bool rewarded = eventData.Data != null && eventData.Data.CurrentIsRewarded.HasValue;
        bool rewardEarned = rewarded;        
        if (rewarded && !isCached)
        {
            EventsListController.SetRewardReceived(eventData.Id, eventData.Data.CurrentIsRewarded.Value);            
        }
        bool rewardReceived = EventsListController.IsRewardReceived(eventData.Id);
        // Claimable means ended, level met, earned and not yet received. Any other case shows
        // Details.
        bool rewardAvailable = eventEnded && eventData.IsCurrentUserMetLevelRequirements() && rewardEarned && !rewardReceived;
        if (rewardAvailable)
        {
            buttonBG.spriteName = "blue_btn";
            buttonLabel.text = Language.Get("General.Rewards");
        }
        else
        {
            buttonBG.spriteName = "red_btn";
            buttonLabel.text = Language.Get("General.Details");
        }
    }
    
    /// <summary>
    /// Picks the start or finish time and formats it in an NGUI color tag. An ended event is
    /// wrapped in a second color tag. For an event still running, a time before CustomDate.Now is
    /// raised to now. It records when the label was last refreshed.
    /// </summary>
    void UpdateTimeLabel()
    {
        int seconds = 0;      
        if (!eventStarted)
        {
            seconds = eventData.Created;
            if (seconds < CustomDate.Now)
            {
                seconds = CustomDate.Now;
            }                
        }
        else
        {
            seconds = eventData.Finished;
            if (!eventEnded && seconds < CustomDate.Now)
            {
                seconds = CustomDate.Now;
            }            
        }
        string timeStr = "[FBBC47]" + TimeHelper.GetTimeFormatted(seconds, TimeIntervals.Hour, false, " ") + "[-]";
        if (!eventStarted)
        {
            timeLabel.text = Language.GetFormatted("Screens:Events.List.StartsIn", timeStr);
        }
        else if (eventEnded)
        {
            timeLabel.text = "[FB4D38]" + Language.GetFormatted("Screens:Events.List.Finished", timeStr) + "[-]";
        }
        else
        {
            timeLabel.text = Language.GetFormatted("Screens:Events.List.TimeLeft", timeStr);
        
        }
        lastLabelUpdate = DateTime.UtcNow;
    }
    
    void Update()
    {
        if (eventData == null)
        {
            return;
        }
        TimeSpan timeSinceLastLabelUpdate = new TimeSpan(DateTime.UtcNow.Ticks - lastLabelUpdate.Ticks);
        // The threshold grows by 0.1 s per row index, so refreshes are staggered. Row 5 refreshes
        // after 10.5 s.
        if (timeSinceLastLabelUpdate.TotalSeconds > 10 + index * 0.1f)
        {
            UpdateTimeLabel();
        }
    }

    void OnButtonClick()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.EventDetails, eventData);    
    }
}
