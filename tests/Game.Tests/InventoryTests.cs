using System.Linq;
using Common;
using Common.Helpers;
using Common.Types;
using static Common.Types.BaseItemType;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The hero's inventory and equipment, crafting and gems
public class InventoryTests : HostTest
{
    static Inventory Bag { get { return AccountState.CurrentHero.HeroInventory; } }
    static AlertView Alert { get { return (AlertView)Object.FindObjectOfType(typeof(AlertView)); } }

    // the village's way to the inventory: the leader's avatar, its profile, its inventory button
    string OpenInventory() { return Tap("0avatarPrefab(Clone) ShowProfile", "wait 2", "ProfileRoot(Clone) ShowInventory", "wait 2", "screen"); }

    // A ring put on adds its stats (to the hero once closed), taken off removes them; a sold item is paid, gone
    [Fact]
    public void InventoryEquipsUnequipsAndSellsFromTheVillage()
    {
        EnterVillage();
        Assert.Contains("attackLabel: 25 [f75047]+ 6[-]", OpenInventory());
        InvGameItem ring = Bag.GetAnyItemByBaseId(4);
        float damage = Hero.Unit.FinalStats.str;

        Assert.Contains("attackLabel: 25 [f75047]+ 9[-]", Tap("InvItem4 OnClick", "wait 1", "screen"));
        Tap("closeButton OnClick", "wait 2");
        Assert.Equal((byte)EquippedSlotType.Ring1, GameServer.Items.Single(i => i.Id == ring.uid).Slot);
        Assert.Equal(damage + 3, Hero.Unit.FinalStats.str);

        OpenInventory();
        Assert.Contains("attackLabel: 25 [f75047]+ 6[-]", Tap("EquipRing1 OnClick", "wait 1", "screen"));

        int gold = AccountState.UserInfo.Funds.Gold;
        Tap("InvSell4 OnClick", "wait 1");
        Assert.Equal("Sell Signet of Power for $30?", Alert.text.text);
        Assert.NotNull(Bag.GetAnyItemByBaseId(4));   // until the answer
        Assert.DoesNotContain("Signet of Power", Tap("confirmButton OnClick", "wait 2", "screen"));
        Assert.Equal(gold + 30, AccountState.UserInfo.Funds.Gold);
        Assert.Null(Bag.GetAnyItemByBaseId(4));
        Assert.DoesNotContain(GameServer.Items, i => i.Id == ring.uid);
    }

    // A backpack of more than 50 items shows its alert
    [Fact]
    public void AFullBackpackShowsItsAlert()
    {
        for (int i = 0; i < 47; i++)
            GameServer.AddItem(HeroType.SwordsMan, (int)AntiMobOgreScroll);
        EnterVillage();
        OpenInventory();

        Assert.Equal("Your bag holds more than 50 items. Sell 1 of them.", ((FullInventory)Object.FindObjectOfType(typeof(FullInventory))).itemsConunLabel.text);
    }

    // In a mission the health button's potion heals the hurt hero
    [Fact]
    public void APotionHealsTheHeroInAMission()
    {
        EnterVillage();
        Tap("Teleport OnClick", "wait 3", "LevelForest1 OnClick", "wait 1", "MissionDetails(Clone) OnStart", "wait 5");
        Hero.Unit.Hp = 100;

        Assert.Contains("_countItem: 5", Tap("heathButtonCooldown OnClick", "wait 1", "screen"));
        Assert.Equal(Hero.Unit.FinalStats.hp, Hero.Unit.Hp);
        Assert.Equal(5, (int)AccountState.UserInfo.HealthPotions);
    }

    // the weapon smith's screens: a level 7 party, this gold, a sure gem (Swordsman Gem VI: +15%)
    void OpenTheSmith(int gold)
    {
        foreach (GameServer.ServerHero hero in GameServer.AccountHeroes)
            hero.Exp = 5000;
        GameServer.AddItem(HeroType.SwordsMan, (int)GemSwordsMan6);
        EnterVillage();
        GameServer.AccountFunds = new Funds(gold, 0, 0);
        AccountState.UserInfo.Funds = new Funds(gold, 0, 0);
        Tap("DailyBonus(Clone) ClaimReward", "wait 3", "DailyBonus(Clone) ClaimReward", "wait 1", "click WeaponSmith", "wait 8", "NPCScreen(Clone) EnterScreen", "wait 2");
    }

    string CraftTheSword() { return Tap("itemPrefab(Clone) OnItemClick", "wait 2", "CraftGemController OnButtonClick", "wait 2", "000 OnClickSelect", "wait 2", "CraftDetails(Clone) OnCraft", "wait 12", "screen"); }

    // The smith's sword, its gem, craft: ExtendItem goes, the sword rises by the answer
    [Fact]
    public void CraftingWithAGemRaisesTheItemsLevelAndStats()
    {
        OpenTheSmith(500);
        long gem = Bag.GetAnyItemByBaseId((int)GemSwordsMan6).uid;

        Assert.Contains("description: Damage: [fbbc47]+7[-]", CraftTheSword());

        InvGameItem sword = CraftController.selectedItem;
        Assert.Contains("ExtendItemRequest - [185]=" + sword.uid + "; [103]=" + gem, Log.ToString());
        Assert.Equal(1, sword.CraftLevel);
        Assert.Equal(5001015, GameServer.Items.Single(i => i.Id == sword.uid).Level);
        Assert.Equal("[fbbc47]Iron Sword[-] is now +1", Alert.text.text);
        Assert.Equal(470, AccountState.UserInfo.Funds.Gold);
        Assert.Null(Bag.GetAnyItemByBaseId((int)GemSwordsMan6));
    }

