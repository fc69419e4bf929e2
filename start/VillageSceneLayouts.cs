// Unity's part of the village, dungeon and tower scenes (A7/A8): the scene content a Unity scene file holds and
// the scene table cannot say. Each layout is the first script of its scene, so its Awake runs before the game
// scripts' Awake, as the scene's data is there before any script wakes (see OnlineSceneLayouts.cs).
using System.Collections.Generic;
using Common.Types;
using UnityEngine;

// HomeScene: the quest giver (the mage, tapped as "Mage", with its hello-trigger) and the weapon smith
// ("WeaponSmith"), each with the screen it opens, on the NPC layer (17) that the hero's tap finds, away from the
// hero's start; the NPCs' sign panels; the hero prefabs' abilities; the screens' header; the alert of received items; the NPC
// screen's way back from a quest's details; the village tutorial, inactive until HomeTeleportArrive starts it; the
// rescued NPCs the game manager shows or removes.
public class HomeSceneLayout : MonoBehaviour
{
    void Awake()
    {
        LevelLayout.HeroSpecials();
        GameObject signPanel = Resources.Load("NPCSignPanel") as GameObject;
        foreach (NPC npc in FindObjectsOfType(typeof(NPC)))
        {
            npc.gameObject.layer = 17;
            npc.signPanelPrefab = signPanel;
            if (npc is NPCWeaponSmith)
            {
                npc.npcType = NpcType.WeaponUpgrade;
                npc.screenName = NPC.ScreenNames.CraftSelectMenu;
                npc.gameObject.name = "WeaponSmith";
                npc.transform.position = new Vector3(-6, 0, 8);
            }
            else
            {
                npc.npcType = NpcType.Mage;
                npc.screenName = NPC.ScreenNames.None;   // its quests are on its NPC screen (UIManager.ShowScreen opens no Quests screen)
                npc.gameObject.name = "Mage";
                npc.transform.position = new Vector3(6, 0, 8);
                npc.gameObject.AddComponent<BaseUnitAnimationRunner>();   // the mage's model, whose portal the arrival plays
                DialogTrigger hello = (DialogTrigger)FindObjectOfType(typeof(DialogTrigger));
                hello.npcType = NpcType.Mage;
                hello.gameObject.name = "MageDialogTrigger";
                hello.transform.SetParent(npc.transform, false);
                npc.GetComponent<MageController>().dialogTrigger = hello.gameObject;
            }
        }
        ScreenController screens = (ScreenController)FindObjectOfType(typeof(ScreenController));
        screens.commonHeaderPrefab = (GameObject)Resources.Load("CommonHeader", typeof(GameObject));
        AlertManager alerts = (AlertManager)FindObjectOfType(typeof(AlertManager));
        alerts.itemsView = (GameObject)Resources.Load("UIItemsAlert", typeof(GameObject));
        // the NPC screen's quest details go back to the quest list
        GameObject npcScreen = (GameObject)Resources.Load("NPCScreen", typeof(GameObject));
        UIQuestDetails details = npcScreen.GetComponentInChildren<UIQuestDetails>();
        details.target = npcScreen;
        details.functionName = "ShowQuestsList";
        HomeTutorialScript tutorial = (HomeTutorialScript)FindObjectOfType(typeof(HomeTutorialScript));
        tutorial.gameObject.SetActive(false);
        // its graph: the arrival talk with the mage, then its steps in turn (the shop and bag guidance of the lost scene graph is not kept)
        tutorial.dialogLibrary = tutorial.gameObject.AddComponent<DialogLibrary>();
        TutorialSceneLayout.TutorialStates(tutorial.GetComponent<PlayMakerFSM>().Fsm, "dialog:Tutorial.Arrival", "TutorialArrivalFinished",
            "TutorialPurchaseFinished", "TutorialInventoryFinished", "TutorialTeleportFinished", "TutorialFinished");
        HomeGameManager manager = (HomeGameManager)FindObjectOfType(typeof(HomeGameManager));
        if (manager != null)
        {
            manager.family = new[] { new GameObject("Father"), new GameObject("Wife"), new GameObject("Kid") };
        }
        Camera.main.gameObject.AddComponent<Animation>();   // the arrival's cinematic camera (CinematicCameraAction)
        Camera.main.gameObject.AddComponent<CameraFollowTargets>().offFollowing = true;   // it stays where it is; the level-up effect's zoom
        Camera.main.transform.position = new Vector3(0, 10, -10);
        Camera.main.transform.LookAt(new Vector3(0, 0, 5));
    }

    // the manager's list of the village's NPCs (the quest router and the tutorial find them there), once every layout has placed its own;
    // the router's way to the teleport
    void Start()
    {
        HomeGameManager manager = (HomeGameManager)FindObjectOfType(typeof(HomeGameManager));
        List<NPC> npcs = new List<NPC>();
        foreach (NPC npc in FindObjectsOfType(typeof(NPC))) npcs.Add(npc);
        manager.npcList = npcs.ToArray();
        Teleport exit = (Teleport)FindObjectOfType(typeof(Teleport));   // the way out the quest router points to
        if (exit != null) QuestRouter.Instance.teleport = exit.gameObject;
    }
}

// LevelDungeon1 (desert) and LevelDungeon2 (swamp): the manager's details, the generator's grid as the editor
// builds it into the scene (PlaceCrossroadsAndRoads) from its crossroad, road (walls, traps) and door prefabs,
// the enemies of the two ways and a barrel for each way.
public abstract class DungeonSceneLayout : MonoBehaviour
{
    protected abstract DungeonType Dungeon { get; }

