/*
 * Toggle handler that switches the craft list to this filter's item type.
 */
using UnityEngine;

public class CraftFilter : MonoBehaviour
{
    public CraftSelectScreen.ItemType type;
    public CraftSelectScreen craftScreen;
    
    public void OnActivate(bool isChecked)
    {
        // Unchecked events are ignored, so only the newly checked toggle changes the list type.
        if (!isChecked)
            return;

        craftScreen.SetItemsType(type);
    }
}
