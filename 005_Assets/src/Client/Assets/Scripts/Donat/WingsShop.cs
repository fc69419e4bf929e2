/*
 * Lists the wing items the current hero can use and lets the player preview, equip or unequip them
 * on a 3D doll. When the screen is destroyed, it syncs the inventory if anything changed. Awake
 * builds the catalog and the doll. Filter turns the catalog into one WingsSlot per item in Buy,
 * Equip or Unequip mode, and the slots call back into Preview, Equip and Unequip. lastPreview and
 * lastEquipped track the highlighted slot and the worn slot across these calls. The changed flag
 * decides whether OnDestroy sends a sync.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Obravel.Operations.CustomOperations;
using Obravel.Logger;
using static CustomNetwork;
using Common.Operations.RequestAndResponse;
using Newtonsoft.Json;
using Common.Types;

public class WingsShop : GenericSlotContainer<WingsSlot>
{
    public UISprite activeWings;

    public GameObject root3d;
    public Camera inventoryCam;

    public enum FilterType
    {
        Buy,
        Wear,
    }

    /// <summary>
    /// Catalog of wing templates for the current hero, built once in Awake. Filter hands out slot
    /// indices in this order.
    /// </summary>
    List<InvGameItem> wingItems;

    BaseUnitCharacter unit;
    WingsSlot lastPreview;
    WingsSlot lastEquipped;

    bool changed;

    void Awake()
    {
        slots = new List<WingsSlot>();

        wingItems = new List<InvGameItem>();
        foreach (InvBaseItem i in InvDatabase.Instance.items)
        {
            // Keeps wings made for the current hero's type or for any hero.
            if (i.slot == SlotType.Wings && (i.Type == AccountState.CurrentHero.Type || i.Type == HeroType.Any))
            {
                InvGameItem item = new InvGameItem(i);
                wingItems.Add(item);
            }
        }
        // Calling Sort and then Reverse gives the opposite of InvGameItem's own ordering.
        wingItems.Sort();
        wingItems.Reverse();

        unit = Inventory.CreateDoll(AccountState.CurrentHero, root3d.transform, inventoryCam, new Vector3(0, -1.15f, 2));
    }

    void Start()
    {
        Filter(null); // Only one filter
    }

    public override void Filter(Enum type)
    {
        // Both trackers are cleared because every slot is rebuilt below and picked again from the
        // inventory.
        lastPreview = null;
        lastEquipped = null;

        Dictionary<int, InvGameItem> items = new Dictionary<int, InvGameItem>();
        // Maps owned wings by base item ID. If the inventory holds several copies of one item,
        // only the first one found is used.
        foreach (InvGameItem item in AccountState.CurrentHero.HeroInventory.Items)
        {
            if (item.baseItem.slot == SlotType.Wings && !items.ContainsKey(item.baseItemID))
                items.Add(item.baseItemID, item);
        }

        int i = 0;
        foreach (InvGameItem item in wingItems)
        {
            // The slot index follows wingItems, so the i-th catalog wing lands in slot i.
            WingsSlot slot = GetSlot(i++);

            // Unowned wings show the catalog template for buying. Owned wings show the inventory
            // instance, and its Equiped flag picks Unequip or Equip mode.
            if (!items.ContainsKey(item.baseItemID))
            {
                slot.SetItem(item, WingsSlot.Mode.Buy, this);
            }
            else
            {
                InvGameItem gItem = items[item.baseItemID];
                slot.SetItem(gItem, gItem.Equiped ? WingsSlot.Mode.Unequip : WingsSlot.Mode.Equip, this);

                if (gItem.Equiped)
                {
                    lastEquipped = slot;
                    lastPreview = slot;
                    UpdateDoll(gItem);
                    UpdateIcon(gItem);
                }
            }
        }

        backpack.Reposition();
        dPanel.ResetPosition();
    }

    protected override GameObject SlotGameObject(WingsSlot slot)
    {
        return slot.gameObject;
    }

    public void Preview(WingsSlot slot)
    {
        // Clicking the slot that is already previewed does nothing, so the same wing model is not
        // instantiated again.
        if (slot == lastPreview)
            return;

        if (lastPreview != null)
            lastPreview.SetPreviewMode(false);
        slot.SetPreviewMode(true);
        lastPreview = slot;

        UpdateDoll(slot.gameItem);
    }

    public void Equip(WingsSlot slot)
    {
        // Marks the session so that OnDestroy syncs the inventory.
        changed = true;
        Preview(slot);

        // Clears the wings slot before equipping, so only one pair is worn.
        AccountState.CurrentHero.HeroInventory.UnequipItem(EquippedSlotType.Wings);

        AccountState.CurrentHero.HeroInventory.EquipItem(slot.gameItem, EquippedSlotType.Wings);

        // The slot that was worn before goes back to Equip mode. If it is this same slot, the
        // SetItem below switches it straight back to Unequip.
        if (lastEquipped != null)
            lastEquipped.SetItem(lastEquipped.gameItem, WingsSlot.Mode.Equip, this);

        lastEquipped = slot;

        // Unequip mode also turns on this slot's preview highlight.
        slot.SetItem(slot.gameItem, WingsSlot.Mode.Unequip, this);

        UpdateIcon(slot.gameItem);
    }

    public void Unequip()
    {
        changed = true;

        unit.UnequipWings(false, true);

        AccountState.CurrentHero.HeroInventory.UnequipItem(EquippedSlotType.Wings);

        if (lastEquipped != null)
        {
            lastEquipped.SetItem(lastEquipped.gameItem, WingsSlot.Mode.Equip, this);
            lastEquipped = null;
        }

        if (lastPreview != null)
        {
            lastPreview.SetPreviewMode(false);
            lastPreview = null;
        }

        activeWings.gameObject.SetActive(false);
    }

    private void UpdateDoll(InvGameItem gameItem)
    {
        // Each call instantiates a new copy of the item's attachment prefab and hands it to the
        // doll.
        var wing = (GameObject)GameObject.Instantiate(gameItem.baseItem.Attachment);
        Inventory.PrepareItemForInventory(wing);
        unit.ChangeWings(wing, true);
    }

    private void UpdateIcon(InvGameItem gameItem)
    {
        activeWings.gameObject.SetActive(true);
        activeWings.atlas = gameItem.baseItem.iconAtlas;
        activeWings.spriteName = gameItem.baseItem.iconName;
    }

    void OnDestroy()
    {
        // Nothing is sent if the player only browsed or previewed.
        if (!changed)
            return;

        // TryEguipWing runs as the sync callback. It dresses the hero's unit with whatever the
        // inventory now reports as equipped.
        AccountState.CurrentHero.HeroInventory.Sync(AccountState.CurrentHero.Type, TryEguipWing);
    }

    /// <summary>
    /// Static, and reads only AccountState and Hero, so it uses no field of this shop.
    /// </summary>
    static void TryEguipWing()
    {
        InvGameItem ringItem = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);

        if (ringItem == null)
        {
            Hero.Unit.UnequipWings(true, true);
        }
        else
        {
            Hero.Unit.ChangeWings(ringItem);
        }
    }
}