    void Awake()
    {
        LevelDungeonGameManager.CurrentType = Dungeon;
        LevelDungeonGameManager manager = (LevelDungeonGameManager)FindObjectOfType(typeof(LevelDungeonGameManager));
        LevelProgressType level = Dungeon == DungeonType.Swamp ? LevelProgressType.DungeonSwamp : LevelProgressType.DungeonDesert;
        manager.details = new MissionDetails { levelNumber = (int)level, stringId = level.ToString() };
        manager.teleportPrefab = (GameObject)Resources.Load("BaseTeleport", typeof(GameObject));
        manager.groundTeleportObject = null;
        LevelLayout.HeroSpecials();
        LevelLayout.LootPrefabs();
        LevelLayout.FollowCamera();
        DungeonLevelGenerator generator = (DungeonLevelGenerator)FindObjectOfType(typeof(DungeonLevelGenerator));
        generator.levelWidth = 3;
        generator.levelHeight = 3;
        GameObject crossroad = Prefab("DungeonCrossroad");
        crossroad.GetComponent<DungeonCrossroad>().spawnPointPrefab = Prefab("EnemySpawnPointSingle");
        crossroad.GetComponent<DungeonSpawner>().spawnPoints = new EnemySpawnPointSingle[0];
        generator.crossroadPrefab = crossroad;
        GameObject road = Prefab("DungeonRoad");
        DungeonRoad r = road.GetComponent<DungeonRoad>();
        r.horizontalWalls = new[] { Prefab("WallH1"), Prefab("WallH2"), Prefab("WallH3") };
        r.verticalWalls = new[] { Prefab("WallV1"), Prefab("WallV2"), Prefab("WallV3") };
        r.axeTrapPrefab = Prefab("StaticTrap");
        r.strikesTrapPrefab = Prefab("StaticTrap");
        generator.roadPrefab = road;
        generator.doorPrefab = Prefab("DungeonDoor");
        GameObject skeleton = Prefab("SkeletonEnemy");
        DungeonSpawnerGenerator enemies = generator.GetComponent<DungeonSpawnerGenerator>();
        enemies.longWayEnemiesInfo = new DungeonEnemiesInfo { mobsPrefabs = new[] { skeleton }, bigMobsPrefabs = new[] { skeleton } };
        enemies.shortWayEnemiesInfo = new DungeonEnemiesInfo { mobsPrefabs = new[] { skeleton }, bigMobsPrefabs = new[] { skeleton } };
        DungeonBarrelsGenerator barrels = generator.GetComponent<DungeonBarrelsGenerator>();
        barrels.longWayBarrelCounts = new[] { new GameObjectCount { obj = Prefab("DungeonBarrel"), count = 1 } };
        barrels.shortWayBarrelCounts = new[] { new GameObjectCount { obj = Prefab("DungeonBarrel"), count = 1 } };
        generator.PlaceCrossroadsAndRoads();
        // the last room, at the centre where both ways end (the teleport's place): its big mobs are the manager's spawner,
        // whose last death ends the dungeon
        DungeonSpawner centre = GameObject.Find("Crossroad 0x0").GetComponent<DungeonSpawner>();
        centre.EnemiesInfo = new DungeonEnemiesInfo { mobsPrefabs = new[] { skeleton }, bigMobsPrefabs = new[] { skeleton } };
        manager.enemySpawner = centre;
    }

    // a prefab asset (the prefab table in Program.cs says what the dungeon's own ones hold)
    static GameObject Prefab(string name)
    {
        return (GameObject)Resources.Load(name, typeof(GameObject));
    }
}

public class DesertDungeonLayout : DungeonSceneLayout { protected override DungeonType Dungeon { get { return DungeonType.Desert; } } }
public class SwampDungeonLayout : DungeonSceneLayout { protected override DungeonType Dungeon { get { return DungeonType.Swamp; } } }

// LevelInfiniteTower: the manager's details and the enemies' level of each floor, the wave spawner's presets
// (a wave of skeletons for each floor), the main camera that follows the hero.
public class TowerSceneLayout : MonoBehaviour
{
    void Awake()
    {
        InfinityTowerGameManager manager = (InfinityTowerGameManager)FindObjectOfType(typeof(InfinityTowerGameManager));
        manager.details = new MissionDetails { levelNumber = (int)LevelProgressType.Tower, stringId = LevelProgressType.Tower.ToString() };
        LevelLayout.HeroSpecials();
        LevelLayout.LootPrefabs();
        LevelLayout.FollowCamera();
        InfinityWaveSpawner spawner = (InfinityWaveSpawner)FindObjectOfType(typeof(InfinityWaveSpawner));
        manager.enemySpawner = spawner;
        // two spawn points; floor n (of the three presets, in turn) brings one wave of n + 1 skeletons at the floor's level n
        LevelLayout.Point("Point1", new Vector3(8, 0, -2)).SetParent(spawner.transform, true);
        LevelLayout.Point("Point2", new Vector3(8, 0, 2)).SetParent(spawner.transform, true);
        GameObject skeleton = (GameObject)Resources.Load("SkeletonEnemy", typeof(GameObject));
        spawner.maxDiffFloors = 3;
        spawner.wavePresets = new WavePreset[spawner.maxDiffFloors];
        for (int floor = 1; floor <= spawner.maxDiffFloors; floor++)
            spawner.wavePresets[floor - 1] = new WavePreset { minLevel = 1, maxLevel = 100, waves = new[] { new Wave { name = "Floor" + floor, spawnPoints = new[] { "Point1", "Point2" },
                spawnType = SpawnType.WithoutJump, enemiesInfo = new[] { new Wave.EnemyInfo { prefab = skeleton, count = floor + 1 } } } } };
        for (int floor = 1; floor <= 100; floor++) manager.enemyLevelPerWave.Add(floor);
    }
}
