using System.Linq;
using Common.Helpers;
using Common.Types;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The village's traders (shops, chests, wings, resources, promotions), the tavern, the abilities.
public class ShopTests : HostTest
{
    static AlertView Alert { get { return (AlertView)Object.FindObjectOfType(typeof(AlertView)); } }

    // a returning player past the village tutorial, the leader at that experience; the daily bonus claimed
    void EnterVillageAt(int exp)
    {
        GameServer.AccountHero(HeroType.SwordsMan).Exp = exp;
        var p = AccountState.Progress;
        p.HomeTutorial = p.HomeTutorialArrivalDialog = p.HomeTutorialPurchase = p.HomeTutorialInventory = p.HomeTutorialTeleport = true;
        LogInAsNewPlayer();
        Tap("ChooseHeroMenu OnLogoutClick", "wait 2", "LoginSection OnLoginDeviceClick", "wait 3", "ChooseHeroMenu OnPlayClick", "wait 5",
            "DailyBonus(Clone) ClaimReward", "wait 3", "DailyBonus(Clone) ClaimReward", "wait 1");
    }

    string Visit(string npc) { return Tap("click " + npc, "wait 10", "NPCScreen(Clone) EnterScreen", "wait 2", "screen"); }

    static int Owned(params int[] ids) { return GameServer.Items.Count(i => ids.Contains(i.TypeId)); }

    [Fact]
    public void WeaponTraderSellsRefusesTooLittleGoldAndAChestGivesItsLoot()
    {
        GameServer.AccountFunds = new Funds(250, 20, 0);
        EnterVillageAt(0);
        string shop = Visit("WeaponTrader");
        Assert.Contains("label: $200", shop);
        Assert.Contains("goldLabel: 250", shop);                          // the HUD's resources block
        int swords = Owned(73);
        Tap("ShopSlot(Clone)#3 OnClick", "wait 1", "confirmButton OnClick", "wait 2");   // the third row (the second needs level 4)
        Assert.Equal(swords + 1, Owned(73));
        Assert.Equal(50, GameServer.AccountFunds.Gold);
        Assert.Equal(50, AccountState.UserInfo.Funds.Gold);
        Assert.Contains("goldLabel: 50", Tap("screen"));
        Tap("ShopSlot(Clone)#3 OnClick", "wait 1");
        Assert.Equal("Not enough resources", Alert.header.text);
        Tap("rejectButton OnClick", "wait 1");
        Assert.Equal(swords + 1, Owned(73));

        int loot = Owned(74, 129);   // the crystal gear chest's items
        Tap("GearChestTab OnClick", "wait 1", "gearChestsTab OnBuyClick", "wait 1", "confirmButton OnClick", "wait 8");
        Assert.Equal(5, GameServer.AccountFunds.Crystal);
        Assert.Equal(loot + 1, Owned(74, 129));
        string shown = Tap("screen");
        Assert.Contains("crystalLabel: 5", shown);
        Assert.True(shown.Contains("itemsLabel: Knight Sword") || shown.Contains("itemsLabel: Ring of Stoneskin"));
    }

