/*
 * Lists the current hero's weapons or armor for crafting. Filters call SetItemsType, and Open and
 * ScreenRestored rebuild the list. SetList clears the grid, collects matching inventory items,
 * sorts them, and adds one CraftItem row per item. It then notifies the craft tutorial when one is
 * active.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraftSelectScreen : UIScreen
{
    public enum ItemType
    {
        Weapon,
        Armor
    }
    
    public UILabel noItemsLabel;
    public UIGrid listGrid;
    public GameObject itemPrefab;

    /// <summary>
    /// Defaults to Weapon, the first enum value, so a first SetItemsType(Weapon) call returns
    /// without rebuilding.
    /// </summary>
    ItemType craftItemType;

    public void SetItemsType(ItemType type)
    {
        // Re-selecting the current type is skipped to avoid a needless rebuild.
        if (craftItemType == type)
            return;

        craftItemType = type;

        SetList();
    }

    public override void Open(object[] param)
    {
        SetList();
    }

    public override void ScreenRestored()
    {
        SetList();
    }

    void SetList()
    {
        // Old rows are removed first; otherwise each rebuild would add duplicates.
        AnimationHelper.ClearChildren(listGrid.transform);
        List<InvGameItem> items = new List<InvGameItem>();
        foreach (InvGameItem item in AccountState.CurrentHero.HeroInventory.Items)
        {
            // Only items whose type equals the hero's type are listed.
            if (item.baseItem.Type != AccountState.CurrentHero.Type)
                continue;

            if ((item.baseItem.slot == Common.Types.SlotType.Armor && craftItemType == ItemType.Armor) ||
                (item.baseItem.slot == Common.Types.SlotType.Weapon && craftItemType == ItemType.Weapon))
            {
                // While the tutorial runs on the armor tab, only the first equipped armor is
                // added, and the loop stops there.
                if (CraftTutorialScript.IsActive && craftItemType == ItemType.Armor)
                {
                    if (item.Equiped)
                    {
                        items.Add(item);
                        break;
                    }
                }
                else
                {
                    items.Add(item);
                }
            }
        }

        // Sort ascends, and Reverse makes the order descending. Equipped items come first, then
        // higher craft level, crystal cost, gold cost and base id. For example, an unequipped
        // level-3 item comes before an unequipped level-1 item.
        items.Sort(CompareItems);
        items.Reverse();
        noItemsLabel.gameObject.SetActive(items.Count == 0);
        foreach (InvGameItem item in items)
        {
            GameObject button = NGUITools.AddChild(listGrid.gameObject, itemPrefab);
			button.GetComponentInChildren<CraftItem>().SetItem(item, true);
        }
        listGrid.Reposition();

        if (CraftTutorialScript.IsActive)
            CraftTutorialScript.Instance.OnCraftTabOpen(craftItemType);
    }

    /// <summary>
    /// Compares by each key in turn and returns the first nonzero difference. The base id comes
    /// last as the final tiebreak.
    /// </summary>
    private static int CompareItems(InvGameItem item1, InvGameItem item2)
    {
        int delta = (item1.Equiped ? 1 : 0) - (item2.Equiped ? 1 : 0);
        if (delta != 0)
            return delta;

        delta = item1.CraftLevel - item2.CraftLevel;
        if (delta != 0)
            return delta;

        delta = item1.baseItem.Crystals - item2.baseItem.Crystals;
        if (delta != 0)
            return delta;

        delta = item1.baseItem.Gold - item2.baseItem.Gold;
        if (delta != 0)
            return delta;

        delta = item1.baseItemID - item2.baseItemID;

        return delta;
    }
}
