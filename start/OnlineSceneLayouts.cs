// Unity's part of the online scenes (Castle, the raid lobbies and the raid arenas): the scene content that
// a Unity scene file holds and the scene table cannot say (child objects, spawn points, array fields and
// private serialized fields). Each layout is the first script of its scene (or of its object), so its
// Awake runs before the game scripts' Awake, as the scene's data is there before any script wakes.
using System.Collections.Generic;
using System.Reflection;
using Common.Types;
using UnityEngine;

public static class OnlineSceneLayout
{
    // A scene object with `count` children ("1".."count") spread on a line, as spawn points are placed.
    public static Transform Points(string name, int count, Vector3 start, Vector3 step)
    {
        GameObject parent = GameObject.Find(name) ?? new GameObject(name);
        for (int i = 0; i < count; i++)
        {
            GameObject point = new GameObject((i + 1).ToString());
            point.transform.SetParent(parent.transform, false);
            point.transform.position = start + step * i;
        }
        return parent.transform;
    }

    // What every online scene with a hero holds: the heroes' inspector values (their abilities), the main
    // camera that follows the hero; online, a hero comes without its party (the manager's inspector value).
    public static void Hero()
    {
        LevelLayout.HeroSpecials();
        LevelLayout.LootPrefabs();
        ((BaseGameManager)Object.FindObjectOfType(typeof(BaseGameManager))).withPartyMembers = false;
        ((BaseGameManager)Object.FindObjectOfType(typeof(BaseGameManager))).teleportPrefab = LevelLayout.TeleportPrefab();   // a won raid's way out
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollowTargets>();
    }

    // The raid units' inspector values: each network unit prefab's mob type (its stats and whether it is a boss).
    public static void NetworkUnits()
    {
        string[] names = { "RhinoBoss", "OgreBoss", "BearBoss", "ScorpionBoss", "OgreMongolBoss", "ArchmageBoss", "MammothBoss", "DemonBoss",
            "network_boss_dragon", "FatNazgulBoss", "SlimNazgulBoss", "MageNazgulBoss", "Wolf", "WolfWinter", "Worgen", "Skeleton", "ArmoredSkeleton",
            "TreeWalker", "RhinoEnemy", "BatSpit", "BearWinter", "Golem", "GolemWinter", "Killflower", "Ogre", "AcultistPriest" };
        MobType[] types = { MobType.RhinoBoss, MobType.OgreBoss, MobType.Bear, MobType.ScorpionBoss, MobType.OgreMongolBoss, MobType.ArchmageBoss, MobType.MammothBoss, MobType.DemonBoss,
            MobType.DragonBoss, MobType.FatNazgul, MobType.SlimNazgul, MobType.MegaNazgul, MobType.Wolf, MobType.WolfWinter, MobType.Worgen, MobType.Skeleton, MobType.ArmoredSkeleton,
            MobType.TreeWalker, MobType.Rhino, MobType.BatSpit, MobType.BearWinter, MobType.Golem, MobType.GolemWinter, MobType.KillFlower, MobType.Ogre, MobType.AcultistPriest };
        for (int i = 0; i < names.Length; i++)
            ((GameObject)Resources.Load(names[i], typeof(GameObject))).GetComponent<BaseEnemy>().mobType = types[i];
    }

    public static Transform[] Children(Transform parent)
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in parent) list.Add(child);
        return list.ToArray();
    }

    public static void SetPrivate(object target, string field, object value)
    {
        for (System.Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
    }
}

