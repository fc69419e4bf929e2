// Unity's part of the single-player scenes: the tutorial, the world map and the missions. What a scene
// file holds and the scene table cannot say: the mission's details, the enemy spawners with their spawn points
// and enemy prefabs, the end-of-mission teleport, the map's flags. Each layout is the first script of its scene,
// so its Awake runs before the game scripts' Awake (see OnlineSceneLayouts.cs).
using System.Collections.Generic;
using Common.Types;
using UnityEngine;

public static class LevelLayout
{
    // The main camera, following the hero (CameraFollowTargets).
    public static void FollowCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollowTargets>();
    }

    // A spawner with one spawn point of `count` enemies of that prefab (a prefab carries the script of its name).
    public static PointSpawner Spawner(string name, Vector3 position, string enemyPrefab, int count)
    {
        GameObject spawnerObject = new GameObject(name);
        spawnerObject.transform.position = position;
        PointSpawner spawner = spawnerObject.AddComponent<PointSpawner>();
        GameObject point = new GameObject(name + ".Point");
        point.transform.SetParent(spawnerObject.transform, false);
        EnemySpawnPointSingle single = point.AddComponent<EnemySpawnPointSingle>();
        single.prefabs = new[] { (GameObject)Resources.Load(enemyPrefab, typeof(GameObject)) };
        single.count = count;
        spawner.spawnPoints = new EnemySpawnPointBase[] { single };
        return spawner;
    }

    public static Transform Point(string name, Vector3 position)
    {
        GameObject g = new GameObject(name);
        g.transform.position = position;
        return g.transform;
    }

    // The hero prefabs' inspector values: the unit type, the layers, and each class's three abilities (in the order of the
    // hero's skill levels), their type, cost, cooldown and the parameters the class reads.
    public static void HeroSpecials()
    {
        Specials("SwordsMan", Ability("inflames", AbilityType.Directional, 30, 8, "duration", 3, "accelerationRation", 0.5f, "applyDamageSec", 0.5f, "damagePerSecond", 20, "knockback", 1),
            Ability("shieldattack", AbilityType.Escape, 30, 8, "damage", 50, "knockback", 2),
            Ability("increasearmor", AbilityType.Buff, 40, 15, "range", 4, "percentincrease", 0.5f, "duration", 5));
        Specials("AxeMan", Ability("superattack", AbilityType.Directional, 30, 8, "applyDamageSec", 0.5f, "damagePerSecond", 20, "knockback", 1, "duration", 3),
            Ability("fastattack", AbilityType.Escape, 30, 8, "jumpDistance", 5, "damage", 50, "knockback", 2, "range", 3),
            Ability("increasedamage", AbilityType.Buff, 40, 15, "range", 4, "percentincrease", 0.5f, "duration", 5));
        Specials("Archer", Ability("massarrowattack", AbilityType.Directional, 30, 8, "arrowCount", 5, "damage", 30, "knockback", 1, "range", 3),
            Ability("flyattack", AbilityType.Escape, 30, 8, "damage", 30, "knockback", 1, "range", 3),
            Ability("increasehpreg", AbilityType.Buff, 40, 15, "percentincrease", 0.5f, "duration", 5));
        Specials("Mage", Ability("iceshards", AbilityType.Directional, 30, 8, "damage", 40, "knockback", 1, "range", 3, "duration", 2),
            Ability("giant", AbilityType.Escape, 30, 8, "duration", 5, "percentincrease", 0.5f),
            Ability("increasempreg", AbilityType.Buff, 40, 15, "percentincrease", 0.5f, "duration", 5));
    }

    // The loot prefabs' inspector values: the throw animation's clip, the crystal's kind, the bag's kind
    public static void LootPrefabs()
    {
        foreach (string loot in new[] { "coinsGO", "hpCrystal", "mpCrystal", "LootBag", "LootBagSilver", "LootBagBronze" })
        {
            GameObject prefab = (GameObject)Resources.Load(loot);
            prefab.GetComponent<Animation>().clip = new AnimationClip { name = "throw", length = 0.6f };
            prefab.GetComponent<Collider>().isTrigger = true;
        }
        ((GameObject)Resources.Load("hpCrystal")).GetComponent<CrystalController>().type = BaseLootItem.Lootable.Health;
        ((GameObject)Resources.Load("LootBagSilver")).GetComponent<BagController>().bagType = MysteryBagType.MysteryBagSilver;
        ((GameObject)Resources.Load("LootBagBronze")).GetComponent<BagController>().bagType = MysteryBagType.MysteryBagBronze;
    }

    static void Specials(string hero, params Special[] specials)
    {
        BaseUnit unit = ((GameObject)Resources.Load(hero, typeof(GameObject))).GetComponent<BaseUnit>();
        unit.type = UnitType.Hero;
        unit.gameObject.layer = 10;   // the hero layer that a tap finds; his profile icon's on layer 20
        unit.GetComponent<ProfileIcon>().profileIconPrefab.layer = 20;
        if (unit.specials.Count == 0) unit.specials.AddRange(specials);
    }

    static Special Ability(string name, AbilityType type, float manaCost, float cooldown, params object[] parameters)
    {
        Special special = new Special(name, manaCost) { type = type, cooldown = cooldown, spriteNamePrefix = name };
        for (int i = 0; i + 1 < parameters.Length; i += 2)
            special.parameters.Add(new Special.Param { name = (string)parameters[i], value = System.Convert.ToSingle(parameters[i + 1]) });
        return special;
    }

    // The teleport that opens at the end of a mission (the BaseTeleport prefab): a trigger the hero steps into.
    public static GameObject TeleportPrefab()
    {
        GameObject prefab = (GameObject)Resources.Load("BaseTeleport", typeof(GameObject));
        prefab.GetComponent<BoxCollider>().isTrigger = true;
        return prefab;
    }
}

