// Unity's part of the single-player scenes (A6): the tutorial, the world map and the missions. What a scene
// file holds and the scene table cannot say: the mission's details, the enemy spawners with their spawn points
// and enemy prefabs, the end-of-mission teleport, the map's flags. Each layout is the first script of its scene,
// so its Awake runs before the game scripts' Awake (see OnlineSceneLayouts.cs).
using System.Collections.Generic;
using Common.Types;
using UnityEngine;

public static class LevelLayout
{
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

    // The teleport that opens at the end of a mission (the BaseTeleport prefab): a trigger the hero steps into.
    public static GameObject TeleportPrefab()
    {
        GameObject prefab = new GameObject("BaseTeleport");
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.isTrigger = true;
        prefab.AddComponent<Teleport>();
        prefab.SetActive(false);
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
    }
}

// A mission: its details (the mission of the scene's name), its enemies and its end teleport.
public class MissionSceneLayout : MonoBehaviour
{
    void Awake()
    {
        BaseGameManager manager = (BaseGameManager)FindObjectOfType(typeof(BaseGameManager));
        if (manager == null) return;
        LevelProgressType level = LevelProgressType.Forest1;
        for (LevelProgressType t = LevelProgressType.Forest1; t < LevelProgressType.InFuture; t++)
            if (SpecialLocations.LevelNameByProgressType(t) == Application.loadedLevelName) level = t;
        manager.details = new MissionDetails { levelNumber = (int)level, stringId = level.ToString(), levelRequirements = 1 + (int)level };
        manager.teleportPrefab = LevelLayout.TeleportPrefab();
        manager.teleportTransform = LevelLayout.Point("TeleportPosition", new Vector3(12, 0, 0));
        manager.groundTeleportObject = null;
        manager.enemySpawner = LevelLayout.Spawner("EnemySpawner", new Vector3(8, 0, 0), "SkeletonEnemy", 3);
    }
}

// The world map: a flag for each mission (named after its scene) and for the village, the castle, the tower and
// the dungeons; the map's drag script.
public class MapSceneLayout : MonoBehaviour
{
    void Awake()
    {
        new GameObject("MapDrag").AddComponent<FollowFinger>();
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
