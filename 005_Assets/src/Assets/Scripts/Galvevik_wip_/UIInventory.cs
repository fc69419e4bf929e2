using System;
using System.Collections.Generic;
using Common;
using Common.Types;
using UnityEngine;

// The inventory screen's contents (on the screen object beside UIInventoryScreen): the hero's backpack filtered by
// the screen's tabs, the equipment slots, the hero doll and the hero's stats with the bonus of what is equipped.
// Equipping changes the hero's inventory at once; the server and the hero in the level are updated when the screen
// closes (UpdateCurrentHero).
public class UIInventory : SlotContainer
{
    public static UIInventory Instance;

    [HideInInspector] public bool needsUpdate;
    [HideInInspector] public HeroType currentHeroType;

    public GameObject root3d;
    public Camera inventoryCam;
    public UILabel attackLabel;
    public UILabel defenseLabel;
    public UILabel healthLabel;
    public UILabel manaLabel;

    private static readonly EquippedSlotType[] EquipSlots =
    {
        EquippedSlotType.Weapon, EquippedSlotType.Armor,
        EquippedSlotType.Ring1, EquippedSlotType.Ring2, EquippedSlotType.Ring3, EquippedSlotType.Ring4,
        EquippedSlotType.Scroll1, EquippedSlotType.Scroll2, EquippedSlotType.Scroll3, EquippedSlotType.Scroll4,
        EquippedSlotType.Wings
    };

    private readonly List<UIInventorySlot> equipmentSlots = new List<UIInventorySlot>();
    private Inventory inventory;
    private SlotType currentFilter = SlotType.None;
    private BaseUnitCharacter doll;

