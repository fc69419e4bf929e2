/*
 * A click closes the popup, and destroying this object also closes the screen.
 */
using UnityEngine;

public class CloseFullInventory : MonoBehaviour
{
    void OnClick()
    {
        PopUpController.ClosePopUp(false);
    }

    void OnDestroy()
    {
        ScreenController.Close();
    }
}