// Castle: what an online scene with a hero holds, and the dark tower's gate graph (RaidEntrancesDarkTower's FSM):
// the hero stepping in has CheckGoToRaid decide; the gate opens (after the info alert the first time), or stops a
// hero below the level or without the gold until the gate master's dialog is over.
public class CastleLayout : MonoBehaviour
{
    void Awake()
    {
        OnlineSceneLayout.Hero();
        RaidEntrancesDarkTower gate = (RaidEntrancesDarkTower)FindObjectOfType(typeof(RaidEntrancesDarkTower));
        if (gate == null) return;
        HutongGames.PlayMaker.Fsm fsm = gate.GetComponent<PlayMakerFSM>().Fsm;
        fsm.States = new[] { State("Idle", null, "OnTriggerEnter", "Check"),
            State("Check", "CheckGoToRaid", "Finish", "Open", "ShowInfo", "Info", "Stop", "LevelRequired", "NoGold", "BuyGold"),
            State("Info", null, "Finish", "Open"), State("LevelRequired", null, "DialogFinished", "Idle"),
            State("BuyGold", null, "Start", "Open", "Stop", "Idle", "DialogFinished", "Idle"), State("Open", null) };
        fsm.StartState = "Idle";
    }

    // a state that sends its owner that message (if any), with its transitions as event/state pairs
    static HutongGames.PlayMaker.FsmState State(string name, string message, params string[] transitions)
    {
        var state = new HutongGames.PlayMaker.FsmState { Name = name, Transitions = new HutongGames.PlayMaker.FsmTransition[transitions.Length / 2] };
        if (message != null)
            state.Actions = new HutongGames.PlayMaker.FsmStateAction[] { new HutongGames.PlayMaker.Actions.SendMessage { functionCall = new HutongGames.PlayMaker.FunctionCall { FunctionName = message } } };
        for (int i = 0; i < state.Transitions.Length; i++)
            state.Transitions[i] = new HutongGames.PlayMaker.FsmTransition { EventName = transitions[2 * i], ToState = transitions[2 * i + 1] };
        return state;
    }
}

// A raid lobby of the Castle (the Valkyrie's teleport): its object carries this layout, RaidTeleportManager and
// a PhotonView. One spot "1" (a RaidTeleportTrigger child with its spot effect), since this player is alone in
// the room; the Valkyrie's DialogBlock beside it.
public abstract class RaidLobbyLayout : MonoBehaviour
{
    protected abstract RaidType Raid { get; }

    void Awake()
    {
        RaidTeleportManager manager = GetComponent<RaidTeleportManager>();
        OnlineSceneLayout.SetPrivate(manager, "_raidType", Raid);

        GameObject spot = new GameObject("1");
        spot.transform.SetParent(transform, false);
        spot.AddComponent<BoxCollider>().isTrigger = true;
        GameObject effect = new GameObject("spotEffect");
        effect.transform.SetParent(spot.transform, false);
        RaidTeleportTrigger trigger = spot.AddComponent<RaidTeleportTrigger>();
        trigger.spotNumber = 1;
        trigger.spotEffect = effect.AddComponent<ParticleSystem>();
        manager.raidTeleports = new[] { trigger };

        GameObject valkyrie = new GameObject("Valkyrie");
        valkyrie.transform.SetParent(transform, false);
        valkyrie.AddComponent<DialogBlock>();
    }
}

public class BossRaidLobby : RaidLobbyLayout { protected override RaidType Raid { get { return RaidType.Boss; } } }
public class DragonRaidLobby : RaidLobbyLayout { protected override RaidType Raid { get { return RaidType.Dragon; } } }
public class NazgulRaidLobby : RaidLobbyLayout { protected override RaidType Raid { get { return RaidType.Nazgul; } } }
public class DarkTowerRaidLobby : RaidLobbyLayout { protected override RaidType Raid { get { return RaidType.Dark; } } }

