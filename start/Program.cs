// The start: Unity's part and no more. It fills the scene table (scene name -> the root scripts that the
// scene holds), loads scene "Intro" (build index 0) and runs the host loop on standard input.
using System;
using Common.Types;
using UnityEngine;

public static class Program
{
    public static void RegisterScenes()
    {
        Host.RegisterScene("Intro", typeof(IntroSceneLayout), typeof(ApplicationInitializer), new[] { typeof(IntroScript), typeof(SoundEffects) }, typeof(UIManager), typeof(EffectsManager), typeof(InvDatabase));
        // A6: the first-run tutorial, the world map and the missions (layouts: LevelSceneLayouts.cs)
        Host.RegisterScene("Tutorial", typeof(TutorialSceneLayout), typeof(UISceneLayout), new[] { typeof(TutorialGameManager), typeof(TutorialScript), typeof(DialogLibrary), typeof(PlayMakerFSM) },
            new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterScene("MapScene", typeof(MapSceneLayout), typeof(UISceneLayout), typeof(MapGameManager),
            new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController));
        foreach (LevelProgressType level in Enum.GetValues(typeof(LevelProgressType)))
        {
            if (level < LevelProgressType.Forest1 || level >= LevelProgressType.InFuture) continue;
            string scene = SpecialLocations.LevelNameByProgressType(level);
            Type manager = typeof(BaseGameManager);
            if (scene == "LevelForest1") manager = typeof(Forest1GameManager);
            else if (scene == "BossArena" || scene == "BossArena2") manager = typeof(BossArenaGameManager);
            else if (scene == "LevelSurvival3") manager = typeof(Survival3GameManager);
            Host.RegisterScene(scene, typeof(MissionSceneLayout), typeof(UISceneLayout), manager, typeof(PathShower),
                new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        }
        Host.RegisterScene("MainMenu", typeof(UISceneLayout), new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController),
            // A3: the login, name and leader menu (ChooseHeroMenu and its sections)
            typeof(MainMenuSceneLayout), typeof(ChooseHeroMenu), typeof(LoginSection), typeof(EnterNameSection), typeof(SelectHeroSection), typeof(UIHeroDetails), typeof(UIHeroUnlockDetails),
            typeof(StartMenuSectionUI), typeof(SocialConnectSection), typeof(ConnectSession), typeof(RegionSelectMenu), typeof(GameInfo), typeof(InvDatabase));
        // A7: the village (HomeGameManager and the village's NPCs, dialogs and quest routing)
        Host.RegisterScene("HomeScene", typeof(HomeSceneLayout), typeof(HomeGameManager), typeof(HomeTeleportArrive), typeof(MageController),
            new[] { typeof(HomeTutorialScript), typeof(HomeTutorialGUI) }, typeof(NPC), typeof(NPCWeaponSmith), typeof(RescueScript),
            typeof(DialogTrigger), typeof(DialogInit), typeof(QuestRouter));
        // A8: the generated dungeons (desert, swamp) and the infinity tower
        Host.RegisterScene("LevelDungeon1", typeof(DesertDungeonLayout), typeof(LevelDungeonGameManager), new[] { typeof(DungeonLevelGenerator), typeof(DungeonBarrelsGenerator) },
            typeof(DoorController), typeof(DungeonPathController), typeof(DungeonSpawnerGenerator));
        Host.RegisterScene("LevelDungeon2", typeof(SwampDungeonLayout), typeof(LevelDungeonGameManager), new[] { typeof(DungeonLevelGenerator), typeof(DungeonBarrelsGenerator) },
            typeof(DoorController), typeof(DungeonPathController), typeof(DungeonSpawnerGenerator));
        Host.RegisterScene("LevelInfiniteTower", typeof(InfinityTowerGameManager), typeof(InfinityWaveSpawner), typeof(TimeoutEffect));
        // online (A9): the Castle hub with its raid lobbies, and the raid arenas (layouts: OnlineSceneLayouts.cs)
        Host.RegisterScene("Castle", new[] { typeof(CastleGameManager), typeof(PhotonView) }, new[] { typeof(Elevator), typeof(SoundEffects) }, typeof(ElevatorTrigger),
            new[] { typeof(BossRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) }, new[] { typeof(DragonRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) },
            new[] { typeof(NazgulRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) }, new[] { typeof(DarkTowerRaidLobby), typeof(RaidTeleportManager), typeof(PhotonView) },
            new[] { typeof(RaidEntrancesDarkTower), typeof(PlayMakerFSM), typeof(SoundEffects) });
        Host.RegisterScene("SyncArena", typeof(DragonArenaLayout), new[] { typeof(DragonArenaGameManager), typeof(PhotonView) }, new[] { typeof(NetworkAreaTrigger), typeof(PhotonView), typeof(BoxCollider) }, typeof(DragonBlock));
        Host.RegisterScene("BrokenCastle", typeof(NazgulArenaLayout), new[] { typeof(NazgulArenaGameManager), typeof(PhotonView) });
        foreach (string location in new[] { "Forest", "Desert", "Swamp", "Winter" })
            Host.RegisterScene("BossRaid." + location, typeof(BossRaidLayout), new[] { typeof(BossRaidGameManager), typeof(PhotonView) });
        // A10: the inventory and craft screens (ScreenController loads them by these names)
        Host.RegisterPrefab("InventoryHolder", new[] { typeof(UIInventoryScreen), typeof(UIInventory) });
        Host.RegisterPrefab("CraftSelectMenu", typeof(CraftSelectScreen), new object[] { "itemPrefab", typeof(CraftItem) });
        Host.RegisterPrefab("CraftDetails", typeof(CraftController), typeof(CraftItem), typeof(CraftGemController),
            new object[] { "craftDollPrefab", typeof(NPCWeaponSmith), typeof(BaseUnitAnimationRunner) });
        // A11/A12: the single arena fight (layout: ArenaSceneLayout.cs) and the screens of the shops, tavern,
        // abilities, profile, ratings, events, achievements, messages and arena (ScreenController/PopUpController load them by these names)
        Host.RegisterScene("SingleArena", typeof(SingleArenaSceneLayout), typeof(UISceneLayout), typeof(SingleArenaGameManager),
            new[] { typeof(AlertManager), typeof(UICamera), typeof(Camera), typeof(UIRootAlert) }, typeof(PopUpController), typeof(HUDRoot));
        Host.RegisterPrefab("FightResultArenaUI", typeof(UIFightResultArena));
        Host.RegisterPrefab("BannerPopup", typeof(BannerPopups));
        Host.RegisterPrefab("TavernHolder", typeof(TavernScreen));
        Host.RegisterPrefab("PartyHolder", typeof(PartyScreen), new object[] { "heroItemPrefab", typeof(HeroListItem) });
        Host.RegisterPrefab("ResourcesShop", typeof(ResourcesShopLoader));
        Host.RegisterPrefab("CastleShop", new[] { typeof(ShopScreen), typeof(Shop) });
        Host.RegisterPrefab("WingsScreen", new[] { typeof(ShopScreen), typeof(WingsShop) });
        Host.RegisterPrefab("ProfileRoot", typeof(UIProfile));
        Host.RegisterPrefab("RatingMenu", typeof(RatingMenuController));
        Host.RegisterPrefab("RatingList", new[] { typeof(RatingListUIScreen), typeof(RatingController) }, new object[] { "itemPrefab", typeof(RatingItem) });
        Host.RegisterPrefab("EventsList", typeof(EventsListController), new object[] { "itemPrefab", typeof(EventListItem) });
        Host.RegisterPrefab("Achievements", typeof(AchievementsControll), new object[] { "itemPrefab", typeof(AchievementItem) });
        Host.RegisterPrefab("PersonalMessages", typeof(PersonalMessagesUI));
        Host.RegisterPrefab("Block - Chat Root", typeof(ChatUI), typeof(ChatFullScreen));
        Host.RegisterPrefab("ArenaDefenderList", typeof(ArenaDefenderList), new object[] { "itemPrefab", typeof(ArenaDefItem) });
        Host.RegisterPrefab("GuardAreanaHolder", typeof(GuardArenaScreen));
        Host.RegisterPrefab("ChooseDefendParty", typeof(DefendPartyScreen));
        Host.RegisterScene("DarkTowerRaid", typeof(DarkTowerRaidLayout), new[] { typeof(DarkTowerRaidGameManager), typeof(DarkTowerSpawner), typeof(PhotonView) });
        // the raid units that PhotonNetwork instantiates by RaidMobType name (and the dragon): their network scripts
        Host.RegisterPrefab("RhinoBoss", new[] { typeof(RhinoNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("OgreBoss", new[] { typeof(OgreNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("BearBoss", new[] { typeof(BearNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("ScorpionBoss", new[] { typeof(ScorpionNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("OgreMongolBoss", new[] { typeof(MongolNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("ArchmageBoss", new[] { typeof(ArchmageNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("MammothBoss", new[] { typeof(MammothNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("DemonBoss", new[] { typeof(DemonNetworkBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("network_boss_dragon", new[] { typeof(NetworkDragonBoss), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        foreach (string nazgul in new[] { "FatNazgulBoss", "MageNazgulBoss", "SlimNazgulBoss" })
            Host.RegisterPrefab(nazgul, new[] { Type.GetType(nazgul), typeof(PhotonView), typeof(NetworkBossLootGenerator) });
        Host.RegisterPrefab("Wolf", new[] { typeof(NetworkWolfEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("WolfWinter", new[] { typeof(NetworkWolfEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("Worgen", new[] { typeof(NetworkWorgenEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("Skeleton", new[] { typeof(NetworkSkeletonEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("ArmoredSkeleton", new[] { typeof(NetworkSkeletonEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("TreeWalker", new[] { typeof(NetworkTreeWalkerEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("RhinoEnemy", new[] { typeof(RhinoNetworkEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("BatSpit", new[] { typeof(NetworkBatSpitEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("BearWinter", new[] { typeof(NetworkBearEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("Golem", new[] { typeof(NetworkGolemEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("GolemWinter", new[] { typeof(NetworkGolemWinterEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("Killflower", new[] { typeof(NetworkKillFlowerEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("Ogre", new[] { typeof(NetworkOgreEnemy), typeof(PhotonView) });
        Host.RegisterPrefab("AcultistPriest", new[] { typeof(AcultistPriestNetworkEnemy), typeof(PhotonView) });
    }

    public static void Main(string[] args)
    {
        RegisterScenes();
        Host.LoadScene("Intro");
        Host.Run(Console.In, Console.Out);
    }
}