    void Awake()
    {
        Instance = this;
        slots = new List<UIItemSlot>();

        if (slotPrefab == null || slotPrefab.GetComponent<UIInventorySlot>() == null)
            slotPrefab = Resources.Load("UIInventorySlot", typeof(GameObject)) as GameObject;

        currentHeroType = AccountState.CurrentHero.Type;
        inventory = AccountState.CurrentHero.HeroInventory;

        foreach (EquippedSlotType equipSlot in EquipSlots)
        {
            GameObject go = NGUITools.AddChild(gameObject, slotPrefab);
            go.name = "Equip" + equipSlot;
            UIInventorySlot slot = go.GetComponent<UIInventorySlot>();
            slot.equipSlot = equipSlot;
            slot.MarkDirty();
            equipmentSlots.Add(slot);
        }
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnSoldItem, DelegateNotificationCenter.NotificationID.SoldItem);
    }

    void Start()
    {
        Refresh();
    }

    void OnDestroy()
    {
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.SoldItem, OnSoldItem);
        if (Instance == this)
            Instance = null;
    }

    // the sold item is gone from the backpack
    void OnSoldItem(NotificationCenter.Notification notification)
    {
        Refresh();
    }

    public override void Filter(Enum type)
    {
        currentFilter = type == null ? SlotType.None : (SlotType)type;

        items = new List<InvGameItem>(inventory.Items);
        items.Sort();

        ClearSlots();
        int index = 0;
        foreach (InvGameItem item in items)
        {
            if (!Inventory.IsItemShownInInventory(item) || item.baseItem.slot == SlotType.Gem)
                continue;
            if (currentFilter != SlotType.None && item.baseItem.slot != currentFilter)
                continue;

            UIInventorySlot slot = (UIInventorySlot)GetSlot(index++);
            slot.name = "InvItem" + index;
            slot.SlotItem = item;
            SellButtonOf(slot, index);
        }

        if (backpack != null)
            backpack.Reposition();
        if (dPanel != null)
            dPanel.ResetPosition();
    }

    private void SellButtonOf(UIInventorySlot slot, int index)
    {
        SellButton sellButton = slot.GetComponentInChildren<SellButton>();
        if (sellButton == null)
        {
            sellButton = NGUITools.AddChild(slot.gameObject).AddComponent<SellButton>();
            sellButton.slot = slot;
        }
        sellButton.name = "InvSell" + index;
    }

    public void OnSlotClick(UIInventorySlot slot, InvGameItem item)
    {
        if (slot.equipSlot != EquippedSlotType.None || item.Equiped)
            Unequip(item);
        else
            Equip(item);
    }

    public void Equip(InvGameItem item)
    {
        InvBaseItem baseItem = item.baseItem;
        if (baseItem.MinHeroLevel > AccountState.CurrentHero.Level)
        {
            AlertManager.ShowAlert(Language.Get("Screens:Alert.Inventory.Equip.Title"),
                Language.GetFormatted("Screens:Inventory.LevelRequirement", baseItem.MinHeroLevel));
            return;
        }
        if (baseItem.Type != HeroType.Any && baseItem.Type != currentHeroType)
        {
            AlertManager.ShowAlertLang("Screens:Alert.Inventory.WrongHero");
            return;
        }

        EquippedSlotType equipSlot = EquipSlotFor(baseItem.slot);
        if (equipSlot == EquippedSlotType.None)
        {
            AlertManager.ShowAlertLang("Screens:Alert.Inventory.NotEquipable");
            return;
        }

        inventory.EquipItem(item, equipSlot);
        needsUpdate = true;
        Refresh();
    }

    public void Unequip(InvGameItem item)
    {
        if (!item.Equiped)
            return;

        // The hero always holds a weapon and wears an armor: they are only replaced
        if (item.slot == EquippedSlotType.Weapon || item.slot == EquippedSlotType.Armor)
        {
            AlertManager.ShowAlertLang("Screens:Alert.Inventory.Unequip");
            return;
        }

        inventory.UnequipItem(item.slot);
        needsUpdate = true;
        Refresh();
    }

    private EquippedSlotType EquipSlotFor(SlotType slot)
    {
        switch (slot)
        {
            case SlotType.Weapon:
                return EquippedSlotType.Weapon;
            case SlotType.Armor:
                return EquippedSlotType.Armor;
            case SlotType.Wings:
                return EquippedSlotType.Wings;
            case SlotType.Ring:
                return FreeSlot(EquippedSlotType.Ring1, EquippedSlotType.Ring4);
            case SlotType.Scroll:
                return FreeSlot(EquippedSlotType.Scroll1, EquippedSlotType.Scroll4);
        }
        return EquippedSlotType.None;
    }

    // The first empty slot of the range, else the first one (its item is replaced)
    private EquippedSlotType FreeSlot(EquippedSlotType first, EquippedSlotType last)
    {
        for (EquippedSlotType s = first; s <= last; s++)
        {
            if (inventory.GetEquipedItem(s) == null)
                return s;
        }
        return first;
    }

    public void Refresh()
    {
        Filter(currentFilter);
        foreach (UIInventorySlot slot in equipmentSlots)
            slot.MarkDirty();
        UpdateDoll();
        UpdateStats();
    }

    private void UpdateDoll()
    {
        if (root3d == null)
            return;
        if (doll == null)
            doll = Inventory.CreateDoll(AccountState.CurrentHero, root3d.transform, inventoryCam, new Vector3(0, -1.15f, 2));
        else
            Inventory.UpdateEquipment(inventory, doll);
    }

    private void UpdateStats()
    {
        StatsBonus bonus = inventory.CalculateStatsBonus();
        if (doll == null)
        {
            // no hero doll to read the hero's own stats from: the bonus of the equipment alone
            if (attackLabel != null)
                attackLabel.text = InvStat.StatToString(InvStat.Identifier.Damage, bonus.str);
            if (defenseLabel != null)
                defenseLabel.text = InvStat.StatToString(InvStat.Identifier.Armor, bonus.def);
            if (healthLabel != null)
                healthLabel.text = InvStat.StatToString(InvStat.Identifier.Health, bonus.hp);
            if (manaLabel != null)
                manaLabel.text = InvStat.StatToString(InvStat.Identifier.Mana, bonus.mp);
            return;
        }

        if (attackLabel != null)
            attackLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Damage, doll, bonus);
        if (defenseLabel != null)
            defenseLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Armor, doll, bonus);
        if (healthLabel != null)
            healthLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Health, doll, bonus);
        if (manaLabel != null)
            manaLabel.text = InvStat.StatWithBonusToString(InvStat.Identifier.Mana, doll, bonus);
    }

    // Sends the changed equipment to the server and dresses the hero of the level in it
    public void UpdateCurrentHero()
    {
        needsUpdate = false;
        inventory.Sync(currentHeroType, UpdateHeroEquipment);
    }

    private void UpdateHeroEquipment()
    {
        if (Hero.Unit != null)
            Inventory.UpdateEquipment(AccountState.CurrentHero.HeroInventory, Hero.Unit);
    }
}
