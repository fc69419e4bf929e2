/*
 * When checked, asks the rating screen to show this filter's period tab; unchecking is ignored.
 */
using UnityEngine;

public class ArenaFilter : MonoBehaviour
{
    public ArenaDefenderList.TapId period;
    public ArenaDefenderList ratingScreen;

    public void OnActivate(bool isChecked)
    {
        if (!isChecked)
            return;
        this.ratingScreen.ShowTab(this.period);
    }
}
