/*
 * Period toggle: when checked, it passes its period to the rating controller; unchecking is
 * ignored.
 */
using UnityEngine;
using Obravel.Logger;

public class RatingFilter : MonoBehaviour
{
    public RatingController.RatingPeriod period;
    public RatingController ratingScreen;

    public void OnActivate(bool isChecked)
    {
        if (!isChecked)
        {
            return;
        }

        ratingScreen.SetPeriod(period);
    }
}