// Tutorial: the dead man and the mage the hero meets, the future buddies' places, the boss's target and the
// spawners of each part of the fight (skeletons, then the tutorial boss).
public class TutorialSceneLayout : MonoBehaviour
{
    void Awake()
    {
        TutorialScript tutorial = (TutorialScript)FindObjectOfType(typeof(TutorialScript));
        if (tutorial == null) return;
        tutorial.deadman = new GameObject("Deadman");
        tutorial.deadman.transform.position = new Vector3(3, 0, 3);
        tutorial.mage = new GameObject("Mage");
        tutorial.mage.transform.position = new Vector3(30, 0, 0);
        LevelLayout.Point("DialogPosition", new Vector3(30, 2, 0)).SetParent(tutorial.mage.transform, true);
        tutorial.swordsmanPosition = LevelLayout.Point("SwordsmanPosition", new Vector3(10, 0, 2));
        tutorial.archerPosition = LevelLayout.Point("ArcherPosition", new Vector3(18, 0, -2));
        tutorial.bossTarget = LevelLayout.Point("BossTarget", new Vector3(24, 0, 0)).gameObject;
        tutorial.axemanAttackBossPosition = LevelLayout.Point("AxemanAttackBossPosition", new Vector3(22, 0, 0));
        tutorial.swordsmanAttackBossPosition = LevelLayout.Point("SwordsmanAttackBossPosition", new Vector3(22, 0, 2));
        tutorial.archerAttackBossPosition = LevelLayout.Point("ArcherAttackBossPosition", new Vector3(20, 0, -2));
        tutorial.dialogBlockPrefab = (GameObject)Resources.Load("DialogBlock", typeof(GameObject));
        tutorial.dialogLibrary = tutorial.GetComponent<DialogLibrary>();
        tutorial.enemySpawnerFirst = LevelLayout.Spawner("EnemySpawnerFirst", new Vector3(6, 0, 0), "SkeletonEnemy", 1);
        tutorial.enemySpawnerBuddy1 = LevelLayout.Spawner("EnemySpawnerBuddy1", new Vector3(11, 0, 2), "SkeletonEnemy", 2);
        tutorial.enemySpawnerBuddy2 = LevelLayout.Spawner("EnemySpawnerBuddy2", new Vector3(18, 0, -2), "SkeletonEnemy", 2);
        tutorial.enemySpawnerLast = LevelLayout.Spawner("EnemySpawnerLast", new Vector3(20, 0, 0), "SkeletonEnemy", 1);
        tutorial.enemySpawnerBoss = LevelLayout.Spawner("EnemySpawnerBoss", new Vector3(28, 0, 0), "TutorialBoss", 1);
        tutorial.enemySpawnerOthers = LevelLayout.Spawner("EnemySpawnerOthers", new Vector3(26, 0, 0), "SkeletonEnemy", 1);
        LevelLayout.HeroSpecials();
        LevelLayout.FollowCamera();
        // the tutorial's graph (TutorialScript.Init enables it): the dialogs of the library and TutorialScript's steps, in turn
        tutorial.playMakerFSM = tutorial.GetComponent<PlayMakerFSM>();
        tutorial.playMakerFSM.enabled = false;
        TutorialStates(tutorial.playMakerFSM.Fsm, "dialog:deadman", "TakeWeapon", "dialog:before_swordsman.part1", "dialog:before_swordsman.part2",
            "dialog:swordsman", "AddSwordsman", "ShowHealthButton", "ShowHPTutorialArrow", "dialog:swordsman_healed", "dialog:archer", "AddArcher",
            "dialog:boss.part1", "dialog:boss.part2", "dialog:boss.part3", "MakePartyAttackBoss", "dialog:mage.part1", "MageTeleportAnimation",
            "ResurrectParty", "PartyTeleportAnimation", "dialog:mage.part2", "SaveTutorialProgress", "ExitScene");
    }

