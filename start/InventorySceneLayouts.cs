// Unity's part of the inventory, craft and gem screens: the values their prefab files hold that the prefab
// table cannot say. It is in the HomeScene's table (the weapon smith's screens open there).
using UnityEngine;

// The craft list's weapon and armor tabs (a radio group); the gem list's element tabs: a radio group under tabsRoot,
// one tab an element (GemFilterButton with its checkbox); a listed gem's sell button (GemSellButton of that gem).
public class InventoryScreensLayout : MonoBehaviour
{
    void Awake()
    {
        GameObject craft = (GameObject)Resources.Load("CraftSelectMenu", typeof(GameObject));
        foreach (CraftFilter tab in craft.GetComponentsInChildren<CraftFilter>(true))
        {
            tab.type = tab.name == "ArmorTab" ? CraftSelectScreen.ItemType.Armor : CraftSelectScreen.ItemType.Weapon;
            tab.GetComponent<UICheckbox>().radioButtonRoot = craft.transform;
            tab.GetComponent<UICheckbox>().startsChecked = tab.name == "WeaponTab";
        }
        GemList gems = ((GameObject)Resources.Load("GemList", typeof(GameObject))).GetComponent<GemList>();
        gems.filterButtons = gems.GetComponentsInChildren<GemFilterButton>(true);
        for (int i = 0; i < gems.filterButtons.Length; i++)
        {
            GemFilterButton tab = gems.filterButtons[i];
            tab.type = (Element)i;
            tab.transform.SetParent(gems.tabsRoot.transform, false);
            tab.checkbox = tab.GetComponent<UICheckbox>();
            tab.checkbox.radioButtonRoot = gems.tabsRoot.transform;
            tab.checkbox.startsChecked = false;
        }
        GemListItem item = gems.itemPrefab.GetComponent<GemListItem>();
        if (item.sellButton.GetComponent<GemSellButton>() == null)
            item.sellButton.AddComponent<GemSellButton>().gemListItem = item;
    }
}