    // Without the gold, the craft is refused with its message, nothing is sent
    [Fact]
    public void CraftingWithoutTheGoldIsRefused()
    {
        OpenTheSmith(10);
        string screen = CraftTheSword();

        Assert.DoesNotContain("ExtendItemRequest", Log.ToString());
        Assert.Equal(0, CraftController.selectedItem.CraftLevel);
        Assert.Contains("header: Not enough resources", screen);
        Assert.Contains("text: You need $20 more.", screen);
    }

    // The gem list's tabs filter by element; a gem is sold from it
    [Fact]
    public void TheGemListFiltersAndSellsAGem()
    {
        OpenTheSmith(500);
        Assert.Contains("Success 100%, stats +15% | quantityLabel: 1", Tap("gemFooterPrefab(Clone) OnClickView", "wait 2", "screen").Replace("\n", " | "));   // the leader's (fire) tab
        Assert.True(GameObject.Find("FireTab").GetComponent<UICheckbox>().isChecked);
        Assert.DoesNotContain("Swordsman Gem", Tap("EarthTab OnClick", "wait 1", "screen"));
        Assert.Contains("Success 100%, stats +15% | quantityLabel: 1", Tap("FireTab OnClick", "wait 1", "screen").Replace("\n", " | "));

        Tap("sellButton OnClick", "wait 1");
        Assert.Equal("Sell Swordsman Gem VI for $60?", Alert.text.text);
        string sold = Tap("confirmButton OnClick", "wait 2", "screen").Replace("\n", " | ");

        Assert.Contains("Success 100%, stats +15% | quantityLabel: 0", sold);
        Assert.Equal(560, AccountState.UserInfo.Funds.Gold);
        Assert.Null(Bag.GetAnyItemByBaseId((int)GemSwordsMan6));
    }

    // Rules: a ring above the hero's level and another hero's item are refused, rings and scrolls take their first
    // free slot, a new weapon replaces the old one, which can't be taken off
    [Fact]
    public void EquipRulesFollowTheSlotTypeTheLevelAndTheHero()
    {
        GameServer.AddItem(HeroType.SwordsMan, (int)RustySword);
        GameServer.AddItem(HeroType.SwordsMan, (int)BrokenBow);
        EnterVillage();
        OpenInventory();

        TapItem(129);
        Assert.Equal("Requires hero level 2", Alert.text.text);
        TapItem((int)BrokenBow);
        Assert.Equal("This item is for another hero.", Alert.text.text);
        TapItem(4);
        TapItem((int)AntiMobOgreScroll);
        InvGameItem iron = Bag.GetEquipedItem(EquippedSlotType.Weapon);
        TapItem((int)RustySword);
        Tap("EquipWeapon OnClick", "wait 1");

        Assert.Equal("Weapon and armor can only be replaced.", Alert.text.text);
        Assert.Equal(new[] { 1, 4, 28, 87 }, Bag.Equiped.Select(i => i.baseItemID).OrderBy(i => i));   // rusty sword, ring, scroll, armor
        Assert.Equal(EquippedSlotType.Scroll1, Bag.GetAnyItemByBaseId(28).slot);
        Assert.False(iron.Equiped);
    }

    void TapItem(int baseId)
    {
        Tap(Object.FindObjectsOfType(typeof(UIInventorySlot)).Cast<UIInventorySlot>().First(s => s.equipSlot == EquippedSlotType.None
            && s.gameObject.activeInHierarchy && s.SlotItem != null && s.SlotItem.baseItemID == baseId).name + " OnClick", "wait 1");
    }

    // Rules: the item level packs max level, craft level, bonus; a gem fits below the max and for its hero, costs its
    // bonus share of the price (a crystal: 400 gold); stats grow by the bonus; sell for a tenth (more if legendary), buy +20% a level
    [Fact]
    public void CraftAndPriceRules()
    {
        int level;
        CraftHelper.CraftParamsToItemLevel(4, 35, 5, out level);
        Assert.Equal(5004035, level);
        Assert.False(CraftHelper.CanCraft(5005035, GemTutorial, HeroType.SwordsMan));
        Assert.False(CraftHelper.CanCraft(level, GemArcher1, HeroType.SwordsMan));
        Assert.True(CraftHelper.CraftLevel(GemSwordsMan6, ref level));
        Assert.Equal(5005050, level);
        Assert.Equal(new Funds(60), CraftHelper.GetFunds(GemSwordsMan1, new Funds(200, 1, 0)));
        Assert.Equal(new Funds(0), CraftHelper.GetFunds(GemTutorial, new Funds(200, 1, 0)));

        var sword = new InvGameItem(new InvBaseItem { id16 = 73, slot = SlotType.Weapon, defaultItemOrCount = 5000000,
            stats = { new InvStat { id = InvStat.Identifier.Damage, amount = 6 } } });
        var gem = new InvGameItem(new InvBaseItem { id16 = (int)GemSwordsMan6, slot = SlotType.Gem, defaultItemOrCount = 1 });
        Assert.Equal(0.9f, sword.CalculateStats(gem)[0].amount, 3);
        sword.Craft(15);
        Assert.Equal(new[] { 1, 15, 5 }, new[] { sword.CraftLevel, sword.CraftBonus, sword.CraftMaxLevel });
        Assert.Equal(6.9f, sword.CalculateStats()[0].amount, 3);

        Assert.Equal(new Funds(20), ItemHelper.SellFunds(new Funds(200), 5000000, QualityType.Normal, true));
        Assert.Equal(new Funds(80), ItemHelper.SellFunds(new Funds(200), 10000000, QualityType.Legendary, true));
        Assert.Equal(new Funds(280), ItemHelper.BuyPrice(new Funds(200), 5002000, 73, SlotType.Weapon, QualityType.Normal));
    }
}