    // One state a step, each going on to the next when it has finished: a ShowDialog of the library's key, or a
    // SendMessage of TutorialScript's method.
    internal static void TutorialStates(HutongGames.PlayMaker.Fsm fsm, params string[] steps)
    {
        var states = new HutongGames.PlayMaker.FsmState[steps.Length];
        for (int i = 0; i < steps.Length; i++)
        {
            HutongGames.PlayMaker.FsmStateAction action = steps[i].StartsWith("dialog:")
                ? (HutongGames.PlayMaker.FsmStateAction)new HutongGames.PlayMaker.Actions.ShowDialog { libraryKey = steps[i].Substring(7) }
                : new HutongGames.PlayMaker.Actions.SendMessage { functionCall = new HutongGames.PlayMaker.FunctionCall { FunctionName = steps[i] } };
            states[i] = new HutongGames.PlayMaker.FsmState { Name = i + "." + steps[i], Actions = new[] { action },
                Transitions = i + 1 < steps.Length ? new[] { new HutongGames.PlayMaker.FsmTransition { EventName = "FINISHED", ToState = (i + 1) + "." + steps[i + 1] } }
                                                   : new HutongGames.PlayMaker.FsmTransition[0] };
        }
        fsm.States = states;
        fsm.StartState = states[0].Name;
    }
}

// A mission: its details (the mission of the scene's name), its enemies and its end teleport.
public class MissionSceneLayout : MonoBehaviour
{
    void Awake()
    {
        BaseGameManager manager = (BaseGameManager)FindObjectOfType(typeof(BaseGameManager));
        if (manager == null) return;
        LevelLayout.HeroSpecials();
        LevelLayout.LootPrefabs();
        // the mission's floor, on the ground layer (8) that a tap finds, and the marker a tap leaves (Hero.StartSingleTap plays its animation)
        OnlineSceneLayout.Ground(Vector3.zero, 60);
        LevelProgressType level = LevelProgressType.Forest1;
        for (LevelProgressType t = LevelProgressType.Forest1; t < LevelProgressType.InFuture; t++)
            if (SpecialLocations.LevelNameByProgressType(t) == Application.loadedLevelName) level = t;
        manager.details = new MissionDetails { levelNumber = (int)level, stringId = level.ToString(), levelRequirements = 1 + (int)level };
        manager.teleportPrefab = LevelLayout.TeleportPrefab();
        manager.teleportTransform = LevelLayout.Point("TeleportPosition", new Vector3(12, 0, 0));
        manager.groundTeleportObject = null;
        // the level's spawner waits for the manager's Init to spawn (a negative delay)
        // (a boss arena's spawner brings its boss, and the boss's bots come in waves until the boss falls)
        BossArenaGameManager arena = manager as BossArenaGameManager;
        ((GameObject)Resources.Load("SkeletonEnemy", typeof(GameObject))).GetComponent<BaseEnemy>().mobType = MobType.Skeleton;
        BaseEnemy ogre = ((GameObject)Resources.Load("OgreEnemy", typeof(GameObject))).GetComponent<BaseEnemy>();
        ogre.mobType = MobType.OgreBoss;
        if (ogre.specials.Count == 0)
            foreach (string attack in new[] { "Attack1", "Attack2" })
            {
                Special special = new Special(attack, 0);
                special.parameters.Add(new Special.Param { name = "knockback", value = 2 });
                special.parameters.Add(new Special.Param { name = "damageMultiplier", value = 1 });
                ogre.specials.Add(special);
            }
        PointSpawner spawner = LevelLayout.Spawner("EnemySpawner", new Vector3(8, 0, 0), arena != null ? "OgreEnemy" : "SkeletonEnemy", arena != null ? 1 : 3);
        spawner.delay = -1;
        manager.enemySpawner = spawner;
        if (arena != null)
        {
            arena.botsSpawner = LevelLayout.Spawner("BotsSpawner", new Vector3(8, 0, 4), "SkeletonEnemy", 2);
            arena.botsSpawner.delay = 1;
            arena.botsSpawner.repeatPeriod = 8;
        }
        // the main camera follows the hero
        LevelLayout.FollowCamera();
        ForestTutorial();
    }

