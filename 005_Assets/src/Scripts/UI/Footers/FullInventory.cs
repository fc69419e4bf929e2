using System;
using UnityEngine;

// The popup telling that the backpack is full (Popups.InventoryFull): how many items to sell. onClose runs when it closes.
public class FullInventory : MonoBehaviour
{
    public UILabel itemsConunLabel;
    public Action onClose;

    void OnDestroy()
    {
        if (onClose != null)
            onClose();
    }
}
