// The start: Unity's part and no more. It fills the scene table (scene name -> the root scripts that the
// scene holds), loads scene "Intro" (build index 0) and runs the host loop on standard input.
using System;
using Common.Types;
using UnityEngine;

public static class Program
{
    public static void RegisterScenes()
    {
        Host.RegisterScene("Intro", typeof(IntroSceneLayout), typeof(ApplicationInitializer), new[] { typeof(IntroScript), typeof(SoundEffects) }, typeof(UIManager), new[] { typeof(EffectsManager), typeof(TimeoutEffect) }, typeof(InvDatabase), typeof(FlurryAnalyticsListener));
        // The first-run tutorial, the world map and the missions (layouts: LevelSceneLayouts.cs)
        Host.RegisterScene("Tutorial", typeof(TutorialSceneLayout), typeof(UISceneLayout), new[] { typeof(TutorialGameManager), typeof(TutorialScript), typeof(DialogLibrary), typeof(PlayMakerFSM) },
            new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterScene("MapScene", typeof(MapSceneLayout), typeof(UISceneLayout), typeof(MapGameManager),
            new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController));
        // the map's mission popup (LevelFlag opens it): its enemy list with an enemy's prefab, its scroll list
        Host.RegisterPrefab("MissionDetails", typeof(MissionDetailsController), new object[] { "enemiesPanel", typeof(UIGrid) },
            new object[] { "enemyPrefab", typeof(MissionEnemyController) }, new object[] { "scrollsPanel", typeof(UIGrid) });
        foreach (LevelProgressType level in Enum.GetValues(typeof(LevelProgressType)))
        {
            if (level < LevelProgressType.Forest1 || level >= LevelProgressType.InFuture) continue;
            string scene = SpecialLocations.LevelNameByProgressType(level);
            Type manager = typeof(BaseGameManager);
            if (scene == "LevelForest1") manager = typeof(Forest1GameManager);
            else if (scene == "BossArena" || scene == "BossArena2") manager = typeof(BossArenaGameManager);
            else if (scene == "LevelSurvival3") manager = typeof(Survival3GameManager);
            Host.RegisterScene(scene, typeof(MissionSceneLayout), typeof(UISceneLayout), manager, typeof(PathShower),
                new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot),
                // the first mission's tutorial (a new party): the arena master's dialog at its trigger, then the abilities
                scene == "LevelForest1" ? new[] { typeof(ForestTutorialScript), typeof(PlayMakerFSM), typeof(BoxCollider) } : new Type[0],
                scene == "LevelForest1" ? new[] { typeof(TutorialTrigger), typeof(BoxCollider) } : new Type[0]);
        }
        Host.RegisterScene("MainMenu", typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController),
            // The login, name and leader menu (ChooseHeroMenu and its sections)
            typeof(MainMenuSceneLayout), typeof(ChooseHeroMenu), typeof(LoginSection), typeof(EnterNameSection), typeof(SelectHeroSection), typeof(UIHeroDetails), typeof(UIHeroUnlockDetails),
            typeof(StartMenuSectionUI), typeof(SocialConnectSection), typeof(ConnectSession), typeof(RegionSelectMenu), typeof(GameInfo), typeof(InvDatabase),
            typeof(ScreenController), typeof(ShopScreensLayout));   // The screens over the menu (the starter pack's way to the resources shop)
        // the starter pack popup (a locked hero that can't be unlocked for free) and the popups' background texture
        Host.RegisterPrefab("StarterPack", typeof(StarterPackPopup), new object[] { "titleLabel", typeof(UILabel) }, new object[] { "descriptionLabel", typeof(UILabel) },
            new object[] { "buyLabel", typeof(UILabel) }, new object[] { "ButtonBack" });   // its texts: ShopScreensLayout
        // A locked ability's unlock popup (the HUD's ability button); its four parameter labels: ShopScreensLayout
        Host.RegisterPrefab("AbilityUnlock", typeof(AbilityUnlockView), new object[] { "buyBlock" }, new object[] { "okBlock" }, new object[] { "titleLabel", typeof(UILabel) },
            new object[] { "abilityName", typeof(UILabel) }, new object[] { "abilityDescription", typeof(UILabel) }, new object[] { "unlockMessage", typeof(UILabel) },
            new object[] { "price", typeof(UILabel), typeof(EmoticonsLabel) }, new object[] { "effect", typeof(UILabel) }, new object[] { "duration", typeof(UILabel) },
            new object[] { "cooldown", typeof(UILabel) }, new object[] { "manaCost", typeof(UILabel) });
        Host.RegisterPrefab("PopupBackground", typeof(UITexture));
        // The village (HomeGameManager and the village's NPCs, dialogs and quest routing)
        Host.RegisterScene("HomeScene", typeof(HomeSceneLayout), typeof(VillageShopsLayout), typeof(ShopScreensLayout), typeof(InventoryScreensLayout), typeof(VillageCofferLayout), typeof(UISceneLayout), typeof(ArenaScreensLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) },
            typeof(PopUpController), typeof(ScreenController), new[] { typeof(HomeGameManager), typeof(HomeTeleportArrive) },
            new[] { typeof(HomeTutorialScript), typeof(HomeTutorialGUI), typeof(PlayMakerFSM) }, new[] { typeof(NPC), typeof(MageController), typeof(BoxCollider), typeof(SoundEffects) },
            new[] { typeof(NPCWeaponSmith), typeof(BoxCollider) }, new[] { typeof(RescueScript), typeof(PlayMakerFSM) }, typeof(DialogTrigger), typeof(DialogInit), typeof(QuestRouter), new[] { typeof(HUDRoot), typeof(UIPanel) },
            new[] { typeof(Teleport), typeof(BoxCollider) });   // the village's way out to the world map
        Host.RegisterPrefab("HomeTutorialGUI", typeof(HomeTutorialGUI), new object[] { "npcButtonArea", typeof(UILabel) }, new object[] { "inventoryFirstItemArea", typeof(UILabel) },
            new object[] { "shopSecondItemArea", typeof(UILabel) }, new object[] { "shopThirdItemArea", typeof(UILabel) }, new object[] { "shopPotionsTabArea", typeof(UILabel) },
            new object[] { "shopScrollsTabArea", typeof(UILabel) }, new object[] { "inventoryScrollsTabArea", typeof(UILabel) }, new object[] { "closeScreenArea", typeof(UILabel) });   // the village tutorial's guide: an area a hint
        Host.RegisterPrefab("CommonHeader", typeof(Header), new object[] { "closeButton", typeof(UIButton), typeof(CloseButton) }, new object[] { "backButton", typeof(UIButton), typeof(BackButton) });
        Host.RegisterPrefab("NPCSignPanel", typeof(NPCSignPanel), new object[] { "panel", typeof(UIPanel) });   // the sign over an NPC: its panel fades while the NPC talks
        Host.RegisterPrefab("NPCScreen", typeof(NPCScreenUI), new object[] { "questList", typeof(UIQuestList) }, new object[] { "questDetails", typeof(UIQuestDetails) },
            new object[] { "questBlockPrefab", typeof(UIQuestBlock) }, new object[] { "rewardItemPrefab", typeof(UIQuestRewardItem) }, new object[] { "ItemDescPrefab", typeof(UIQuestDescItem) });
        // the daily bonus popup with its day icon, and the promotions popup with a pack's details (a gift's Receive)
        Host.RegisterPrefab("DailyBonus", typeof(DailyBonus), new object[] { "dailyItemPrefab", typeof(DailyBonusIcon) });
        Host.RegisterPrefab("ActivePromotions", typeof(UIActivePromotions), new object[] { "detailBlock", typeof(PremiumPackage) }, new object[] { "actionsBlock" },
            new object[] { "itemPrefab", typeof(PackageItem) }, new object[] { "buyButton", typeof(UILabel) },
            new object[] { "itemPrefab/description", typeof(UILabel), typeof(EmoticonsLabel) }, new object[] { "itemPrefab/nameLbl", typeof(UILabel) },
            new object[] { "itemPrefab/countLabel", typeof(UILabel) }, new object[] { "itemPrefab/maxCraftLabel", typeof(UILabel) },   // a pack's item: its own labels
            new object[] { "headerLabel", typeof(UILabel) }, new object[] { "priceLabel", typeof(UILabel) }, new object[] { "timeLabel", typeof(UILabel) },
            new object[] { "descriptionLabel", typeof(UILabel) }, new object[] { "includeLabel", typeof(UILabel) });   // the pack's details: its description, "Includes"
        // the promotions list's row: a pack's title, time left, its "new" mark and the recommended icon (its own labels, not the popup's)
        Host.RegisterPrefab("promoItemPrefab", typeof(ActionItem), new object[] { "titleLabel", typeof(UILabel) }, new object[] { "timeLabel", typeof(UILabel) },
            new object[] { "newLabel", typeof(UILabel) }, new object[] { "recomIcon" });
        // The generated dungeons (desert, swamp) and the infinity tower (its start popup opens the Dark Tower event's details: ArenaScreensLayout)
        Host.RegisterScene("LevelDungeon1", typeof(DesertDungeonLayout), typeof(LevelDungeonGameManager), new[] { typeof(DungeonLevelGenerator), typeof(DungeonBarrelsGenerator), typeof(DungeonSpawnerGenerator) },
            typeof(DoorController), typeof(DungeonPathController), typeof(PathShower),
            typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterScene("LevelDungeon2", typeof(SwampDungeonLayout), typeof(LevelDungeonGameManager), new[] { typeof(DungeonLevelGenerator), typeof(DungeonBarrelsGenerator), typeof(DungeonSpawnerGenerator) },
            typeof(DoorController), typeof(DungeonPathController), typeof(PathShower),
            typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterScene("LevelInfiniteTower", typeof(TowerSceneLayout), typeof(InfinityTowerGameManager), typeof(InfinityWaveSpawner),
            typeof(UISceneLayout), typeof(ArenaScreensLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterPrefab("FightResultUI", typeof(UIFightResult), new object[] { "resItemPrefab", typeof(ResultItem) }, new object[] { "victoryParticlesRoot" },
            new object[] { "resultLabel", typeof(UILabel) }, new object[] { "itemsLabel", typeof(UILabel) }, new object[] { "timeLabel", typeof(UILabel) }, new object[] { "killsLabel", typeof(UILabel) },
            new object[] { "hpLabel", typeof(UILabel) }, new object[] { "manaLabel", typeof(UILabel) }, new object[] { "reviveLabel", typeof(UILabel) },
            new object[] { "shareLabel", typeof(UILabel), typeof(EmoticonsLabel) });
        Host.RegisterPrefab("FightReviveUI", typeof(UIFightRevive), new object[] { "reviveCost", typeof(UILabel), typeof(EmoticonsLabel) }, new object[] { "resItemPrefab", typeof(ResultItem) },
            new object[] { "titleLabel", typeof(UILabel) }, new object[] { "messageLabel", typeof(UILabel) }, new object[] { "countDownLabel", typeof(UILabel) });
        Host.RegisterPrefab("FightDefeatUI", typeof(UIFightDefeat), new object[] { "resItemPrefab", typeof(ResultItem) }, new object[] { "bloodGenerator", typeof(BloodGenerator) },
            new object[] { "resultLabel", typeof(UILabel) }, new object[] { "itemsLabel", typeof(UILabel) }, new object[] { "timeLabel", typeof(UILabel) }, new object[] { "killsLabel", typeof(UILabel) },
            new object[] { "hpLabel", typeof(UILabel) }, new object[] { "manaLabel", typeof(UILabel) }, new object[] { "reviveLabel", typeof(UILabel) });
        Host.RegisterPrefab("DungeonCrossroad", new[] { typeof(DungeonCrossroad), typeof(DungeonSpawner), typeof(BoxCollider) }, new object[] { "spawnPointsContainer" });
        Host.RegisterPrefab("DungeonRoad", typeof(DungeonRoad), new object[] { "wallParent" }, new object[] { "trapParent" });
        Host.RegisterPrefab("MainUI", typeof(MainUI), new object[] { "bagButton", typeof(BagButton) }, new object[] { "pauseButton", typeof(PauseButton), typeof(MainUIElement) }, new object[] { "messageButton", typeof(MessageButton) }, new object[] { "avatarPrefab", typeof(HeroUIStats) },
            new object[] { "specialButtonPrefab", typeof(SpecialAbilityButton), typeof(UIButton) }, new object[] { "arenaButton", typeof(BlinkButton), typeof(UIButtonOpenArenaDefender) },
            new object[] { "heathButtonCooldown", typeof(HealthButton), typeof(UIButton), typeof(BoxCollider), typeof(PlayAllTweens) },
            new object[] { "toggleUIButton", typeof(UIToggle) }, new object[] { "levelProgressBar", typeof(UIProgressBar) }, new object[] { "promotionButton", typeof(BlinkButton) },
            new object[] { "promotionButton/PromotionButton", typeof(PromotionButton) }, new object[] { "levelUpEffects", typeof(LevelUpEffectManager) },   // the promotions button inside its blinking frame; the level-up effect
            new object[] { "elementsActivator", typeof(UIElementsActivator) });   // the village's and castle's buttons and resources block
        // the resources block (the HUD's in the village and castle, the map's): the party's gold, crystals and teeth, the leader's level bar
        Host.RegisterPrefab("ResourcesBlock", typeof(ResourceSync), new object[] { "goldLabel", typeof(UILabel) }, new object[] { "crystalLabel", typeof(UILabel) }, new object[] { "teethLabel", typeof(UILabel) },
            new object[] { "addResourcesButton", typeof(UIImageButton), typeof(UISprite) }, new object[] { "levelBar", typeof(CurrentHeroLevel) }, new object[] { "levelLabel", typeof(UILabel) },
            new object[] { "xpLabel", typeof(UILabel) }, new object[] { "xpBar", typeof(UISlider) }, new object[] { "maxLevel", typeof(UILabel) });
        // the dungeon's popup: its title and enter button, the dungeon's level; while it is closed, the countdown and the price of opening it
        Host.RegisterPrefab("MissionDetailsDungeon", typeof(MissionDetailsDungeon), new object[] { "dungeonBlock", typeof(UIDungeon) }, new object[] { "titleLabel", typeof(UILabel) },
            new object[] { "actionButtonLabel", typeof(UILabel) }, new object[] { "dungeonLevel", typeof(UILabel) }, new object[] { "unlockBlock" },
            new object[] { "unlockBlock/progressLabel", typeof(UILabel) }, new object[] { "unlockBlock/costLabel", typeof(UILabel), typeof(EmoticonsLabel) });
        Host.RegisterPrefab("InfinityTowerStatus", typeof(InfinityTowerBlock));
        // the tower's start popup: the Dark Tower event's line, the best floor, the score, the entrance price and the start button
        Host.RegisterPrefab("InfiniteTowerStart", typeof(UIInfinityTowerStart), new object[] { "availableLabel", typeof(UILabel) }, new object[] { "floorClearedLabel", typeof(UILabel) },
            new object[] { "scoreLabel", typeof(UILabel) }, new object[] { "priceLabel", typeof(UILabel), typeof(EmoticonsLabel) }, new object[] { "startButtonLabel", typeof(UILabel) });
        Host.RegisterPrefab("InfiniteTowerFloorClear", typeof(UIInfinityTowerFloorCleared), new object[] { "resItemPrefab", typeof(ResultItem) });
        // online: the Castle hub with its raid lobbies, and the raid arenas (layouts: OnlineSceneLayouts.cs)
        Host.RegisterScene("Castle", typeof(CastleLayout), typeof(UISceneLayout), typeof(ArenaScreensLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot),
            new[] { typeof(CastleGameManager), typeof(PhotonView) }, new[] { typeof(Elevator), typeof(SoundEffects) }, typeof(ElevatorTrigger),
            new[] { typeof(BossRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) }, new[] { typeof(DragonRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) },
            new[] { typeof(NazgulRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) }, new[] { typeof(DarkTowerRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) },
            new[] { typeof(RaidEntrancesDarkTower), typeof(PlayMakerFSM), typeof(SoundEffects) });
        Host.RegisterPrefab("ChooseLevel", typeof(ChooseLevelUI), new object[] { "levelItemPrefab", typeof(ChooseLevelItem) });
        Host.RegisterPrefab("NotificationUI", typeof(UIPanel), new object[] { "notificationLabel", typeof(UILabel) });
        Host.RegisterScene("SyncArena", typeof(DragonArenaLayout), typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot), new[] { typeof(DragonArenaGameManager), typeof(PhotonView) }, new[] { typeof(NetworkAreaTrigger), typeof(PhotonView), typeof(BoxCollider) }, typeof(DragonBlock));
        Host.RegisterScene("BrokenCastle", typeof(NazgulArenaLayout), typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot), new[] { typeof(NazgulArenaGameManager), typeof(PhotonView) }, new[] { typeof(NetworkAreaTrigger), typeof(PhotonView), typeof(BoxCollider) });
        foreach (string location in new[] { "Forest", "Desert", "Swamp", "Winter" })
            Host.RegisterScene("BossRaid." + location, typeof(BossRaidLayout), typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot), new[] { typeof(BossRaidGameManager), typeof(PhotonView) });
        // The inventory and craft screens (ScreenController loads them by these names)
        Host.RegisterPrefab("InventoryHolder", new[] { typeof(UIInventoryScreen), typeof(UIInventory) });
        Host.RegisterPrefab("CraftSelectMenu", typeof(CraftSelectScreen), new object[] { "itemPrefab", typeof(CraftItem) },
            new object[] { "WeaponTab", typeof(UICheckbox), typeof(CraftFilter) }, new object[] { "ArmorTab", typeof(UICheckbox), typeof(CraftFilter) });
        Host.RegisterPrefab("CraftDetails", typeof(CraftController), typeof(CraftItem), typeof(CraftGemController), typeof(EmoticonsLabel),
            new object[] { "craftDollPrefab", typeof(NPCWeaponSmith), typeof(BaseUnitAnimationRunner), typeof(BoxCollider) },
            new object[] { "signPanelPrefab", typeof(NPCSignPanel) });
        Host.RegisterPrefab("GemList", typeof(GemList), new object[] { "itemPrefab", typeof(GemListItem) }, new object[] { "tabsRoot" },
            new object[] { "EarthTab", typeof(UICheckbox), typeof(GemFilterButton) }, new object[] { "FireTab", typeof(UICheckbox), typeof(GemFilterButton) },
            new object[] { "WindTab", typeof(UICheckbox), typeof(GemFilterButton) }, new object[] { "WaterTab", typeof(UICheckbox), typeof(GemFilterButton) });
        // the full backpack / too many gems popups (PopUpController loads them by the popup's name), with their close button
        Host.RegisterPrefab("InventoryFull", typeof(FullInventory), new object[] { "closeButton", typeof(CloseFullInventory) });
        Host.RegisterPrefab("GemsFull", typeof(FullGems), new object[] { "closeButton", typeof(CloseFullInventory) });
        // The single arena fight (layout: ArenaSceneLayout.cs) and the screens of the shops, tavern,
        // abilities, profile, ratings, events, achievements, messages and arena (ScreenController/PopUpController load them by these names)
        Host.RegisterScene("SingleArena", typeof(SingleArenaSceneLayout), typeof(UISceneLayout), typeof(SingleArenaGameManager),
            new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterPrefab("FightResultArenaUI", typeof(UIFightResultArena));
        Host.RegisterPrefab("BannerPopup", typeof(BannerPopups));
        // the tavern (the party's two places, each with its button to the hire screen, and the stats under each hero) and the hire screen (its tabs, a hero's attributes)
        Host.RegisterPrefab("TavernHolder", typeof(TavernScreen), new object[] { "TavernButton0", typeof(OpenTavernButton) }, new object[] { "TavernButton1", typeof(OpenTavernButton) },
            new object[] { "leftName", typeof(UILabel) }, new object[] { "leftLevel", typeof(UILabel) }, new object[] { "rightName", typeof(UILabel) }, new object[] { "rightLevel", typeof(UILabel) },
            new object[] { "centerName", typeof(UILabel) }, new object[] { "centerLevel", typeof(UILabel) });
        Host.RegisterPrefab("PartyHolder", typeof(PartyScreen), new object[] { "heroItemPrefab", typeof(HeroListItem) }, new object[] { "attr", typeof(TavernHeroAttributes) }, new object[] { "facebookProfileIcon", typeof(WebTexture) },
            new object[] { "friendsCheckbox", typeof(UICheckbox), typeof(TavernRadioButton) }, new object[] { "topPlayaCheckbox", typeof(UICheckbox), typeof(TavernRadioButton) },
            new object[] { "myHeroesCheckbox", typeof(UICheckbox), typeof(TavernRadioButton) });
        // the abilities: the list of the hero's three, and an ability's details
        Host.RegisterPrefab("AbilityListScreen", typeof(AbilityListScreen), new object[] { "Ability0", typeof(AbilityListItem) }, new object[] { "Ability1", typeof(AbilityListItem) },
            new object[] { "Ability2", typeof(AbilityListItem) });
        Host.RegisterPrefab("AbilityDetailsScreen", new[] { typeof(AbilityDetailsScreen), typeof(SoundEffects) }, new object[] { "unlockPrice", typeof(EmoticonsLabel) },
            new object[] { "upgradePrice", typeof(EmoticonsLabel) });
        Host.RegisterPrefab("ResourcesShop", typeof(ResourcesShopLoader), new object[] { "goldCheckbox", typeof(UICheckbox), typeof(ResourceFilter) },
            new object[] { "crystalsCheckbox", typeof(UICheckbox), typeof(ResourceFilter) });
        Host.RegisterPrefab("shopItemPrefab", typeof(ResourcesShopItem), new object[] { "description", typeof(EmoticonsLabel) });
        Host.RegisterPrefab("CastleShop", (object)new[] { typeof(ShopScreen), typeof(Shop) });
        Host.RegisterPrefab("WingsScreen", (object)new[] { typeof(ShopScreen), typeof(WingsShop) });
        // The village's weapon shop (its tabs: the gear chests, weapons, armors, rings; the chest that breaks open) and a shop's row
        Host.RegisterPrefab("WeaponShop", new[] { typeof(ShopScreen), typeof(Shop), typeof(SoundEffects) }, new object[] { "GearChestTab", typeof(UICheckbox), typeof(ShopTab) },
            new object[] { "WeaponTab", typeof(UICheckbox), typeof(ShopTab) }, new object[] { "ArmorTab", typeof(UICheckbox), typeof(ShopTab) }, new object[] { "RingTab", typeof(UICheckbox), typeof(ShopTab) },
            new object[] { "gearChestsTab", typeof(GearChestSlot) }, new object[] { "priceLabel", typeof(EmoticonsLabel) },
            new object[] { "chestRegularPrefab", typeof(BaseUnitAnimationRunner) }, new object[] { "chestCrystalPrefab", typeof(BaseUnitAnimationRunner) });
        Host.RegisterPrefab("AlchemyShop", new[] { typeof(ShopScreen), typeof(Shop), typeof(SoundEffects) }, new object[] { "PotionTab", typeof(UICheckbox), typeof(ShopTab) },
            new object[] { "ScrollTab", typeof(UICheckbox), typeof(ShopTab) });
        Host.RegisterPrefab("ShopSlot", typeof(ShopSlot), new object[] { "price", typeof(EmoticonsLabel) });
        Host.RegisterPrefab("WingsSlot", typeof(WingsSlot), new object[] { "priceLabel", typeof(EmoticonsLabel) });
        Host.RegisterPrefab("ProfileRoot", typeof(UIProfile), new object[] { "heroLevel", typeof(HeroLevel) });
        Host.RegisterPrefab("RatingMenu", typeof(RatingMenuController), new object[] { "itemPrefab", typeof(UIRatingButton) });
        Host.RegisterPrefab("RatingList", new[] { typeof(RatingListUIScreen), typeof(RatingController) }, new object[] { "itemPrefab", typeof(RatingItem) },
            new object[] { "DailyFilter", typeof(UICheckbox), typeof(RatingFilter) }, new object[] { "AllTimeFilter", typeof(UICheckbox), typeof(RatingFilter) });
        Host.RegisterPrefab("EventsList", typeof(EventsListController), new object[] { "itemPrefab", typeof(EventListItem) });
        Host.RegisterPrefab("EventDetails", new[] { typeof(EventDetails), typeof(UIAnchor) }, new object[] { "infoBlock", typeof(EventDetailsInfoBlock) }, new object[] { "prizesBlock", typeof(EventDetailsPrizesBlock) },
            new object[] { "standingTable", typeof(EventStandingTable) });
        Host.RegisterPrefab("Achievements", typeof(AchievementsControll), new object[] { "itemPrefab", typeof(AchievementItem) });
        Host.RegisterPrefab("PersonalMessages", typeof(PersonalMessagesUI));
        // The village's bonus crystal coffer and its diamond
        Host.RegisterPrefab("CrystalCoffer", new[] { typeof(CrystalCoffer), typeof(BoxCollider) }, new object[] { "model", typeof(Animation) });
        Host.RegisterPrefab("diamondPrefab", (object)new[] { typeof(SphereCollider), typeof(Animation), typeof(SoundEffects), typeof(DiamondController) });
        Host.RegisterPrefab("Block - Chat Root", typeof(ChatUI), new[] { typeof(ChatFullScreen), typeof(UIPanel), typeof(UIDraggablePanel) });
        Host.RegisterPrefab("ArenaDefenderList", typeof(ArenaDefenderList), new object[] { "itemPrefab", typeof(ArenaDefItem) },
            new object[] { "BattleTab", typeof(UICheckbox), typeof(ArenaFilter) }, new object[] { "EventTab", typeof(UICheckbox), typeof(ArenaFilter) },   // the arena's tabs: its fights, its event
            new object[] { "eventDetails", typeof(EventDetails) }, new object[] { "infoBlock", typeof(EventDetailsInfoBlock) }, new object[] { "prizesBlock", typeof(EventDetailsPrizesBlock) },
            new object[] { "standingTable", typeof(EventStandingTable) });
        Host.RegisterPrefab("GuardAreanaHolder", typeof(GuardArenaScreen));
        Host.RegisterPrefab("ChooseDefendParty", typeof(DefendPartyScreen), new object[] { "heroItemPrefab", typeof(HeroListItem) }, new object[] { "attr", typeof(TavernHeroAttributes) });
        // The units of the single-player levels: the four hero classes and the enemies the spawners make (a hero carries a Rigidbody: it sets off the triggers it walks into)
        foreach (Type hero in new[] { typeof(AxeMan), typeof(SwordsMan), typeof(Archer), typeof(Wizard) })
            Host.RegisterPrefab(hero == typeof(Wizard) ? HeroType.Mage.ToString() : hero.Name, new[] { typeof(NavMeshAgent), typeof(CapsuleCollider), typeof(Rigidbody), typeof(BaseUnitAnimationRunner), typeof(SoundEffects), hero, typeof(PhotonView), typeof(NetworkHero), typeof(ProfileIcon) },
                new object[] { "model", typeof(Animation), typeof(AnimationDelegate) }, new object[] { "OnlyLight", typeof(Light), typeof(MainHeroLight) }, new object[] { "nickNamePrefab", typeof(NickNamePanel) },
                new object[] { "hudDamageShowPrefab", typeof(HUDText) }, new object[] { "groundCrackPrefab", typeof(GroundCrackEffect) }, new object[] { "axeEffect", typeof(MeshRenderer) },
                new object[] { "thirdAttackPrefab", typeof(AxeMan3AttackEffect) }, new object[] { "crackEffectPrefab", typeof(GroundCrackEffect) }, new object[] { "escapeAbilityPrefab", typeof(AxeManEscapeAbilityEffect) }, new object[] { "fastAttackEffectPrefab", typeof(AxeManFastAttackEffect), typeof(BoxCollider) },
                new object[] { "knockForwardDustPrefab", typeof(KnockForwardDustEffect), typeof(Animation), typeof(MeshRenderer) }, new object[] { "specialArrowPrefab", typeof(ArcherBullet), typeof(BoxCollider) }, new object[] { "thirdAbilityPrefab", typeof(ParticleSystem) },
                new object[] { "burnEffectPrefab", typeof(ParticleSystem) }, new object[] { "newBulletPrefab", hero == typeof(SwordsMan) ? typeof(SwordsManBullet) : hero == typeof(Wizard) ? typeof(WizardBullet) : typeof(ArcherBullet), typeof(BoxCollider) },
                new object[] { "MeshRoot" });
        Host.RegisterPrefab("MobBirthEffect", typeof(SpawnEnemyEffect), new object[] { "_groundEffect", typeof(MeshRenderer) });
        Host.RegisterPrefab("TargetPointer", typeof(Animation));
        Host.RegisterPrefab("TargetGroup", typeof(Animation));
        Host.RegisterPrefab("BaseTeleport", (object)new[] { typeof(BoxCollider), typeof(Teleport) });
        // the loot that enemies drop (LootGenerator): a trigger the hero walks into, thrown along its animation
        Host.RegisterPrefab("coinsGO", (object)new[] { typeof(SphereCollider), typeof(Animation), typeof(SoundEffects), typeof(CoinsController) });
        foreach (string crystal in new[] { "hpCrystal", "mpCrystal" })
            Host.RegisterPrefab(crystal, new[] { typeof(SphereCollider), typeof(Animation), typeof(MeshRenderer), typeof(CrystalController) }, new object[] { "effects", typeof(ParticleSystem) });
        foreach (string bag in new[] { "LootBag", "LootBagSilver", "LootBagBronze" })
            Host.RegisterPrefab(bag, (object)new[] { typeof(SphereCollider), typeof(Animation), typeof(SoundEffects), typeof(BagController) });
        foreach (Type enemy in new[] { typeof(SkeletonEnemy), typeof(TutorialBoss), typeof(OgreEnemy) })
            Host.RegisterPrefab(enemy.Name, new[] { typeof(NavMeshAgent), typeof(CapsuleCollider), typeof(BaseUnitAnimationRunner), typeof(SoundEffects), enemy },
                new object[] { "model", typeof(Animation), typeof(AnimationDelegate) }, new object[] { "hudDamageShowPrefab", typeof(HUDText) }, new object[] { "crackedPrefab", typeof(GroundCrackEffect) }, new object[] { "axeEffect", typeof(MeshRenderer) });
        Host.RegisterScene("DarkTowerRaid", typeof(DarkTowerRaidLayout), typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot), new[] { typeof(DarkTowerRaidGameManager), typeof(DarkTowerSpawner), typeof(PhotonView) });
        // the raid units that PhotonNetwork instantiates by RaidMobType name (and the dragon, the Nazguls): a unit's parts and its network scripts
        RegisterNetworkUnit("RhinoBoss", typeof(RhinoNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("OgreBoss", typeof(OgreNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("BearBoss", typeof(BearNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("ScorpionBoss", typeof(ScorpionNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("OgreMongolBoss", typeof(MongolNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("ArchmageBoss", typeof(ArchmageNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("MammothBoss", typeof(MammothNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("DemonBoss", typeof(DemonNetworkBoss), typeof(NetworkBossLootGenerator));
        RegisterNetworkUnit("network_boss_dragon", typeof(NetworkDragonBoss), typeof(NetworkBossLootGenerator));
        Host.RegisterPrefab("DragonStatus", typeof(DragonBlock));   // the dragon's health and rage time (MainUI.DragonStats)
        foreach (string nazgul in new[] { "FatNazgulBoss", "MageNazgulBoss", "SlimNazgulBoss" })
            RegisterNetworkUnit(nazgul, Type.GetType(nazgul), typeof(NetworkBossLootGenerator));
        Host.RegisterPrefab("NazgulBullet", (object)new[] { typeof(BoxCollider), typeof(NazgulBullet) });   // the mage Nazgul's shot
        foreach (Type shot in new[] { typeof(ScorpionBullet), typeof(ArchmageBullet), typeof(ArchmageTargetBullet) })
            Host.RegisterPrefab(shot.Name, (object)new[] { typeof(BoxCollider), shot });   // the scorpion's and the archmage's shots
        foreach (Type wave in new[] { typeof(RhinoBossBullet), typeof(MammothBossBullet) })
            Host.RegisterPrefab(wave.Name, (object)new[] { typeof(BoxCollider), wave });   // the rhinos' stomp
        RegisterNetworkUnit("Wolf", typeof(NetworkWolfEnemy));
        RegisterNetworkUnit("WolfWinter", typeof(NetworkWolfEnemy));
        RegisterNetworkUnit("Worgen", typeof(NetworkWorgenEnemy));
        RegisterNetworkUnit("Skeleton", typeof(NetworkSkeletonEnemy));
        RegisterNetworkUnit("ArmoredSkeleton", typeof(NetworkSkeletonEnemy));
        RegisterNetworkUnit("TreeWalker", typeof(NetworkTreeWalkerEnemy));
        RegisterNetworkUnit("RhinoEnemy", typeof(RhinoNetworkEnemy));
        RegisterNetworkUnit("BatSpit", typeof(NetworkBatSpitEnemy));
        RegisterNetworkUnit("BearWinter", typeof(NetworkBearEnemy));
        RegisterNetworkUnit("Golem", typeof(NetworkGolemEnemy));
        RegisterNetworkUnit("GolemWinter", typeof(NetworkGolemWinterEnemy));
        RegisterNetworkUnit("Killflower", typeof(NetworkKillFlowerEnemy));
        RegisterNetworkUnit("Ogre", typeof(NetworkOgreEnemy));
        RegisterNetworkUnit("AcultistPriest", typeof(AcultistPriestNetworkEnemy));
        // the prefabs that scripts' inspector fields hold (a scene's or a prefab's script): the field's name and the prefab's scripts
        Host.RegisterPrefab("alertView", typeof(AlertView));
        Host.RegisterPrefab("loadingView", typeof(LoadingView));
        Host.RegisterPrefab("gemFooterPrefab", typeof(GemFooter));
        Host.RegisterPrefab("legendaryFooterPrefab", typeof(LegendaryFooter));
        Host.RegisterPrefab("langItemPrefab", typeof(LangItem));
        // the tips scroll (UIManager.ShowTutorial): its continue button closes it
        Host.RegisterPrefab("TutorialScroll", typeof(TutorialScroll), new object[] { "exitButton", typeof(ExitButton), typeof(BoxCollider) });
        Host.RegisterPrefab("dialogBlockPrefab", typeof(DialogBlock));
        Host.RegisterPrefab("teleportPrefab", typeof(Teleport));
        Host.RegisterPrefab("teleportEffectPrefab", typeof(ParticleSystem));
        Host.RegisterPrefab("buffPrefab", typeof(BuffUIStats));
        Host.RegisterPrefab("chooseLevelUIPrefab", typeof(ChooseLevelUI));
        Host.RegisterPrefab("bagItemPrefab", typeof(BagItem));
        Host.RegisterPrefab("birthEffectPrefab", typeof(SpawnEnemyEffect), new object[] { "_groundEffect", typeof(MeshRenderer) });   // EnemySpawner's
        Host.RegisterPrefab("resurrectEffectPrefab", typeof(ResurrectEffect));
        Host.RegisterPrefab("levelUpEffectPrefab", typeof(LevelUpEffect), new object[] { "groundEffect", typeof(Animation), typeof(MeshRenderer) });
        Host.RegisterPrefab("arrowPrefab", typeof(UISprite));
        Host.RegisterPrefab("HUDText", typeof(HUDText));
        Host.RegisterPrefab("hudAlertView", typeof(HUDText));
        Host.RegisterPrefab("friendItemPrefab", typeof(FriendItem), new object[] { "avatarIcon", typeof(WebTexture) });
        Host.RegisterPrefab("personalMessagesPrefab", typeof(PersonalMessagesUI));   // the profile's chat with its player (the PersonalMessages window)
        Host.RegisterPrefab("profileIconPrefab", typeof(BoxCollider));   // the icon over a tapped hero in town (ProfileIcon): a tap on it opens his profile
    }

    static void RegisterNetworkUnit(string name, params Type[] scripts)
    {
        var root = new System.Collections.Generic.List<Type> { typeof(NavMeshAgent), typeof(CapsuleCollider), typeof(BaseUnitAnimationRunner), typeof(SoundEffects) };
        root.AddRange(scripts);
        root.Add(typeof(PhotonView));
        Host.RegisterPrefab(name, root.ToArray(), new object[] { "model", typeof(Animation), typeof(AnimationDelegate) }, new object[] { "hudDamageShowPrefab", typeof(HUDText) },
            new object[] { "nickNamePrefab", typeof(NickNamePanel) }, new object[] { "hudHealthBarPrefab", typeof(UISlider) },
            new object[] { "crackedPrefab", typeof(GroundCrackEffect) }, new object[] { "spitEffectPrefab", typeof(ParticleSystem) }, new object[] { "axeEffect", typeof(MeshRenderer) });   // the ogres' and bears' ground crack, the bat's spit
    }

    public static void Main(string[] args)
    {
        RegisterScenes();
        Host.LoadScene("Intro");
        Host.Run(Console.In, Console.Out);
    }
}
