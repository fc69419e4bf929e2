// Unity's part of the village, dungeon and tower scenes: the scene content a Unity scene file holds and
// the scene table cannot say. Each layout is the first script of its scene, so its Awake runs before the game
// scripts' Awake, as the scene's data is there before any script wakes (see OnlineSceneLayouts.cs).
using System.Collections.Generic;
using Common.Types;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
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
        OnlineSceneLayout.Ground(new Vector3(0, 0, 6), 60);   // the village's floor that a tap finds, and the tap markers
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
                SphereCollider near = hello.gameObject.AddComponent<SphereCollider>();   // the hero walking up to the mage steps into it
                near.isTrigger = true;
                near.radius = 3;
                npc.GetComponent<MageController>().dialogTrigger = hello.gameObject;
            }
        }
        ScreenController screens = (ScreenController)FindObjectOfType(typeof(ScreenController));
        screens.commonHeaderPrefab = (GameObject)Resources.Load("CommonHeader", typeof(GameObject));
        AlertManager alerts = (AlertManager)FindObjectOfType(typeof(AlertManager));
        alerts.itemsView = (GameObject)Resources.Load("UIItemsAlert", typeof(GameObject));
        // the NPC screen's quest details (hidden until a quest is picked) go back to the quest list
        GameObject npcScreen = (GameObject)Resources.Load("NPCScreen", typeof(GameObject));
        UIQuestDetails details = npcScreen.GetComponentsInChildren<UIQuestDetails>(true)[0];   // hidden since the first visit
        details.target = npcScreen;
        details.functionName = "ShowQuestsList";
        details.gameObject.SetActive(false);
        tutorial = (HomeTutorialScript)FindObjectOfType(typeof(HomeTutorialScript));
        tutorial.gameObject.SetActive(false);
        tutorial.dialogLibrary = tutorial.gameObject.AddComponent<DialogLibrary>();   // its graph: Start, once the traders stand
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
        foreach (NPC npc in FindObjectsOfType(typeof(NPC)))
        {
            npcs.Add(npc);
            BoxCollider body = npc.GetComponent<BoxCollider>();   // the figure a tap finds stands on the floor
            if (body != null) { body.center = Vector3.up; body.size = new Vector3(1, 2, 1); }
        }
        manager.npcList = npcs.ToArray();
        Teleport exit = (Teleport)FindObjectOfType(typeof(Teleport));   // the way out the quest router points to
        if (exit != null) QuestRouter.Instance.teleport = exit.gameObject;
        exit.transform.position = new Vector3(0, 0, -5);   // behind the hero's start
        exit.GetComponent<BoxCollider>().isTrigger = true;   // the hero walks into it
        StartCoroutine(TutorialGraph(tutorial, GameObject.Find("ScrollTrader"), exit));
    }

    HomeTutorialScript tutorial;

    // The village tutorial's graph (the scene's is lost): HomeTutorialScript's steps in turn, each waiting for the player: the
    // arrival talk; a tap at the scroll trader opens his screen (NPCScreenOpen), whose close (OnScreenClose) ends the purchase
    // once a potion and a scroll are bought (else back to the trader); the trader's thanks; the talk on the scroll, then the bag
    // (InventoryOpen) until it closes; the walk to the teleport, whose collider is closed until TutorialFinished. A step whose
    // progress is saved is passed by. The NPCs take no tap until the end but the scroll trader in his step (a screen opened
    // off the steps would keep the hero in place and its purchase would be the tutorial's). (Built once the hero stands in the village.)
    static System.Collections.IEnumerator TutorialGraph(HomeTutorialScript tutorial, GameObject trader, Teleport exit)
    {
        // its guide (HomeTutorialGUI): each area that it shows over a screen says what to tap
        foreach (UILabel area in ((GameObject)Resources.Load("HomeTutorialGUI", typeof(GameObject))).GetComponentsInChildren<UILabel>(true))
            area.text = Common.Language.Get("Tutorial:Home." + area.name);
        while (Hero.instance == null) yield return null;
        tutorial.teleport = exit;
        GameObject near = new GameObject("TeleportArea");   // the teleport's surroundings, where the hero reaches it
        near.transform.SetParent(exit.transform, false);
        BoxCollider box = near.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        GameObject hero = Hero.instance.gameObject;
        GameObject paths = PathShower.Instance.gameObject;
        tutorial.GetComponent<PlayMakerFSM>().Fsm.States = new[]
        {
            State("Arrival?", Actions(new EnableCollider { collider = Owner(exit.gameObject), enable = false }, Npcs(false), Done(tutorial, "ArrivalCompleted")), "Done", "Purchase?", "FINISHED", "Arrival"),
            State("Arrival", Actions(new ShowDialog { libraryKey = "Tutorial.Arrival" }), "FINISHED", "ArrivalFinished"),
            State("ArrivalFinished", Actions(Call("TutorialArrivalFinished", null)), "FINISHED", "Purchase?"),
            State("Purchase?", Done(tutorial, "PurchaseCompleted"), "Done", "Inventory?", "FINISHED", "ToScrollTrader"),
            State("ToScrollTrader", Actions(new ArrowTarget { pathShower = Owner(paths), target = new FsmGameObject { Value = trader } }, new EnableCollider { collider = Owner(trader), enable = true, resetOnExit = true },
                new ColliderTapTest { camera = new FsmObject { Value = Camera.main }, collider = new FsmObject { Value = trader.collider } }), "FINISHED", "ScrollTrader"),
            State("ScrollTrader", Actions(Call("NPCScreenOpen", trader)), "OnScreenClose", "Bought?"),
            State("Bought?", Done(tutorial, "HeroHasHealthPotions", "HeroHasScroll"), "Done", "MerchantThanks", "FINISHED", "ToScrollTrader"),
            State("MerchantThanks", Actions(new ShowDialog { libraryKey = "Tutorial.MerchantThanks" }), "FINISHED", "PurchaseFinished"),
            State("PurchaseFinished", Actions(Call("TutorialPurchaseFinished", null)), "FINISHED", "Inventory?"),
            State("Inventory?", Done(tutorial, "InventoryCompleted"), "Done", "Teleport?", "FINISHED", "UsingScroll"),
            State("UsingScroll", Actions(new ShowDialog { libraryKey = "Tutorial.UsingScroll" }), "FINISHED", "Bag"),
            State("Bag", Actions(Call("InventoryOpen", null)), "OnScreenClose", "InventoryFinished"),
            State("InventoryFinished", Actions(Call("TutorialInventoryFinished", null)), "FINISHED", "Teleport?"),
            State("Teleport?", Done(tutorial, "TeleportCompleted"), "Done", "Finished", "FINISHED", "ToTeleport"),
            State("ToTeleport", Actions(new ArrowTarget { pathShower = Owner(paths), target = new FsmGameObject { Value = exit.gameObject } },
                new TriggerTest { triggerTester = Owner(near), target = new FsmGameObject { Value = hero } }), "FINISHED", "TeleportFinished"),
            State("TeleportFinished", Actions(Call("TutorialTeleportFinished", null)), "FINISHED", "Finished"),
            State("Finished", Actions(Npcs(true), Call("TutorialFinished", null))),
        };
        tutorial.GetComponent<PlayMakerFSM>().Fsm.StartState = "Arrival?";
    }

    static FsmState State(string name, FsmStateAction[] actions, params string[] eventsAndStates)
    {
        FsmTransition[] transitions = new FsmTransition[eventsAndStates.Length / 2];
        for (int i = 0; i < transitions.Length; i++) transitions[i] = new FsmTransition { EventName = eventsAndStates[2 * i], ToState = eventsAndStates[2 * i + 1] };
        return new FsmState { Name = name, Actions = actions, Transitions = transitions };
    }

    static FsmStateAction[] Actions(params object[] actions)
    {
        List<FsmStateAction> all = new List<FsmStateAction>();
        foreach (object a in actions)
            if (a is FsmStateAction[]) all.AddRange((FsmStateAction[])a); else all.Add((FsmStateAction)a);
        return all.ToArray();
    }

    static FsmOwnerDefault Owner(GameObject go)
    {
        return new FsmOwnerDefault { OwnerOption = OwnerDefaultOption.SpecifyGameObject, GameObject = new FsmGameObject { Value = go } };
    }

    // the village's NPCs taken by a tap or not
    static FsmStateAction[] Npcs(bool enable)
    {
        List<FsmStateAction> actions = new List<FsmStateAction>();
        foreach (NPC npc in InfoGameManager.current.npcList) actions.Add(new EnableCollider { collider = Owner(npc.gameObject), enable = enable });
        return actions.ToArray();
    }

    // a call of the script's method, with the object it takes
    static SendMessage Call(string method, GameObject argument)
    {
        return new SendMessage { functionCall = new FunctionCall { FunctionName = method, ParameterType = argument != null ? "GameObject" : "None",
            GameObjectParameter = new FsmGameObject { Value = argument } } };
    }

    // the script's bool properties read; "Done" when all are true
    static FsmStateAction[] Done(HomeTutorialScript tutorial, params string[] properties)
    {
        List<FsmStateAction> actions = new List<FsmStateAction>();
        FsmBool[] values = new FsmBool[properties.Length];
        for (int i = 0; i < properties.Length; i++)
        {
            values[i] = new FsmBool();
            actions.Add(new GetProperty { targetProperty = new FsmProperty { TargetObject = new FsmObject { Value = tutorial }, PropertyName = properties[i], BoolParameter = values[i] } });
        }
        actions.Add(new BoolAllTrue { boolVariables = values, sendEvent = new FsmEvent("Done") });
        return actions.ToArray();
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
        manager.teleportPrefab = LevelLayout.TeleportPrefab();
        manager.groundTeleportObject = null;
        LevelLayout.HeroSpecials();
        LevelLayout.LootPrefabs();
        LevelLayout.FollowCamera();
        Camera.main.GetComponent<CameraFollowTargets>().direction = Vector3.up;   // the rooms seen from above: the way from any entrance lies before the camera
        Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
        OnlineSceneLayout.Ground(Vector3.zero, 280);   // the floor of the rooms and roads, and the tap markers
        DungeonLevelGenerator generator = (DungeonLevelGenerator)FindObjectOfType(typeof(DungeonLevelGenerator));
        generator.levelWidth = 3;
        generator.levelHeight = 3;
        GameObject crossroad = Prefab("DungeonCrossroad");
        crossroad.GetComponent<DungeonCrossroad>().spawnPointPrefab = Prefab("EnemySpawnPointSingle");
        crossroad.GetComponent<DungeonSpawner>().spawnPoints = new EnemySpawnPointSingle[0];
        BoxCollider room = crossroad.GetComponent<BoxCollider>();   // the room's floor the hero walks into, on once the room has its enemies (EnemiesInfo)
        room.isTrigger = true;
        room.size = new Vector3(20, 4, 20);
        room.enabled = false;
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
        OnlineSceneLayout.Ground(Vector3.zero, 40);   // the floor, and the tap markers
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
