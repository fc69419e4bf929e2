/*
 * Shows one prize row: the standing range as the title, and the reward and voucher for that
 * range's first position.
 */
using Common.Helpers;
using Common.Types;
using UnityEngine;
using Common;

public class EventPrizeItem : MonoBehaviour
{
    public UILabel titleLabel;
    public EmoticonsLabel valueLabel;
    
    public void SetData(GameEventType eventType, int intervalIndex)
    {
        int beginning, ending;
        if (intervalIndex < GameEventHelper.Intervals.Length)
        {
            ending = GameEventHelper.Intervals[intervalIndex];
            // With example intervals {1, 3, 10}, index 0 gives "1", index 1 gives "2-3" and index
            // 2 gives "4-10". Index 3 is past the end, so it gives "11-...", marked by ending =
            // -1.
            beginning = intervalIndex == 0 ? ending : GameEventHelper.Intervals[intervalIndex-1] + 1;
        }
        else
        {
            beginning = GameEventHelper.Intervals[GameEventHelper.Intervals.Length-1] + 1;
            ending = -1;            
        }
        string standingStr = beginning.ToString() + (beginning == ending ? string.Empty : "-" + (ending == -1 ? "..." : ending.ToString()));
        titleLabel.text = Language.GetFormatted("Screens:Events.Details.PrizeBlock.ItemTitle", standingStr);        

        Funds reward; 
        int voucher;
        // The reward is computed for the first position in the range with an event value of 1.
        GameEventHelper.Reward(beginning, eventType, 1, out reward, out voucher);
        valueLabel.text = reward.ToPriceStr() + ", Ω" + voucher;
    }
}
