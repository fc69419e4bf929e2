/*
 * Spawns enemies in waves from a preset chosen by hero level and drives the level progress bar. A
 * Hero-layer trigger or a direct SpawnAllEnemies call starts SpawnWave. SpawnWave waits delaySpawn
 * and adds up every enemy in the preset into shouldSpawn. For each wave it then builds a random,
 * priority-ordered prefab list and hands the prefabs to named spawn points in turn. _enemyAlive
 * limits how many are up at once, and _enemyInWave lets waits end early once a wave is cleared.
 * OnEnemyDeath updates both counters, moves the progress bar, and finishes the spawner when every
 * expected enemy is dead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Types;
using Obravel.Logger;

/// <summary>
/// ExecuteInEditMode makes Start run in the editor as well.
/// </summary>
[ExecuteInEditMode]
public class WaveEnemySpawner : EnemySpawner {
	// Attributes
	public float delaySpawn = 3.0f;
	public WavePreset[] wavePresets;
	public bool waveLogging;
	public bool checkWavePoints;
	
	// Private attributes
	private int _enemyInWave = 0; // Unshowed enemies of current wave
	/// <summary>
	/// Spawning pauses while this exceeds maxEnemyAlive.
	/// </summary>
	private int _enemyAlive = 0; // Showed enemies
	private bool _shown = false;
	
	// Constants
	private const int maxEnemyAlive = 20;
	
	// Private member
	private Dictionary<string, Transform> spawnPoints = new Dictionary<string, Transform>();
	
	#region Methods
	protected virtual void Start() {
		for (int i = 0; i < transform.childCount; ++i) {
			// Maps each child by name, which is how wave.spawnPoints refers to points;
			// Dictionary.Add throws on a repeated name, so child names must be unique.
			spawnPoints.Add(transform.GetChild(i).name, transform.GetChild(i));
		}
	}
	
	public override void SpawnAllEnemies() {
		base.SpawnAllEnemies();
		
		UIManager.Instance.SetLevelProgress(0.0f);
		UIManager.Instance.SetLevelProgressVisible(true);
		
		// Started by name; StopSpawn ends it along with every other coroutine on this component.
		StartCoroutine("SpawnWave");
	}
	
	public override void StopSpawn() {
		base.StopSpawn();
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Picks uniformly among presets whose level range includes the hero level, with both ends
	/// inclusive; if none match, it logs a warning and uses the first preset.
	/// </summary>
	protected virtual WavePreset GetRandomPreset() {
		List<WavePreset> presets = new List<WavePreset>();
		foreach (WavePreset wavePreset in wavePresets) {
			if (wavePreset.minLevel <= Hero.Unit.level && wavePreset.maxLevel >= Hero.Unit.level) {
				presets.Add(wavePreset);
			}
		}
		if (presets.Count < 1) {
			Log.w("No presets match hero level");
			return wavePresets[0];
		}
		return presets[UnityEngine.Random.Range(0, presets.Count)];
	}

	/// <summary>
	/// Adds the wave's counts to _enemyInWave and resets each spawnedCount, which then counts how
	/// many of that entry are still to be drawn.
	/// </summary>
	private List<GameObject> MakePrefabList(Wave wave) {
		foreach (Wave.EnemyInfo enemyInfo in wave.enemiesInfo) {
			enemyInfo.spawnedCount = enemyInfo.count;
			_enemyInWave += enemyInfo.count;
		}
		
		List<GameObject> prefabsToSpawn = new List<GameObject>();
		
		List<List<Wave.EnemyInfo>> enemiesByPriority = new List<List<Wave.EnemyInfo>>();
		for (int i = 0; i <= Wave.maxPriority; ++i) {
			enemiesByPriority.Add(new List<Wave.EnemyInfo>());
		}
		
		for (int i = 0; i < wave.enemiesInfo.Length; ++i) {
				enemiesByPriority[wave.enemiesInfo[i].priority].Add(wave.enemiesInfo[i]);
		}

		// Higher priority numbers go first; within one priority, each pick is weighted by how many
		// of each entry are left.
		for (int i = Wave.maxPriority; i >= 0; --i) {
			int count = 0;
			for (int j = 0; j < enemiesByPriority[i].Count; ++j) {
				count += enemiesByPriority[i][j].count;
			}
			while (count > 0) {
				// With A having 2 left and B 1, count is 3: a rand of 0 or 1 reaches sum 2 at A,
				// and 2 reaches 3 at B; the chosen entry and count each drop by one.
				int rand = UnityEngine.Random.Range(0, count);
				int sum = 0;
				for (int j = 0; j < enemiesByPriority[i].Count; ++j) {
					sum += enemiesByPriority[i][j].spawnedCount;
					if (sum > rand) {
						prefabsToSpawn.Add(enemiesByPriority[i][j].prefab);
						--enemiesByPriority[i][j].spawnedCount;
						--count;
						break;
					}
				}
			}
		}

		return prefabsToSpawn;
	}
		
	private IEnumerator<YieldInstruction> SpawnWave() {
		// The counters reset here, so a restart counts from zero.
		_enemyAlive = 0;
		_enemyInWave = 0;
		shouldSpawn = 0;
		
		yield return new WaitForSeconds(delaySpawn);
		
		WavePreset randomPreset = GetRandomPreset();
		if (randomPreset == null) {
			yield break;
		}
		Wave[] waves = randomPreset.waves;
		
		foreach (Wave wave in waves) {
			foreach (var info in wave.enemiesInfo) {
				shouldSpawn += info.count;
			}
		}

		int waveCount = waves.Length;
		int waveIndex = 0;
		
		while (waveIndex < waveCount) {
			Wave wave = waves[waveIndex];
			
			SpawnType spawnType = wave.spawnType;

			List<GameObject> prefabs = MakePrefabList(wave);
			
			if (waveLogging) {
				NGUIDebug.Log("Wave spawn: " + wave.name);
			}

			while (prefabs.Count > 0) {
				for (int i = 0; i < wave.spawnPoints.Length && prefabs.Count > 0; ++i) {
					// Holds spawning while more than maxEnemyAlive are up, checking every 0.1 s.
					while (_enemyAlive > maxEnemyAlive) {
						yield return new WaitForSeconds(0.1f);
					}
					Transform pointTransform;
					if (spawnPoints.ContainsKey(wave.spawnPoints[i])) {
						pointTransform = spawnPoints[wave.spawnPoints[i]];
					} else {
						Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Spawn point not found, key: {0} in wave {1}", wave.spawnPoints[i], wave.name);
						// An unknown key logs an error and uses the neighbouring point name in the
						// wave's list instead.
						int index = i > 0 ? i - 1 : i + 1;
						pointTransform = spawnPoints[wave.spawnPoints[index]];
					}
					if (spawnType == SpawnType.Random) {
						if (UnityEngine.Random.Range(0, 2) == 0) {
							StartCoroutine(InstantiateEnemy(prefabs[0], pointTransform, pointTransform.gameObject));
						} else {
							StartCoroutine(InstantiateEnemyWithJump(prefabs[0], pointTransform, pointTransform.gameObject));
						}
					} else if (spawnType == SpawnType.WithoutJump) {
						StartCoroutine(InstantiateEnemy(prefabs[0], pointTransform, pointTransform.gameObject));
					}
					_enemyAlive++;
					
					// A zero delay becomes 0.1 s and is stored back into the wave; only a negative
					// value spawns without waiting.
					if (wave.mobRespawnTime == 0.0f) {
						wave.mobRespawnTime = 0.1f;
					}
					if (wave.mobRespawnTime > 0.0f) {
						yield return new WaitForSeconds(wave.mobRespawnTime);
					}
	
					prefabs.RemoveAt(0);
					
				}
				if (prefabs.Count <= 0) {
					break;
				}

				if (waveLogging) {
					NGUIDebug.Log("Point wait: " + wave.pointRespawnTime);
				}
				
				// After each pass over the points, waits pointRespawnTime or until _enemyInWave
				// reaches zero.
				yield return StartCoroutine(WaitForTimeOrUntilDeath(wave.pointRespawnTime));
			}

			if (waveLogging) {
				NGUIDebug.Log("Wave wait: " + wave.waveRespawnTime);
			}
			
			// The same wait runs between waves, using waveRespawnTime.
			yield return StartCoroutine(WaitForTimeOrUntilDeath(wave.waveRespawnTime));
			++waveIndex;
		}
		
	}

	private IEnumerator<YieldInstruction> WaitForTimeOrUntilDeath(float duration) {
		var timer = Time.time;
		// Polls every 0.3 s, so an early exit can lag up to that long after the last death.
		while (Time.time - timer < duration) {
			if (_enemyInWave <= 0) {
				yield break;
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	protected override void OnEnemyDeath(NotificationCenter.Notification notification) {
		base.OnEnemyDeath(notification);
		
		--_enemyInWave;
		--_enemyAlive;
		
		// With 5 dead out of 20 expected, the bar is set to 0.25.
		UIManager.Instance.SetLevelProgress((float) Dead / (float) ShouldSpawn);
		if (Dead >= ShouldSpawn) {
			// An InfinityWaveSpawner keeps its object and shows a full bar; any other spawner
			// hides the bar and destroys its object. Both stop listening for enemy deaths.
			if (this is InfinityWaveSpawner) {
				UIManager.Instance.SetLevelProgress(1.0f);
			} else {
				UIManager.Instance.SetLevelProgressVisible(false);
				Destroy(gameObject);
			}
		    DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnEnemyDeath, OnEnemyDeath);
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		// _shown lets the trigger start spawning only once.
		if (other.gameObject.layer != LayerMask.NameToLayer("Hero") || _shown) {
			return;
		}
		_shown = true;
		SpawnAllEnemies();
	}
	#endregion
}
