using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common;
using Common.Types;
using Obravel.Operations.CustomOperations;
using UnityEngine;

// The hero's inventory: the backpack (every item the hero owns) and the equipped slots.
// Equipped items are items of the backpack whose slot is not None.
public class Inventory
{
    private readonly List<InvGameItem> items;
    private StatsBonus statsBonusCache;

    // isMine: the player's own hero (not a profile's); the inventory keeps no difference
    public Inventory(bool isMine, List<InvGameItem> items)
    {
        this.items = items ?? new List<InvGameItem>();
    }

    public List<InvGameItem> Items
    {
        get { return items; }
    }

    public List<InvGameItem> Equiped
    {
        get { return items.FindAll(item => item.Equiped); }
    }

    #region Items

    public void AddItem(InvGameItem item)
    {
        if (item == null || items.Contains(item))
            return;

        items.Add(item);
        if (item.Equiped)
            ClearCache();
    }

    public void RemoveItem(long uid)
    {
        int index = items.FindIndex(item => item.uid == uid);
        if (index < 0)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Remove item: no item with uid {0}.", uid);
            return;
        }

        if (items[index].Equiped)
            ClearCache();
        items.RemoveAt(index);
    }

    public InvGameItem GetAnyItemByBaseId(int baseId)
    {
        return items.Find(item => item.baseItemID == baseId);
    }

    public int GetNumberOfItemsByBaseId(int baseId)
    {
        int count = 0;
        foreach (InvGameItem item in items)
        {
            if (item.baseItemID == baseId)
                count += item.Count;
        }
        return count;
    }

    #endregion Items

    #region Equipment

    public InvGameItem GetEquipedItem(EquippedSlotType slot)
    {
        if (slot == EquippedSlotType.None)
            return null;
        return items.Find(item => item.slot == slot);
    }

    public List<InvGameItem> GetEquipedItems(SlotType slot)
    {
        return items.FindAll(item => item.Equiped && item.baseItem != null && item.baseItem.slot == slot);
    }

    public void EquipItem(InvGameItem item, EquippedSlotType slot)
    {
        if (item == null || slot == EquippedSlotType.None)
            return;

        InvGameItem current = GetEquipedItem(slot);
        if (current != null && current != item)
            current.slot = EquippedSlotType.None;

        item.slot = slot;
        if (!items.Contains(item))
            items.Add(item);

        ClearCache();
    }

    public void UnequipItem(EquippedSlotType slot)
    {
        InvGameItem current = GetEquipedItem(slot);
        if (current == null)
            return;

        current.slot = EquippedSlotType.None;
        ClearCache();
    }

    // Bonus of every equipped item to the hero's stats
    public StatsBonus CalculateStatsBonus()
    {
        if (statsBonusCache == null)
        {
            statsBonusCache = new StatsBonus();
            foreach (InvGameItem item in items)
            {
                if (item.Equiped && item.baseItem != null)
                    statsBonusCache.ApplyStats(item.CalculateStats());
            }
        }
        StatsBonus bonus = new StatsBonus();
        bonus.Add(statsBonusCache);
        return bonus;
    }

    public void ClearCache()
    {
        statsBonusCache = null;
    }

    #endregion Equipment

    #region Server

    // Sends the inventory (what is equipped where) of the hero to the server
    public void Sync(HeroType heroType, Action onSynced)
    {
        var table = new ExitGames.Client.Photon.Hashtable[items.Count];
        for (int i = 0; i < items.Count; i++)
            table[i] = ItemResponseData.SerializeToHashtable(items[i]);

        CustomNetwork.Operations.UpdateInventoryOp.SendRequest(
            delegate(UpdateInventoryResponse response)
            {
                Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Inventory synchronized {0}.", response.ToString());
                if (onSynced != null)
                    onSynced();
            },
            new UpdateInventoryRequest(table, (byte)heroType),
            delegate(short returnCode)
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.RESPONSE, "Inventory not synchronized: {0}.", returnCode);
            });
    }

    public void SellItem(InvGameItem item)
    {
        if (item == null)
            return;

        AlertManager.ShowLoadingAlert();
        CustomNetwork.Operations.SellItemOp.SendRequest(
            delegate(SellItemResponse response)
            {
                AlertManager.HideAlert();
                Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Item sold {0}.", response.ToString());
                // the answer carries the gold paid for it (applied by the operation's post-process)
                RemoveItem(response.ItemId);
                DelegateNotificationCenter.DefaultCenter.PostNotification(new NotificationCenter.Notification(null, DelegateNotificationCenter.NotificationID.SoldItem));
            },
            new SellItemRequest(item.uid),
            delegate(short returnCode)
            {
                AlertManager.HideAlert();
                Logger.WriteInfo(LevelType.ERROR, LogOperation.RESPONSE, "Item not sold: {0}.", returnCode);
                AlertManager.ShowAlertLang("Screens:Alert.Inventory.SellFailed");
            });
    }

    public void BuyItem(InvBaseItem baseItem, Action<List<InvGameItem>> onBought)
    {
        if (baseItem == null)
            return;

        AlertManager.ShowLoadingAlert();
        CustomNetwork.Operations.BuyItemOp.SendRequest(
            delegate(BuyItemResponse response)
            {
                AlertManager.HideAlert();
                Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Item bought {0}.", response.ToString());
                List<InvGameItem> newItems = ItemResponseData.DeserializeToGameItems(response.Items);
                // potions to the hero's potions, items to the inventory
                AccountState.AddGeneratedItems(newItems);

                if (onBought != null)
                    onBought(newItems);
            },
            new BuyItemRequest(baseItem.id16),
            delegate(short returnCode)
            {
                AlertManager.HideAlert();
                Logger.WriteInfo(LevelType.ERROR, LogOperation.RESPONSE, "Item not bought: {0}.", returnCode);
                AlertManager.ShowAlertLang("Screens:Shop.BuyFailed");
            });
    }

    #endregion Server

    #region Static

    private static Inventory CurrentInventory
    {
        get { return AccountState.CurrentHero != null ? AccountState.CurrentHero.HeroInventory : null; }
    }

    // Items lying in the backpack (not equipped, not gems)
    public static int PocketItemsCount
    {
        get
        {
            Inventory inventory = CurrentInventory;
            if (inventory == null) return 0;
            int count = 0;
            foreach (InvGameItem item in inventory.items)
            {
                if (!item.Equiped && IsItemShownInInventory(item) && !IsGem(item))
                    count++;
            }
            return count;
        }
    }

    public static int GemsCount
    {
        get
        {
            Inventory inventory = CurrentInventory;
            if (inventory == null) return 0;
            int count = 0;
            foreach (InvGameItem item in inventory.items)
            {
                if (IsGem(item))
                    count += item.Count;
            }
            return count;
        }
    }

    private static bool IsGem(InvGameItem item)
    {
        return item.baseItem != null && item.baseItem.slot == SlotType.Gem;
    }

    // Funds, potions and other resources (negative ids or no slot) are not items of the inventory
    public static bool IsItemShownInInventory(InvGameItem item)
    {
        if (item == null || item.baseItemID < 0 || item.baseItem == null)
            return false;
        return item.baseItem.slot != SlotType.None && item.baseItem.slot != SlotType.HealthPotion;
    }

    public static void ShowItemBoughtAlert(List<InvGameItem> items, BaseItemType type)
    {
        if (items == null || items.Count == 0)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No items bought for {0}.", type);
            return;
        }

        string names = string.Join(", ", items.ConvertAll(item => "[fbbc47]" + item.name + "[-]").ToArray());
        AlertManager.ShowItemsAlert(items, (DelegateButton.ButtonAction)null,
            Language.Get("Screens:Inventory.NewItem.Title"),
            Language.Get("Screens:Inventory.NewItem.Subtitle"),
            Language.GetFormatted("Screens:Shop.BuySuccess.Text", names));
    }

    public static void UpdateEquipment(Inventory inventory, BaseUnitCharacter unit, bool unequipMissingWings = true)
    {
        if (inventory == null || unit == null)
            return;

        InvGameItem weapon = inventory.GetEquipedItem(EquippedSlotType.Weapon);
        if (weapon != null)
            unit.ChangeWeapon(weapon);

        InvGameItem armor = inventory.GetEquipedItem(EquippedSlotType.Armor);
        if (armor != null)
            unit.ChangeArmor(armor);

        InvGameItem wings = inventory.GetEquipedItem(EquippedSlotType.Wings);
        if (wings != null)
            unit.ChangeWings(wings);
        else if (unequipMissingWings)
            unit.UnequipWings(true, true);

        unit.AddBuff(new InventoryBuff(inventory.CalculateStatsBonus()));
    }

    // Puts a 3D object onto the layer of the inventory camera that shows it
    public static void PrepareItemForInventory(GameObject item)
    {
        if (item == null)
            return;
        Transform parent = item.transform.parent;
        int layer = parent != null ? parent.gameObject.layer : LayerMask.NameToLayer("GUI");
        NGUITools.SetLayer(item, layer);
    }

    public static BaseUnitCharacter CreateDoll(HeroView hero, Transform root, Camera camera, Vector3 position)
    {
        GameObject prefab = BaseGameManager.LoadPrefab(hero.Type);
        GameObject doll = (GameObject)UnityEngine.Object.Instantiate(prefab);
        doll.transform.parent = root;
        doll.transform.localPosition = position;
        doll.transform.localRotation = Quaternion.Euler(0, 180, 0);
        doll.transform.localScale = Vector3.one;

        HeroRotate rotation = doll.AddComponent<HeroRotate>();
        rotation.rotationCam = camera;

        BaseUnitCharacter unit = doll.GetComponent<BaseUnitCharacter>();
        if (unit != null)
        {
            unit.SetLevel(hero.Level);
            UpdateEquipment(hero.HeroInventory, unit);
        }
        PrepareItemForInventory(doll);
        return unit;
    }

    public static GameObject CreateDoll(GameObject prefab, Vector3 position, Transform root, bool prepareForInventory = true)
    {
        GameObject doll = (GameObject)UnityEngine.Object.Instantiate(prefab);
        doll.transform.parent = root;
        doll.transform.localPosition = position;
        doll.transform.localRotation = Quaternion.identity;
        doll.transform.localScale = Vector3.one;
        if (prepareForInventory)
            PrepareItemForInventory(doll);
        return doll;
    }

    #endregion Static
}
