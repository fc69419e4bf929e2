/*
 * Editor tally of the enemies a loaded scene can spawn, grouped by enemy mobType. PointsMobsCount
 * and WavesMobsCount each scan the scene's spawners into a dictionary whose "Total" key sums every
 * entry, with AddMobs doing the counting. MonitoringLevelLoading stores both tallies in mobsData
 * under the scenePaths entry for a scene index, then passes the next index to
 * RecalculateMobsCounts.
 */
using System.Collections.Generic;
using UnityEngine;


public class SceneMobsCount
{
	public Dictionary<string, int> pointMobsCount = new Dictionary<string, int>();
	public Dictionary<string, int> waveMobsCount = new Dictionary<string, int>();
}

[ExecuteInEditMode]
public class MobsCounter : MonoBehaviour
{
	/// <summary>
	/// The index into this array is the scene number MonitoringLevelLoading receives; an index past
	/// the end throws.
	/// </summary>
	private static string[] scenePaths = new []
	{
		"Assets/Levels/LevelForest1/LevelForest1.unity",
		"Assets/Levels/LevelForest2/BossArena.unity",
		"Assets/Levels/LevelForest3/FightingArena.unity",
		"Assets/Levels/LevelForest4/LevelSurvival2.unity",
		"Assets/Levels/LevelForest5/LevelSurvival3.unity",
		"Assets/Levels/LevelForest6/LevelSurvival4.unity",
		"Assets/Levels/LevelForest7/BossArena2.unity",
		"Assets/Levels/LevelDesert1/LevelDesert1.unity",
		"Assets/Levels/LevelDesert2/LevelDesert2.unity",
		"Assets/Levels/LevelDesert3/LevelDesert3.unity",
		"Assets/Levels/LevelDesert4/LevelDesert4.unity",
		"Assets/Levels/LevelDesert5/LevelDesert5.unity",
		"Assets/Levels/LevelDesert6/LevelDesert6.unity",
		"Assets/Levels/LevelDesert7/LevelDesert7.unity",
		"Assets/Levels/LevelDesert8/LevelDesert8.unity",
		"Assets/Database Scene/DatabaseScene.unity",
	};
	
	private static Dictionary<string, SceneMobsCount> mobsData = new Dictionary<string, SceneMobsCount>();
	
	public static void RecalculateMobsCounts(int sceneNum)
	{
	}
	
	private static void MonitoringLevelLoading(int currentScene)
	{
		mobsData[scenePaths[currentScene]] = new SceneMobsCount();
		mobsData[scenePaths[currentScene]].pointMobsCount = PointsMobsCount();
		mobsData[scenePaths[currentScene]].waveMobsCount = WavesMobsCount();
		RecalculateMobsCounts(currentScene+1);
	}
	
	public static Dictionary<string, int> WavesMobsCount()
	{
		Dictionary<string, int> mobsCount = new Dictionary<string, int>();
		// Seeded so AddMobs can increment "Total", which it reads without checking that the key
		// exists.
		mobsCount["Total"] = 0;
		WaveEnemySpawner[] spawners = FindObjectsOfType(typeof(WaveEnemySpawner)) as WaveEnemySpawner[];
		foreach(WaveEnemySpawner spawner in spawners)
		{
			WavePreset[] presets = spawner.wavePresets;
			foreach(WavePreset preset in presets)
			{
				foreach(Wave wave in preset.waves)
				{
					foreach(Wave.EnemyInfo eInfo in wave.enemiesInfo)
					{
						// Each enemy entry of each wave adds its own count, so a wave listing five
						// of one type and two of another adds seven to Total.
						AddMobs(mobsCount, eInfo.prefab.GetComponent<BaseEnemy>(), eInfo.count);
					}
				}
			}
		}
		return mobsCount;
	}
		
	public static Dictionary<string, int> PointsMobsCount()
	{
		Dictionary<string, int> mobsCount = new Dictionary<string, int>();
		mobsCount["Total"] = 0;
		EnemySpawnPointBase[] spawners = FindObjectsOfType(typeof(EnemySpawnPointBase)) as EnemySpawnPointBase[];
		foreach(EnemySpawnPointBase spawner in spawners)
		{
			foreach(GameObject enemyPrefab in spawner.prefabs)
			{
				// The spawner's count applies to every prefab it lists: two prefabs with count 3
				// add 3 to each type and 6 to Total.
				AddMobs(mobsCount, enemyPrefab.GetComponent<BaseEnemy>(), spawner.count);
			}
		}
		return mobsCount;
	}

	public static void AddMobs(Dictionary<string, int> mobsCount, BaseEnemy enemy, int count)
	{
		// Unity's object truth test sends a prefab without a BaseEnemy component to the "Invalid
		// Enemy" key.
		string enemyKey = enemy ? enemy.mobType.ToString() : "Invalid Enemy";
		int c;
		if (!mobsCount.TryGetValue(enemyKey, out c))
		{
			mobsCount[enemyKey] = 0;
		}
		mobsCount[enemyKey] += count;
		mobsCount["Total"] += count;
	}
}
