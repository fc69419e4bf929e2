using Common;
using Common.Types;
using UnityEngine;
using Common;

// A slot of the inventory screen: a backpack slot shows the item put in it, an equipment slot shows what the
// hero wears in its equipSlot. A click hands the item to the inventory (equip or unequip).
public class UIInventorySlot : UIItemSlot
{
    public EquippedSlotType equipSlot = EquippedSlotType.None;
    public UILabel equipedLabel;

    private InvGameItem slotItem;
    private bool dirty;

    public InvGameItem SlotItem
    {
        get
        {
            if (equipSlot != EquippedSlotType.None && AccountState.CurrentHero != null)
                return AccountState.CurrentHero.HeroInventory.GetEquipedItem(equipSlot);
            return slotItem;
        }
        set
        {
            slotItem = value;
            MarkDirty();
        }
    }

    protected override InvGameItem ObservedItem
    {
        get { return SlotItem; }
    }

    public void MarkDirty()
    {
        dirty = true;
    }

    void Update()
    {
        if (dirty)
        {
            dirty = false;
            UpdateItem();
        }
    }

    public override void UpdateItem()
    {
        base.UpdateItem();
        InvGameItem item = ObservedItem;
        if (equipedLabel != null)
            equipedLabel.text = item != null && item.Equiped && equipSlot == EquippedSlotType.None ? Language.Get("Screens:Inventory.Equiped") : "";
    }

    public override InvGameItem Replace(InvGameItem item)
    {
        if (item == null)
        {
            slotItem = null;
            MarkDirty();
            return null;
        }

        if (UIInventory.Instance != null)
            UIInventory.Instance.OnSlotClick(this, item);
        return item;
    }
}
