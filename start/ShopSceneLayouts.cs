// Unity's part of the shops, the tavern and the abilities: the village's traders (the shop NPCs the HomeScene
// file holds, each with the screen it opens, on the NPC layer (17) that the hero's tap finds, with its sign panel),
// and the values the screens' prefabs hold: their tabs, rows and blocks.
using Common.Types;
using UnityEngine;

// HomeScene: it follows HomeSceneLayout in the scene table, so the NPCs it makes are its own.
public class VillageShopsLayout : MonoBehaviour
{
    void Awake()
    {
        Trader("WeaponTrader", NpcType.WeaponTrader, NPC.ScreenNames.WeaponShop, new Vector3(-9, 0, 4));
        Trader("ScrollTrader", NpcType.ScrollTrader, NPC.ScreenNames.AlchemyShop, new Vector3(-4, 0, 14));
        Trader("TavernKeeper", NpcType.Tavern, NPC.ScreenNames.Tavern, new Vector3(9, 0, 4));
        Trader("ResourceTrader", NpcType.ResourceTrader, NPC.ScreenNames.ResourceShop, new Vector3(4, 0, 14));
        Trader("SkillTrainer", NpcType.SkillUpgrade, NPC.ScreenNames.AbilityUnlock, new Vector3(0, 0, 16));
        Trader("Angel", NpcType.Angel, NPC.ScreenNames.Wings, new Vector3(-9, 0, 12));
    }

    static void Trader(string name, NpcType type, NPC.ScreenNames screen, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.layer = 17;
        go.transform.position = position;
        go.AddComponent<BoxCollider>();
        NPC npc = go.AddComponent<NPC>();
        npc.npcType = type;
        npc.screenName = screen;
        npc.signPanelPrefab = Resources.Load("NPCSignPanel") as GameObject;
        npc.dialogPanelPosition = new GameObject("dialogPanelPosition").transform;
        npc.dialogPanelPosition.SetParent(go.transform, false);
        go.SetActive(true);
    }
}

// The screens' prefab values (scenes HomeScene and MainMenu, whose starter pack leads to the resources shop).
public class ShopScreensLayout : MonoBehaviour
{
    void Awake()
    {
        ScreenController screens = (ScreenController)FindObjectOfType(typeof(ScreenController));
        if (screens != null) screens.commonHeaderPrefab = (GameObject)Resources.Load("CommonHeader", typeof(GameObject));
        Tabs("WeaponShop", false, SlotType.GearChest, SlotType.Weapon, SlotType.Armor, SlotType.Ring);   // opened on a tab
        Tabs("AlchemyShop", true, SlotType.HealthPotion, SlotType.Scroll);
        GameObject wings = Prefab("WingsScreen");
        wings.GetComponent<WingsShop>().slotPrefab = Prefab("WingsSlot");
        // the tavern's buttons (the party's first and second place) and stats blocks, the hire screen's tabs
        GameObject tavern = Prefab("TavernHolder");
        tavern.transform.Find("TavernButton1").GetComponent<OpenTavernButton>().index = 1;
        TavernScreen tavernScreen = tavern.GetComponent<TavernScreen>();
        tavernScreen.leftBlock = Block(tavern, "left");
        tavernScreen.rightBlock = Block(tavern, "right");
        tavernScreen.centerBlock = Block(tavern, "center");
        GameObject party = Prefab("PartyHolder");
        foreach (TavernRadioButton tab in party.GetComponentsInChildren<TavernRadioButton>(true))
        {
            Radio(tab.GetComponent<UICheckbox>(), party, false);
            tab.type = tab.name == "friendsCheckbox" ? Mercenaries.Friends : tab.name == "myHeroesCheckbox" ? Mercenaries.Mine : Mercenaries.Top;
        }
        GameObject abilities = Prefab("AbilityListScreen");
        abilities.GetComponent<AbilityListScreen>().abilityList = abilities.GetComponentsInChildren<AbilityListItem>(true);
        // the ability unlock popup's parameters: effect, duration, cooldown, mana (a popup is loaded by its bare name)
        GameObject unlock = (GameObject)Resources.Load("AbilityUnlock");
        unlock.GetComponent<AbilityUnlockView>().abilityParameters = new[] { Label(unlock, "effect"), Label(unlock, "duration"), Label(unlock, "cooldown"), Label(unlock, "manaCost") };
        // the starter pack popup's texts (the Mage's pack), and its back button, shown only from the promotions
        GameObject starter = (GameObject)Resources.Load("StarterPack");
        Label(starter, "titleLabel").text = Common.Language.Get("Screens:Promotions.StarterPack.Title");
        Label(starter, "descriptionLabel").text = Common.Language.Get("Screens:Promotions.StarterPack.Description");
        Label(starter, "buyLabel").text = Common.Language.Get("General:General.Buy");
        starter.transform.Find("ButtonBack").gameObject.SetActive(false);
        // the resources shop's two tabs: gold packs, crystal packs
        GameObject resources = Prefab("ResourcesShop");
        foreach (ResourceFilter tab in resources.GetComponentsInChildren<ResourceFilter>(true))
        {
            Radio(tab.GetComponent<UICheckbox>(), resources, false);
            tab.type = tab.name == "goldCheckbox" ? ResourceFilter.ResourceType.Gold : ResourceFilter.ResourceType.Crystals;
        }
    }

    static GameObject Prefab(string name)
    {
        return (GameObject)Resources.Load(name, typeof(GameObject));
    }

    static UILabel Label(GameObject prefab, string name)
    {
        return prefab.transform.Find(name).GetComponent<UILabel>();
    }

    static void Radio(UICheckbox checkbox, GameObject screen, bool startsChecked)
    {
        checkbox.eventReceiver = checkbox.gameObject;
        checkbox.radioButtonRoot = screen.transform;
        checkbox.startsChecked = startsChecked;
    }

    static TavernScreen.StatsBlock Block(GameObject tavern, string place)
    {
        return new TavernScreen.StatsBlock { name = tavern.transform.Find(place + "Name").GetComponent<UILabel>(), level = tavern.transform.Find(place + "Level").GetComponent<UILabel>() };
    }

    // a shop screen's tabs (radio checkboxes, in the order ShopScreen.Open counts them; the first one checked unless the
    // screen is opened on a tab), each showing its slot type, and its row
    static void Tabs(string prefab, bool firstChecked, params SlotType[] slots)
    {
        GameObject screen = Prefab(prefab);
        screen.GetComponent<Shop>().slotPrefab = Prefab("ShopSlot");
        UICheckbox[] tabs = screen.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0; i < tabs.Length; i++)
        {
            Radio(tabs[i], screen, firstChecked && i == 0);
            tabs[i].GetComponent<ShopTab>().slot = slots[i];
        }
        screen.GetComponent<ShopScreen>().checkboxes = tabs;
    }
}

// A shop tab of the scene: its checkbox shows the shop's items of one slot type.
public class ShopTab : MonoBehaviour
{
    public SlotType slot;
    public Shop shop;

    void OnActivate(bool isChecked)
    {
        if (isChecked) shop.Filter(slot);
    }
}
