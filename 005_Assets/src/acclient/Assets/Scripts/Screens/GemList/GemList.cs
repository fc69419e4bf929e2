/*
 * Shows the gem items from the item database as a scrollable list, filtered by one element and
 * sorted for display. Awake caches the gem-slot items once, and Open chooses the element filter
 * and whether the screen is in view mode. UpdateList rebuilds the grid from that cache using the
 * shared filter and mode fields. Filter, ScreenRestored and sold-item notifications all call
 * UpdateList, so the list is built again after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.ByteParser;
using Obravel.Logger;
using Obravel.Storage;
using Obravel.Operations;
using Obravel.Operations.CustomOperations;
using static CustomNetwork;
using static CustomNetwork;

public class GemList : UIScreen
{
    public UILabel sectionTitleLabel;
    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    public GameObject itemPrefab;

    public UILabel noItemsLabel;

    public GameObject tabsRoot;
    public GemFilterButton[] filterButtons;

    /// <summary>
    /// Cache filled once in Awake, so database items added later are not picked up until a new
    /// instance wakes.
    /// </summary>
    private List<InvBaseItem> dbItems;
    private Element elementTypeFilter;
    private bool isViewMode;

    protected virtual void OnEnable()
    {
        DelegateNotificationCenter.DefaultCenter.AddObserver(SoldItem, DelegateNotificationCenter.NotificationID.SoldItem);
    }

    void OnDisable()
    {
        DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.SoldItem, (DelegateCallback)SoldItem);
    }

    protected virtual void Awake()
    {
        dbItems = new List<InvBaseItem>(30);
        for (int n = 0; n < InvDatabase.Instance.items.Count; ++n)
        {
            InvBaseItem item = InvDatabase.Instance.items[n];
            if (item.slot == SlotType.Gem)
            {
                dbItems.Add(item);
            }
        }
    }

    public override void Open(object[] param)
    {
        // param[0] must be a boxed byte, because unboxing to any other type throws; when it is
        // missing the filter defaults to Earth.
        elementTypeFilter = (param != null && param.Length > 0) 
            ? ((HeroType)(byte)param[0]).GetElement() : Element.Earth;
        
        // A missing second parameter means view mode, which shows the filter tabs instead of the
        // section title.
        isViewMode = param != null && param.Length > 1 ? (bool)param[1] : true;

        tabsRoot.SetActive(isViewMode);
        sectionTitleLabel.gameObject.SetActive(!isViewMode);

        if (!isViewMode)
        {
            UpdateList();
        }
        else
        {
            // In view mode Open builds no list itself; it only checks the tab that matches the
            // current hero's element.
            foreach (GemFilterButton filterButton in filterButtons)
            {
                filterButton.SetChecked(filterButton.type == AccountState.CurrentHero.Type.GetElement());
            }
        }
    }

    public override void ScreenRestored()
    {
        base.ScreenRestored();
        UpdateList();
    }
    
    protected virtual void SoldItem(NotificationCenter.Notification notification)
    {
        // Keeps the scroll position, so the list does not jump back to the top after a sale.
        UpdateList(resetPosition: false);
    }

    public void Filter(Element type)
    {
        elementTypeFilter = type;
        UpdateList();
    }

    void UpdateList(bool resetPosition = true)
    {
        // Old rows are removed first so every call starts from an empty grid.
        AnimationHelper.ClearChildren(listContents.transform);

        if (resetPosition)
        {
            dragPanel.ResetPosition();
        }
        
        List<InvBaseItem> items = new List<InvBaseItem>();
        foreach (InvBaseItem baseItem in dbItems)
        {
            // While the craft tutorial runs, the element filter is ignored and only the tutorial
            // gem can appear.
            if (CraftTutorialScript.IsActive)
            {
                if (baseItem.id16 == (short)BaseItemType.GemTutorial)
                {
                    items.Add(baseItem);
                }
            }
            else if (elementTypeFilter == baseItem.Type.GetElement())
            {
                items.Add(baseItem);
            }
        }

        items.Sort(CompareGems);

        int n = 0;
        foreach (InvBaseItem item in items)
        {
            GameObject listItem = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            listItem.GetComponentInChildren<GemListItem>().SetData(item, isViewMode);
            // Zero-padded names such as 002 and 010 sort alphabetically in the same order as the
            // sorted list.
            listItem.name = string.Format("{0:D3}", n++);
        }
        listContents.Reposition();

        if (resetPosition)
        {
            dragPanel.ResetPosition();
        }

        // n counts the rows just added, so the empty label shows only when nothing matched.
        noItemsLabel.gameObject.SetActive(n == 0);

        if (CraftTutorialScript.IsActive)
        {
            CraftTutorialScript.Instance.OnGemScreenOpen();
        }
    }

    static int CompareGems(InvBaseItem item1, InvBaseItem item2)
    {
        // same element
        int result = (byte)item1.Type - (byte)item2.Type;
        if (result != 0)
        {
            return result;
        }

        // Inventory counts are looked up for every comparison, so a sort costs two lookups per
        // compare.
        int count1 = AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId(item1.id16);
        int count2 = AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId(item2.id16);
        // Counts only decide the order when exactly one gem is owned; for counts 0 and 3 it
        // returns 3, which puts the owned gem first.
        if ((count1 == 0) != (count2 == 0))
        {
            // has not it first putting
            return -1 * (count1 - count2);
        }

        // Dearer gems come first: prices 100 and 50 give -50, so item1 sorts ahead.
        return -1 * (item1.BuyPrice.ToGoldOnly() - item2.BuyPrice.ToGoldOnly());
    }
}
