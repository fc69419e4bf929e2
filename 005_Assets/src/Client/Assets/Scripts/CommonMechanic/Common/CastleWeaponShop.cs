/*
 * Shop variant limited to weapon slots and to Normal and Crystal quality items. After a purchase
 * that returned items, it shows the bought-items alert, keyed by the slot item's base type.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Types;

public class CastleWeaponShop : Shop
{
    protected override void Awake()
    {
        base.Awake();
        Filter(SlotType.Weapon);
    }

    protected override QualityType[] AllowQualityItem
    {
        get { return new[] { QualityType.Normal, QualityType.Crystal }; }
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
