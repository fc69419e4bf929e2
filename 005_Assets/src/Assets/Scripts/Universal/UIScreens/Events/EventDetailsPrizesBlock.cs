/*
 * Builds one prize row per standing range for the event type and sets the type-specific comment.
 */
using Common.Helpers;
using Common.Types;
using UnityEngine;
using Common;

public class EventDetailsPrizesBlock : MonoBehaviour
{    
    public UIGrid listContents;
    public GameObject itemPrefab;
    public UILabel commentLabel;
    
    public void SetData(GameEventResponseData eventData)
    {
        // The loop adds one row per interval plus a final open-ended row. Four intervals give five
        // rows.
        for (int i = 0; i < GameEventHelper.Intervals.Length + 1; i++)
        {
            GameObject item = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            item.GetComponentInChildren<EventPrizeItem>().SetData(eventData.GameEventType, i);
        }
        listContents.Reposition();
        commentLabel.text = Language.Get("Screens:Events.Details.PrizeBlock.Comment." + eventData.GameEventType);
    }
}
