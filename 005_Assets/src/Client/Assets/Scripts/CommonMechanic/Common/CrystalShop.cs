/*
 * Shop variant limited to scroll slots and Crystal quality items. When a purchase returns items,
 * it shows the bought-items alert, typed by the slot item's base item id.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Types;

public class CrystalShop : Shop
{
    protected override void Awake()
    {
        base.Awake();
        Filter(SlotType.Scroll);
    }

    protected override QualityType[] AllowQualityItem
    {
        get { return new [] { QualityType.Crystal }; }
    }

    void OnSkipClick()
    {}
    
    public override void OnBuyItem(InvGameItem slotItem, List<InvGameItem> items)
    {
        if (items != null)
        {
            ShowBoughtAlert(items, (BaseItemType)(short)slotItem.baseItemID);
        }
    }    
}
