/*
 * Fills the running-event info block with the start time, the time left, the objective and the
 * required level, then re-lays out the grid.
 */
using Common.Helpers;
using Common.Types;
using UnityEngine;
using Common;

public class EventDetailsInfoBlock : MonoBehaviour
{
    public UIGrid grid;
    public UILabel startTitleLabel;   
    public UILabel startLabel;
    public UILabel leftTitleLabel;    
    public UILabel leftLabel;
    public UILabel objectiveLabel;  
    public UILabel levelLabel;
    
    public void SetData(GameEventResponseData eventData)
    {
        // The flag is fixed to false, so the "Started" title is used and both time-left labels are
        // filled and shown.
        bool willStart = false;
        startTitleLabel.text = Language.Get("Screens:Events.Details.InfoBlock." + (willStart ? "StartsIn" : "Started"));
        startLabel.text = TimeHelper.GetTimeFormatted(eventData.Created, TimeIntervals.Hour, true, " ");
        if (!willStart)
        {
            leftLabel.text = TimeHelper.GetTimeFormatted(eventData.Finished, TimeIntervals.Hour, false, " ");
        }
        leftTitleLabel.gameObject.SetActive(!willStart);
        leftLabel.gameObject.SetActive(!willStart);
        objectiveLabel.text = EnumExtensions.GetObjective(eventData.GameEventType);      
        // The required level comes from GameEventHelper's definition for the event type, not from
        // eventData.
        levelLabel.text = GameEventHelper.GetGameEvent(eventData.GameEventType).RequiredLevel.ToString();        
        
        grid.Reposition();
    }
}
