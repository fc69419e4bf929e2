/*
 * Applies this button's mercenary filter to the party screen when the button becomes checked.
 */
using UnityEngine;

public class TavernRadioButton : MonoBehaviour
{
    public Mercenaries type;
    public PartyScreen screen;

    void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            screen.Filter(type);
        }
    }
}
