// Unity's part of the village, dungeon and tower scenes (A7/A8): the scene content a Unity scene file holds and
// the scene table cannot say. Each layout is the first script of its scene, so its Awake runs before the game
// scripts' Awake, as the scene's data is there before any script wakes (see OnlineSceneLayouts.cs).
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
                npc.screenName = NPC.ScreenNames.Quests;
                npc.gameObject.name = "Mage";
                npc.transform.position = new Vector3(6, 0, 8);
                DialogTrigger hello = (DialogTrigger)FindObjectOfType(typeof(DialogTrigger));
                hello.npcType = NpcType.Mage;
                hello.gameObject.name = "MageDialogTrigger";
                hello.transform.SetParent(npc.transform, false);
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
        HomeGameManager manager = (HomeGameManager)FindObjectOfType(typeof(HomeGameManager));
        if (manager != null)
        {
            manager.family = new[] { new GameObject("Father"), new GameObject("Wife"), new GameObject("Kid") };
        }
        Camera.main.transform.position = new Vector3(0, 10, -10);
        Camera.main.transform.LookAt(new Vector3(0, 0, 5));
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
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollowTargets>();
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
// (a wave of skeletons for each floor).
public class TowerSceneLayout : MonoBehaviour
{
    void Awake()
    {
        InfinityTowerGameManager manager = (InfinityTowerGameManager)FindObjectOfType(typeof(InfinityTowerGameManager));
        manager.details = new MissionDetails { levelNumber = (int)LevelProgressType.Tower, stringId = LevelProgressType.Tower.ToString() };
        LevelLayout.HeroSpecials();
        InfinityWaveSpawner spawner = (InfinityWaveSpawner)FindObjectOfType(typeof(InfinityWaveSpawner));
        manager.enemySpawner = spawner;
    }
}