    // LevelForest1: the arena master, met at the tutorial trigger on the way, talks to the hero; its graph waits
    // for the dialog's end, then the master leaves (StartFinishTutorial).
    static void ForestTutorial()
    {
        ForestTutorialScript tutorial = (ForestTutorialScript)FindObjectOfType(typeof(ForestTutorialScript));
        if (tutorial == null) return;
        tutorial.arenaMaster = new GameObject("ArenaMaster");
        tutorial.arenaMaster.transform.position = new Vector3(6, 0, 2);
        tutorial.arenaMaster.AddComponent<SoundEffects>();
        NGUITools.AddChild(tutorial.arenaMaster, (GameObject)Resources.Load("DialogBlock", typeof(GameObject)));
        tutorial.tutorialDialogPosition = LevelLayout.Point("TutorialDialogPosition", new Vector3(4, 0, 2));
        TutorialTrigger trigger = (TutorialTrigger)FindObjectOfType(typeof(TutorialTrigger));
        trigger.receiver = tutorial.gameObject;
        trigger.collider.isTrigger = true;
        trigger.transform.SetParent(tutorial.transform, false);             // across the way to the first enemies; gone with the tutorial
        trigger.transform.position = new Vector3(4, 0, 0);
        ((BoxCollider)trigger.collider).size = new Vector3(1, 4, 20);
        var finish = new HutongGames.PlayMaker.FsmState { Name = "Finish", Transitions = new HutongGames.PlayMaker.FsmTransition[0],
            Actions = new[] { new HutongGames.PlayMaker.Actions.SendMessage { functionCall = new HutongGames.PlayMaker.FunctionCall { FunctionName = "StartFinishTutorial" } } } };
        var wait = new HutongGames.PlayMaker.FsmState { Name = "Wait", Actions = new HutongGames.PlayMaker.FsmStateAction[0],
            Transitions = new[] { new HutongGames.PlayMaker.FsmTransition { EventName = "DialogFinished", ToState = "Finish" } } };
        PlayMakerFSM fsm = tutorial.GetComponent<PlayMakerFSM>();
        fsm.Fsm.States = new[] { wait, finish };
        fsm.Fsm.StartState = "Wait";
    }
}

// The world map: a flag for each mission (named after its scene) and for the village, the castle, the tower and
// the dungeons; the map's drag script.
public class MapSceneLayout : MonoBehaviour
{
    void Awake()
    {
        new GameObject("MapDrag").AddComponent<FollowFinger>();
        new GameObject("ResourcesBlockRoot").AddComponent<ResourceBlockLoader>();   // the party's gold and crystals
        for (LevelProgressType t = LevelProgressType.Forest1; t < LevelProgressType.InFuture; t++)
        {
            LevelFlag flag = new GameObject(SpecialLocations.LevelNameByProgressType(t)).AddComponent<LevelFlag>();
            flag.sceneName = flag.gameObject.name;
            flag.missionDetails = new MissionDetails { levelNumber = (int)t, stringId = t.ToString(), levelRequirements = 1 + (int)t };
        }
        foreach (string scene in new[] { SpecialLocations.SCENE_HOME, SpecialLocations.SCENE_CASTLE, SpecialLocations.SCENE_TOWER,
                                         SpecialLocations.SCENE_DUNGEON_DESERT, SpecialLocations.SCENE_DUNGEON_SWAMP })
        {
            LevelFlag flag = new GameObject("Flag." + scene).AddComponent<LevelFlag>();
            flag.sceneName = scene;
            flag.missionDetails = null;
        }
    }
}