    [Fact]
    public void TheAngelSellsWingsAndTheHeroWearsThem()
    {
        EnterVillageAt(0);
        Assert.Contains("titleLabel: Angel Wings", Visit("Angel"));
        Tap("WingsSlot(Clone) OnActionClick", "wait 1", "confirmButton OnClick", "wait 3");
        Assert.Equal(2200, GameServer.AccountFunds.Gold);
        Assert.Equal(620, AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Wings).baseItemID);
    }

    [Fact]
    public void ResourcesShopListsPacksAndTheStoreLeavesThemUnpaid()
    {
        EnterVillageAt(0);
        string shop = Visit("ResourceTrader");
        Assert.Contains("title: Bag of crystals", shop);
        Assert.Contains("€550 + 50", shop);
        Tap("2 ButtonClicked", "wait 2");
        Assert.Equal("The purchase was not completed.", Alert.text.text);
        Assert.Equal(20, GameServer.AccountFunds.Crystal);
        Assert.Equal(20, AccountState.UserInfo.Funds.Crystal);
    }

    [Fact]
    public void APaidPurchaseGrantsItsPackOnce()
    {
        EnterVillageAt(0);
        Visit("ResourceTrader");
        IAP.PaidAnswer = "receipt-1";   // the store takes this one payment
        Tap("2 ButtonClicked", "wait 3");   // 550 + 50 crystals
        Assert.Equal(620, GameServer.AccountFunds.Crystal);
        Assert.Equal(620, AccountState.UserInfo.Funds.Crystal);
        Tap("confirmButton OnClick", "2 ButtonClicked", "wait 3");
        Assert.Equal(620, GameServer.AccountFunds.Crystal);
        Assert.Equal("The purchase was not completed.", Alert.text.text);
    }

    [Fact]
    public void PromotionOfTheHerosLevelIsOfferedAndStarterPackLeadsToTheShop()
    {
        EnterVillageAt(9000);   // level 9: the knight's one-time pack
        Assert.Contains("headerLabel: Knight's Ascension", Tap("screen"));
        Tap("closePopupButton OnClick", "wait 1", "PromotionButton OnClick", "wait 1", "000.promoItemPrefab(Clone) OnDetailButtonClick", "wait 1");   // again from the HUD's button
        Assert.Contains("headerLabel: Knight's Ascension", Tap("screen"));
        Assert.Single(Object.FindObjectsOfType(typeof(ActionItem)));
        Assert.Contains("titleLabel: Knight's Ascension", Tap("closePopupButton OnClick", "wait 1", "PromotionButton OnClick", "wait 1", "screen"));   // a third time: the row's own title
        Assert.Contains("priceLabel: Only", Tap("000.promoItemPrefab(Clone) OnDetailButtonClick", "wait 1", "screen"));
        Tap("detailBlock OnBuy", "wait 2");
        Assert.Equal("The purchase was not completed.", Alert.text.text);

        SceneLoader.LoadScene("MainMenu");
        Host.Wait(3);
        Tap("ChooseHeroMenu OnChangeClick", "SelectHeroSection OnPickHero Mage", "SelectHeroSection OnUnlockClick", "wait 1", "StarterPack(Clone) OnBuy", "wait 1");
        Assert.Equal("Not enough resources", Alert.header.text);
        Tap("confirmButton OnClick", "wait 2");
        Assert.Equal(NPC.ScreenNames.ResourceShop, ScreenController.CurrentScreen);
    }

    [Fact]
    public void TavernHiresAPlayersHeroIntoThePartysPlace()
    {
        EnterVillageAt(1000);   // level 4: the tavern opens at 3
        Assert.Contains("centerName: Heroes1", Visit("TavernKeeper"));
        string second = Hero.party[1].heroView.AccountName;
        Tap("TavernButton0 OnClick", "wait 2", "topPlayaCheckbox OnClick", "wait 1");
        Tap("heroItemPrefab(Clone)#2 OnClick", "PartyHolder(Clone) Hire", "wait 1", "confirmButton OnClick", "wait 3");   // the second row
        Assert.Equal(new[] { "Ironhold", second }, Hero.party.Select(b => b.heroView.AccountName));
        Assert.Contains(20011L, GameServer.HiredHeroes);
        int gold = GameServer.AccountFunds.Gold;
        Assert.True(gold < 2500);
        Assert.Equal(gold, AccountState.UserInfo.Funds.Gold);
        Restart();                                                        // the hire outlives a restart, in the place it took
        Tap("ChooseHeroMenu OnPlayClick", "wait 5", "confirmButton OnClick", "wait 1");   // the village's news: the tavern is open
        Assert.Equal(new[] { "Ironhold", second }, Hero.party.Select(b => b.heroView.AccountName));
        Visit("TavernKeeper");
        Tap("TavernButton0 OnClick", "wait 2", "myHeroesCheckbox OnClick", "wait 1");   // the party's own hero comes back for free
        Tap("heroItemPrefab(Clone)#1 OnClick", "PartyHolder(Clone) Hire", "wait 1", "confirmButton OnClick", "wait 3");
        Assert.Equal(new[] { "Heroes1", second }, Hero.party.Select(b => b.heroView.AccountName));
        Assert.Empty(GameServer.HiredHeroes);
        Assert.Equal(new[] { gold, gold }, new[] { GameServer.AccountFunds.Gold, AccountState.UserInfo.Funds.Gold });
    }

    [Fact]
    public void TheTrainerUpgradesAnAbilityForItsPrice()
    {
        GameServer.AccountFunds = new Funds(5000, 100, 0);
        EnterVillageAt(6000);   // level 8: the trainer's level and the first ability's next
        Assert.Contains("progressLabel: 0/10", Visit("SkillTrainer"));
        Tap("Ability0 OnClick", "wait 2", "AbilityDetailsScreen(Clone) OnUpgrade", "wait 1", "confirmButton OnClick", "wait 5");
        Assert.Equal(2, GameServer.AccountHero(HeroType.SwordsMan).Skills);
        Assert.Equal(2, Hero.Unit.specials[0].level);
        Assert.Equal(4000, GameServer.AccountFunds.Gold);
    }

    [Fact]
    public void TrainerRefusesWithoutGoldOrBeyondTheHerosLevel()
    {
        GameServer.AccountFunds = new Funds(500, 20, 0);
        GameServer.AccountHero(HeroType.SwordsMan).Skills = 101;   // the second ability unlocked
        EnterVillageAt(6000);
        Visit("SkillTrainer");
        Tap("Ability0 OnClick", "wait 2", "AbilityDetailsScreen(Clone) OnUpgrade", "wait 1", "confirmButton OnClick", "wait 2");
        Assert.Equal("Not enough resources", Alert.header.text);
        Assert.Equal(101, GameServer.AccountHero(HeroType.SwordsMan).Skills);
        Tap("rejectButton OnClick", "wait 1");
        ScreenController.Back();   // the header's back button
        Assert.Contains("needs level 9", Tap("Ability1 OnClick", "wait 2", "screen"));
        Assert.False(((AbilityDetailsScreen)Object.FindObjectOfType(typeof(AbilityDetailsScreen))).upgradeButton.activeSelf);
    }

    // the HUD's N-th ability button (1 Directional, 2 Escape, 3 Buff), locked
    void TapLocked(int button)
    {
        Tap("specialButtonPrefab(Clone)#" + button + " OnClick", "wait 1", "AbilityUnlock(Clone) UnlockAbility", "wait 1", "confirmButton OnClick", "wait 3");
    }

    // Abilities from the HUD: a locked ability's button offers its unlock (UpgradeSkill) for crystals; one beyond them is refused
    [Fact]
    public void ALockedAbilityIsUnlockedFromItsButton()
    {
        GameServer.AccountFunds = new Funds(500, 30, 0);
        AccountState.Progress.ForestTutorial = true;   // the HUD shows the abilities
        EnterVillageAt(1600);   // level 5
        TapLocked(2);   // Escape
        Assert.Equal(101, GameServer.AccountHero(HeroType.SwordsMan).Skills);
        Assert.Equal(5, AccountState.UserInfo.Funds.Crystal);
        Assert.Equal(1, Hero.Unit.specials.Single(s => s.type == AbilityType.Escape).level);
        Tap("confirmButton OnClick", "wait 1");
        TapLocked(3);   // Buff: 100 crystals
        Assert.Equal("Not enough resources", Alert.header.text);
        Assert.Equal(101, GameServer.AccountHero(HeroType.SwordsMan).Skills);
    }

    [Fact]
    public void AbilityPricesRiseAndTurnToCrystals()
    {
        var f = new[] { AbilityType.Escape, AbilityType.Directional, AbilityType.Escape, AbilityType.Directional }
            .Select((t, i) => AbilityHelper.GetFunds((byte)new[] { 0, 1, 3, 6 }[i], t));
        Assert.Equal(new[] { 0, 25, 1000, 0, 8000, 0, 0, 37 }, f.SelectMany(x => new[] { x.Gold, x.Crystal }));
        Assert.Equal(new[] { 1, 11, 20, 23 }, new[] { AbilityType.Buff, AbilityType.Directional, AbilityType.Escape, AbilityType.Buff }
            .Select((t, i) => AbilityHelper.GetAllowedCharacterLevel(t, (byte)new[] { 0, 2, 5, 3 }[i])));
    }

    [Fact]
    public void PacksAndPromotionsKeepTheirValueHeroLevelAndTime()
    {
        LogInAsNewPlayer();   // the game data
        Assert.Equal(80000, ResourcesHelper.GetPackageFunds(ResourcesShopItemType.ShipOfGold).Gold);   // value and bonus
        Assert.Equal(new[] { ResourcesShopItemType.BagOfCrystals, ResourcesShopItemType.KnightsAscension, ResourcesShopItemType.Invalid },
            new[] { "bagofcrystal", "knightsascension", "nothing" }.Select(id => ResourcesHelper.GetTypeFromId(DevicePlatformType.Android, "com.ralratia.elements." + id)));
        PromotionData k = ResourcesHelper.GetPromotion(ResourcesShopItemType.KnightsAscension);
        HeroType sw = HeroType.SwordsMan;
        Assert.Equal(new[] { true, true, false, false },
            new[] { k.CanUseForHero(sw, 9, 9), k.CanUseForHero(sw, 10, 30), k.CanUseForHero(sw, 11, 11), k.CanUseForHero(HeroType.Archer, 9, 9) });
        var offer = new PromotionState(ResourcesShopItemType.KnightsAscension, k.Duration);
        Assert.Equal(24 * 60 * 60, offer.EndPromotionTime - offer.StartPromotionTime);
        Assert.True(offer.IsActive && offer.IsOneTimePromotion && !offer.CanRegenerate);
        string end = offer.EndPromotionTime.ToString();
        Assert.False(PromotionState.DeSerialize("22", end, (offer.EndPromotionTime + 60).ToString(), "New").IsActive);   // not yet
        Assert.Equal(offer.Serialize(), PromotionState.DeSerialize("22", offer.StartPromotionTime.ToString(), end, "New").Serialize());
    }
}