// BossRaid.Forest/Desert/Swamp/Winter: hero start and fight places, the boss place and the mob spawn points.
public class BossRaidLayout : MonoBehaviour
{
    void Awake()
    {
        OnlineSceneLayout.Hero();
        OnlineSceneLayout.NetworkUnits();
        BossRaidGameManager manager = (BossRaidGameManager)FindObjectOfType(typeof(BossRaidGameManager));
        manager.startHeroSpawnPosition = OnlineSceneLayout.Children(OnlineSceneLayout.Points("HeroStart", 6, new Vector3(-3, 0, -10), Vector3.right));
        manager.heroFinghtPosition = OnlineSceneLayout.Children(OnlineSceneLayout.Points("HeroFight", 6, new Vector3(-3, 0, -4), Vector3.right));
        manager.bossSpawnPositions = OnlineSceneLayout.Points("BossSpawn", 0, Vector3.zero, Vector3.zero);
        manager.bossSpawnPositions.position = new Vector3(0, 0, 4);
        manager.mobSpawnParent = OnlineSceneLayout.Points("MobSpawn", 6, new Vector3(-6, 0, 8), new Vector3(2.5f, 0, 0));
    }
}

// SyncArena (the dragon raid): hero start places, the fight area's trigger (it tells the manager), the lair's door.
public class DragonArenaLayout : MonoBehaviour
{
    void Awake()
    {
        OnlineSceneLayout.Hero();
        OnlineSceneLayout.NetworkUnits();
        DragonArenaGameManager manager = (DragonArenaGameManager)FindObjectOfType(typeof(DragonArenaGameManager));
        manager.startHeroSpawnPosition = OnlineSceneLayout.Children(OnlineSceneLayout.Points("HeroStart", 6, new Vector3(-3, 0, -70), Vector3.right));
        ((NetworkAreaTrigger)FindObjectOfType(typeof(NetworkAreaTrigger))).callbackMessage = "OnFightAreaEntered";
        manager.doorObject = new GameObject("Door");
        manager.doorObject.AddComponent<BoxCollider>();
    }
}

// BrokenCastle (the Nazgul raid): hero start and fight places, the Nazguls' and the mage's spawn points.
public class NazgulArenaLayout : MonoBehaviour
{
    void Awake()
    {
        OnlineSceneLayout.Hero();
        OnlineSceneLayout.NetworkUnits();
        NazgulArenaGameManager manager = (NazgulArenaGameManager)FindObjectOfType(typeof(NazgulArenaGameManager));
        manager.startHeroSpawnPosition = OnlineSceneLayout.Children(OnlineSceneLayout.Points("HeroStart", 6, new Vector3(-3, 0, -10), Vector3.right));
        manager.heroFinghtPosition = OnlineSceneLayout.Children(OnlineSceneLayout.Points("HeroFight", 6, new Vector3(-3, 0, -4), Vector3.right));
        manager.spawnPositions = OnlineSceneLayout.Children(OnlineSceneLayout.Points("NazgulSpawn", 2, new Vector3(-3, 0, 6), new Vector3(6, 0, 0)));
        manager.magePos = new List<Transform>(OnlineSceneLayout.Children(OnlineSceneLayout.Points("MageSpawn", 1, new Vector3(0, 0, 10), Vector3.zero)));
    }
}

// DarkTowerRaid: the "HeroPosition" places that DarkTowerRaidGameManager finds, and the spawner's boss and mob points.
public class DarkTowerRaidLayout : MonoBehaviour
{
    void Awake()
    {
        OnlineSceneLayout.Hero();
        OnlineSceneLayout.NetworkUnits();
        OnlineSceneLayout.Points("HeroPosition", 6, new Vector3(-3, 0, -8), Vector3.right);
        DarkTowerSpawner spawner = (DarkTowerSpawner)FindObjectOfType(typeof(DarkTowerSpawner));
        OnlineSceneLayout.SetPrivate(spawner, "bossSpawnParent", OnlineSceneLayout.Points("BossSpawn", 1, new Vector3(0, 0, 6), Vector3.zero));
        OnlineSceneLayout.SetPrivate(spawner, "mobSpawnParent", OnlineSceneLayout.Points("MobSpawn", 6, new Vector3(-6, 0, 8), new Vector3(2.5f, 0, 0)));
    }
}
