using Common.Types;
using UnityEngine;

// A slot of the profile screen: shows what the profile's hero wears in one equipment slot.
public class EquipmentSlot : UIItemSlot
{
    public EquippedSlotType slot = EquippedSlotType.None;

    public HeroView HeroView { get; set; }

    protected override InvGameItem ObservedItem
    {
        get { return HeroView == null ? null : HeroView.HeroInventory.GetEquipedItem(slot); }
    }

    // The profile only shows the equipment
    public override InvGameItem Replace(InvGameItem item)
    {
        return null;
    }
}
