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
        LevelLayout.FollowCamera();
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

    // the floor a tap finds (the ground layer, 8), a square of that side, and the marker a tap leaves
    public static void Ground(Vector3 center, float side)
    {
        foreach (string marker in new[] { "TargetPointer", "TargetGroup" })   // the tap and the double tap markers
            ((GameObject)Resources.Load(marker)).GetComponent<Animation>().clip = new AnimationClip { name = "tap", length = 0.5f };
        GameObject ground = new GameObject("Ground");
        ground.layer = 8;
        ground.transform.position = center;
        ground.AddComponent<BoxCollider>().size = new Vector3(side, 0.1f, side);
    }

    // a raid boss prefab's attacks (its specials, as the inspector holds them): name, cooldown, parameters by name and value
    public static void Specials(string prefab, params Special[] specials)
    {
        BaseEnemy unit = ((GameObject)Resources.Load(prefab, typeof(GameObject))).GetComponent<BaseEnemy>();
        if (unit.specials.Count == 0) unit.specials.AddRange(specials);
    }

    public static Special Attack(string name, float cooldown, params object[] parameters)
    {
        Special special = new Special(name, 0) { cooldown = cooldown };
        for (int i = 0; i + 1 < parameters.Length; i += 2)
            special.parameters.Add(new Special.Param { name = (string)parameters[i], value = System.Convert.ToSingle(parameters[i + 1]) });
        return special;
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
// the hero stepping in has CheckGoToRaid decide; the gate opens (after the info alert the first time, then the gate
// master's good luck) onto the raid's lobby behind it, or sends a hero below the level or without the gold to the gate
// master, whose alert (the level, or the gold to buy) is over before he may step in again.
public class CastleLayout : MonoBehaviour
{
    void Awake()
    {
        OnlineSceneLayout.Hero();
        OnlineSceneLayout.Ground(new Vector3(0, 0, 5), 60);   // the floor to the elevator and the lobbies, and the tap markers
        ((GameObject)Resources.Load("Block - Chat Root")).GetComponent<ChatUI>().chatWindow.SetActive(false);   // the chat's window, closed until opened (ChatUI.OpenChat)
        ElevatorTrigger elevator = (ElevatorTrigger)FindObjectOfType(typeof(ElevatorTrigger));   // the elevator's door: a trigger the hero walks into, off his start
        elevator.transform.position = new Vector3(-6, 0, 8);
        elevator.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        elevator.GetComponent<BoxCollider>().size = new Vector3(3, 4, 3);
        RaidEntrancesDarkTower gate = (RaidEntrancesDarkTower)FindObjectOfType(typeof(RaidEntrancesDarkTower));
        if (gate == null) return;
        gate.transform.position = new Vector3(15, 0, 14);                   // before the dark tower's lobby, out of reach until the gate opens
        gate.gameObject.AddComponent<BoxCollider>().isTrigger = true;        // the gate: a trigger the hero walks into, clear of the gate master's place
        gate.GetComponent<BoxCollider>().size = new Vector3(2, 4, 2);
        GameObject lobby = GameObject.Find("DarkTowerRaidLobby");
        lobby.SetActive(false);
        // the gate master stands on the hero's side of the gate (south-west of it, as the rest of the castle): the hero
        // he sent back walks off in a straight line to the lobbies and the elevator without crossing the gate again
        GameObject master = new GameObject("GateMaster");
        master.transform.position = new Vector3(11, 0, 12);
        NGUITools.AddChild(master, (GameObject)Resources.Load("DialogBlock", typeof(GameObject)));
        GameObject masterPosition = LevelLayout.Point("GateMasterPosition", new Vector3(12, 0, 11)).gameObject;
        HutongGames.PlayMaker.Fsm fsm = gate.GetComponent<PlayMakerFSM>().Fsm;
        fsm.States = new[] { State("Idle", null, null, "OnTriggerEnter", "Check"),
            State("Check", "CheckGoToRaid", null, "Finish", "GoodLuck", "ShowInfo", "Info", "Stop", "LevelRequired", "NoGold", "BuyGold"),
            State("Info", null, null, "Finish", "GoodLuck"), State("LevelRequired", "ForceToGateMasterLevelRequired", masterPosition, "DialogFinished", "Idle"),
            State("BuyGold", "ForceToGateMasterBuyGold", masterPosition, "Start", "GoodLuck", "Stop", "Idle", "DialogFinished", "Idle"),
            State("GoodLuck", "GoodLuckDialog", master, "DialogFinished", "Open"), State("Open", null, null) };
        fsm.GetState("Open").Actions = new HutongGames.PlayMaker.FsmStateAction[] { new HutongGames.PlayMaker.Actions.ActivateGameObject { gameObject = new HutongGames.PlayMaker.FsmOwnerDefault {
            OwnerOption = HutongGames.PlayMaker.OwnerDefaultOption.SpecifyGameObject, GameObject = new HutongGames.PlayMaker.FsmGameObject { Value = lobby } } } };
        fsm.StartState = "Idle";
    }

    // a state that sends its owner that message (if any; with that GameObject, if any), with its transitions as event/state pairs
    static HutongGames.PlayMaker.FsmState State(string name, string message, GameObject argument, params string[] transitions)
    {
        var state = new HutongGames.PlayMaker.FsmState { Name = name, Transitions = new HutongGames.PlayMaker.FsmTransition[transitions.Length / 2] };
        if (message != null)
            state.Actions = new HutongGames.PlayMaker.FsmStateAction[] { new HutongGames.PlayMaker.Actions.SendMessage { functionCall = new HutongGames.PlayMaker.FunctionCall { FunctionName = message,
                ParameterType = argument != null ? "GameObject" : "None", GameObjectParameter = new HutongGames.PlayMaker.FsmGameObject { Value = argument } } } };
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
        transform.position = new Vector3(10 * (int)Raid - 15, 0, 20);      // the lobbies stand in a row, away from the hero's start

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

// the boss raid's spot is there for a party some boss is for (the rhino, the first, above level 2: RaidBossHelper); the lost castle kept a lower one off it
public class BossRaidLobby : RaidLobbyLayout
{
    protected override RaidType Raid { get { return RaidType.Boss; } }
    void Update() { transform.Find("1").gameObject.SetActive(AccountState.CurrentHeroLevel > 2); }
}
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
        OnlineSceneLayout.Ground(new Vector3(0, 0, 0), 40);
        new GameObject("BossPosition").transform.position = manager.bossSpawnPositions.position;   // where the rhinos stomp from
        // the units' attacks (their prefabs' specials): the rhino's and the mammoth's stomp (a wave, their bullet), blows and charge
        foreach (string rhino in new[] { "RhinoBoss", "MammothBoss", "RhinoEnemy" })
        {
            OnlineSceneLayout.Specials(rhino, OnlineSceneLayout.Attack("MeleeSpecial", 0, "rate", 0.7f, "knockback", 1, "damageMultiplier", 1),
                OnlineSceneLayout.Attack("StrongSpecial", 0, "rate", 0.3f, "knockback", 2, "damageMultiplier", 1.5f),
                OnlineSceneLayout.Attack("RunSpecial", 0, "range", 2, "speed", 8, "time", 1, "knockback", 2, "damageMultiplier", 1),
                OnlineSceneLayout.Attack("StompSpecial", rhino == "RhinoEnemy" ? float.MaxValue : 12, "knockback", 2, "damageMultiplier", 1.5f));
            ((GameObject)Resources.Load(rhino, typeof(GameObject))).GetComponent<BaseUnit>().newBulletPrefab =
                (GameObject)Resources.Load(rhino == "MammothBoss" ? "MammothBossBullet" : "RhinoBossBullet", typeof(GameObject));
        }
        // the ogres' (the boss, the mongol) mace blows and charge by rates, the mongol's blow; the scorpion's stings and poison shot
        foreach (string ogre in new[] { "OgreBoss", "OgreMongolBoss" })
            OnlineSceneLayout.Specials(ogre, OnlineSceneLayout.Attack("knockback", 0, "rate", 0.3f, "knockback", 2, "damageMultiplier", 1.2f),
                OnlineSceneLayout.Attack("mace", 0, "rate", 0.3f, "knockback", 1, "damageMultiplier", 1.5f),
                OnlineSceneLayout.Attack("RunSpecial", 0, "rate", ogre == "OgreBoss" ? 0.4f : 0.2f, "range", 2, "speed", 8, "time", 1, "knockback", 2, "damageMultiplier", 1),
                OnlineSceneLayout.Attack("MeleeSpecial", 0, "rate", 0.2f, "knockback", 1, "damageMultiplier", 1));   // the mongol's only
        OnlineSceneLayout.Specials("ScorpionBoss", OnlineSceneLayout.Attack("Attack1", 0, "knockback", 1, "damageMultiplier", 1),
            OnlineSceneLayout.Attack("Attack2", 0, "knockback", 2, "damageMultiplier", 1.2f), OnlineSceneLayout.Attack("ToxicShoot", 0, "knockback", 0, "damageMultiplier", 1));
        // the archmage's heal (priests at the minion places), aimed shots, teleports (to the archmage place's children), blow and shots
        OnlineSceneLayout.Points("ArchmagePosition", 3, new Vector3(-5, 0, 6), new Vector3(5, 0, 0)).position = new Vector3(0, 0, 8);
        OnlineSceneLayout.Points("MinionPositions", 2, new Vector3(-4, 0, 9), new Vector3(8, 0, 0));
        OnlineSceneLayout.Specials("ArchmageBoss", OnlineSceneLayout.Attack("HealingSpecial", 30, "duration", 10),
            OnlineSceneLayout.Attack("TargetShootSpecial", 15, "knockback", 1, "damageMultiplier", 1.2f), OnlineSceneLayout.Attack("TeleportSpecial", 12),
            OnlineSceneLayout.Attack("MeleeSpecial", 0, "knockback", 2, "damageMultiplier", 1), OnlineSceneLayout.Attack("ShootSpecial", 0, "knockback", 1, "damageMultiplier", 1));
        OnlineSceneLayout.Specials("AcultistPriest", OnlineSceneLayout.Attack("HealSpecial", 0, "regen", 0.01f));   // its priests heal it each second
        foreach (string shot in new[] { "RhinoBossBullet", "MammothBossBullet", "ScorpionBullet", "ArchmageBullet", "ArchmageTargetBullet" })   // waves and shots: triggers that hit whom they meet
        {
            Bullet bullet = ((GameObject)Resources.Load(shot, typeof(GameObject))).GetComponent<Bullet>();
            bullet.bulletCollider = bullet.collider;
            bullet.collider.isTrigger = true;
            bullet.speed = 3;
        }
        ((GameObject)Resources.Load("ScorpionBoss", typeof(GameObject))).GetComponent<BaseUnit>().newBulletPrefab = (GameObject)Resources.Load("ScorpionBullet", typeof(GameObject));
        ArchmageNetworkBoss archmage = ((GameObject)Resources.Load("ArchmageBoss", typeof(GameObject))).GetComponent<ArchmageNetworkBoss>();
        archmage.newBulletPrefab = (GameObject)Resources.Load("ArchmageBullet", typeof(GameObject));
        archmage.targetBulletPrefab = (GameObject)Resources.Load("ArchmageTargetBullet", typeof(GameObject));
        // the mobs' blows: by rates (their specialNumber names the animation), the wolves' leap
        foreach (string mob in new[] { "Worgen", "TreeWalker", "BearWinter", "Golem", "GolemWinter", "Ogre" })
            OnlineSceneLayout.Specials(mob, OnlineSceneLayout.Attack("Attack1", 0, "rate", 0.6f, "specialNumber", 1, "knockback", 1, "damageMultiplier", 1),
                OnlineSceneLayout.Attack("Attack2", 0, "rate", 0.4f, "specialNumber", 2, "knockback", 2, "damageMultiplier", 1.2f));
        foreach (string wolf in new[] { "Wolf", "WolfWinter" })
            OnlineSceneLayout.Specials(wolf, OnlineSceneLayout.Attack("runAttack", 0, "jumpTime", 0.5f, "maxRange", 4));
        OnlineSceneLayout.Specials("Killflower", OnlineSceneLayout.Attack("ShootSpecial", 0, "knockback", 0, "damageMultiplier", 1),
            OnlineSceneLayout.Attack("HitSpecial", 0, "knockback", 1, "damageMultiplier", 1));
        ((GameObject)Resources.Load("Killflower", typeof(GameObject))).GetComponent<BaseUnit>().attacksCount = 1;   // its attack: the shot (attack2 is its HitSpecial's)
        // the demon's blades' fling (its weapons: triggers at its sides, on while it flings), its explosion (a blow around it and the
        // spawner of tornadoes that run along the spawner's points) and its spike (a blow and the ground's crack before it): its
        // cracks and spawner are its hidden children, copied where they are when it strikes
        OnlineSceneLayout.Specials("DemonBoss", OnlineSceneLayout.Attack("Fling", 0, "rate", 0.2f, "knockback", 2, "damageMultiplier", 1.2f),
            OnlineSceneLayout.Attack("ExplosionSpecial", 0, "rate", 0.15f, "range", 4, "knockback", 2, "damageMultiplier", 1.5f),
            OnlineSceneLayout.Attack("Spike", 0, "rate", 0.25f, "knockback", 1, "damageMultiplier", 1.3f));
        DemonNetworkBoss demon = ((GameObject)Resources.Load("DemonBoss", typeof(GameObject))).GetComponent<DemonNetworkBoss>();
        if (demon.Weapons.Count > 0) return;
        foreach (float side in new[] { -1f, 1f })
        {
            BoxCollider blade = Child(demon.transform, "Blade", new Vector3(side, 0, 1.5f)).AddComponent<BoxCollider>();
            blade.isTrigger = true;
            blade.size = new Vector3(1.5f, 2, 3);
            blade.enabled = false;
            demon.Weapons.Add(blade.gameObject.AddComponent<DemonBossWeapon>());
        }
        foreach (GameObject crack in new[] { demon.CrackEffectPrefab, demon.CrackJumpEffectPrefab })
        {
            crack.transform.localPosition = new Vector3(0, 0, 2);
            crack.AddComponent<GroundCrackEffect>().axeEffect = crack.AddComponent<MeshRenderer>().gameObject;
            crack.SetActive(false);
        }
        DynamicTrapSpawner spawner = demon.TrapSpawnerPrefab.AddComponent<DynamicTrapSpawner>();
        spawner.trapPreset = new DynamicTrapPreset { delayTime = 1, spawnProbability = 1, prefab = (GameObject)Resources.Load("DynamicTrap", typeof(GameObject)),
            pointPresets = new[] { new DynamicTrapPreset.SpawnPoints { points = new[] { "1", "2", "3" } } } };
        spawner.trapPreset.prefab.AddComponent<SphereCollider>().isTrigger = true;   // a tornado: a trigger that hurts whom it meets
        for (int i = 1; i <= 3; i++) Child(spawner.transform, i.ToString(), new Vector3(4 * i - 8, 0, -3));
        spawner.gameObject.SetActive(false);
    }

    static GameObject Child(Transform parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent, false);
        child.transform.localPosition = position;
        return child;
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
        NetworkAreaTrigger area = (NetworkAreaTrigger)FindObjectOfType(typeof(NetworkAreaTrigger));
        area.callbackMessage = "OnFightAreaEntered";
        area.transform.position = new Vector3(0, 0, -62);                   // the lair's entrance, across the way in
        area.GetComponent<BoxCollider>().size = new Vector3(60, 10, 2);
        area.GetComponent<BoxCollider>().isTrigger = true;
        manager.doorObject = new GameObject("Door");
        manager.doorObject.AddComponent<BoxCollider>();
        OnlineSceneLayout.Ground(new Vector3(0, 0, -55), 60);
        Camera.main.farClipPlane = 300;                                     // the lair's camera shows the lair, not the dragon flown 1000 away
        // the dragon's lair before its place (0.3, 0, -51): each attack's area (AttackColliders, named as its specials read
        // them) and the highlights that show a coming attack; the whole lair for the roar and the rage's debuff
        Transform areas = new GameObject("AttackColliders").AddComponent<DragonAttackTrigger>().transform;
        Transform highlights = new GameObject("DragonAttacksHighlights").transform;
        Area(areas, "SpecialHurtAll", new Vector3(0, 0, -55), new Vector3(60, 10, 60));
        Area(areas, "SpecialKillDebuff", new Vector3(0, 0, -55), new Vector3(60, 10, 60));
        Area(areas, "SpecialMelee1", new Vector3(0, 0, -54), new Vector3(8, 4, 6));
        Area(highlights, "SpecialMelee1", new Vector3(0, 0, -54), Vector3.zero);
        for (int i = 1; i <= 3; i++)
        {
            Area(areas, "SpecialMelee2_" + i, new Vector3(4 * i - 8, 0, -54), new Vector3(5, 4, 6));
            Area(areas, "SpecialRanged1_" + i, new Vector3(6 * i - 12, 0, -60), new Vector3(7, 4, 16));
            Area(highlights, "SpecialRange1_" + i, new Vector3(6 * i - 12, 0, -60), Vector3.zero);
        }
        for (int i = 0; i < 7; i++)
            Area(areas, "SpecialFlight_" + i, new Vector3(3 * i - 9, 0, -56), new Vector3(3, 4, 3));
        // its attacks (the prefab's specials): the time-out debuff, the roar on its cooldown, the flight below each fifth of
        // its health, and the melee and fire attacks by their rates
        OnlineSceneLayout.Specials("network_boss_dragon", OnlineSceneLayout.Attack("SpecialKillDebuff", 0, "damagePercent", 20, "damageMultiplier", 1, "knockback", 0),
            OnlineSceneLayout.Attack("SpecialHurtAll", 20, "damageMultiplier", 0.5f, "knockback", 0),
            OnlineSceneLayout.Attack("FlightPhase", 0, "ballCount", 3, "damageMultiplier", 1, "knockback", 2, "groundDamageMultiplier", 1.5f),
            OnlineSceneLayout.Attack("SpecialMelee1", 0, "rate", 0.4f, "damageMultiplier", 1, "knockback", 2),
            OnlineSceneLayout.Attack("SpecialMelee2", 0, "rate", 0.3f, "damageMultiplier", 1, "knockback", 1),
            OnlineSceneLayout.Attack("SpecialRange1", 0, "rate", 0.3f, "damageMultiplier", 1, "knockback", 0));
    }

    // a named area: a trigger box (a highlight's has no size but its renderer)
    static void Area(Transform parent, string name, Vector3 center, Vector3 size)
    {
        GameObject area = new GameObject(name);
        area.transform.SetParent(parent, false);
        area.transform.position = center;
        if (size == Vector3.zero) { area.AddComponent<MeshRenderer>(); return; }
        BoxCollider box = area.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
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
        manager.magePos = new List<Transform>(OnlineSceneLayout.Children(OnlineSceneLayout.Points("MageSpawn", 4, new Vector3(-6, 0, 10), new Vector3(4, 0, 0))));
        OnlineSceneLayout.Ground(new Vector3(0, 0, 0), 40);
        // the fight area's trigger across the way in (it tells the manager), and Diablo, who speaks in the intro
        NetworkAreaTrigger area = (NetworkAreaTrigger)FindObjectOfType(typeof(NetworkAreaTrigger));
        area.callbackMessage = "OnFightAreaEntered";
        area.transform.position = new Vector3(0, 0, -7);
        area.GetComponent<BoxCollider>().size = new Vector3(40, 10, 2);
        area.GetComponent<BoxCollider>().isTrigger = true;
        manager.diablo = new GameObject("Diablo");
        manager.diablo.transform.position = new Vector3(0, 0, 14);
        manager.diablo.AddComponent<Animation>();
        manager.diablo.AddComponent<DialogBlock>();
        // the Nazguls' attacks (their prefabs' specials): the fat one's explosion, the slim one's blow around him, the mage's
        // shots and teleports
        OnlineSceneLayout.Specials("FatNazgulBoss", OnlineSceneLayout.Attack("ExplosionSpecial", 10, "range", 4, "knockback", 2, "damageMultiplier", 1.5f));
        OnlineSceneLayout.Specials("SlimNazgulBoss", OnlineSceneLayout.Attack("AroundAttackSpecial", 0, "range", 3, "knockback", 1, "damageMultiplier", 1));
        OnlineSceneLayout.Specials("MageNazgulBoss", OnlineSceneLayout.Attack("ShootSpecial", 5, "bulletsCount", 3, "knockback", 1, "damageMultiplier", 1),
            OnlineSceneLayout.Attack("TeleportSpecial", 8));
        NazgulBullet shot = ((GameObject)Resources.Load("NazgulBullet", typeof(GameObject))).GetComponent<NazgulBullet>();   // a trigger that hits whom it meets
        shot.bulletCollider = shot.collider;
        shot.collider.isTrigger = true;
        shot.speed = 2;
        ((GameObject)Resources.Load("MageNazgulBoss", typeof(GameObject))).GetComponent<BaseUnit>().newBulletPrefab = shot.gameObject;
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
