/*
 * Runs a networked boss raid on top of NetworkGameManager. Init picks the hero start point from
 * the room's player count, caches the boss and mob prefabs for Photon, collects the mob spawn
 * points and starts the intro coroutine. Only the master client waits for players, spawns the boss
 * and then runs the mob waves. Boss deaths are counted by the master in the shared "KilledBoss"
 * room property, and each client reacts in OnPhotonCustomRoomPropertiesChanged by setting rewards
 * and loot once, stopping waves and showing the teleport. SendResult reports the finished raid to
 * the server, and OnFinishRaid hands the returned items on.
 */
using UnityEngine;
using System.Collections;
using Obravel.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Obravel.Logger;
using System.Collections.Generic;
using System.Linq;
using Common.Types;
using System;

public class BossRaidGameManager : NetworkGameManager
{
	#region Constants

	/// <summary>
	/// Upper bound, in one-second steps, on how long the master waits in PerformIntro for
	/// CanBeStart before it spawns the boss anyway.
	/// </summary>
	private const int MAX_SECOND_WAIT_ANY_PLAYERS = 30;

	/// <summary>
	/// Seconds LoopSpawMob waits before its first wave.
	/// </summary>
	private const float DELAY_START_SPAWN_MOB = 5;
	/// <summary>
	/// Compared with MovingNetworkBoss.CountCreate plus the index inside the current wave; the wave
	/// stops once that sum goes above this value.
	/// </summary>
	private const int LIMITED_MOBS = 20;

	#endregion
	#region Public fields

	public Transform bossSpawnPositions;

	public Transform mobSpawnParent;
	/// <summary>
	/// Filled in Init from mobSpawnParent's children. LoopSpawMob pads it with random repeats so it
	/// has more entries than the wave size, and RndResort reorders it before each wave.
	/// </summary>
	public List<Vector3> mobSpawnPositions;

	public Transform introScenePlace;
	public Transform bossPiecePlace;
	public Transform[] startHeroSpawnPosition;
	public Transform[] heroFinghtPosition;
	public ParticleSystem blowEffect;

	public static Common.Types.RaidMobType BossType = Common.Types.RaidMobType.OgreMongolBoss;
	public static Common.Types.RaidMobType[] MobTypes = new Common.Types.RaidMobType[] { Common.Types.RaidMobType.WolfWinter, Common.Types.RaidMobType.Worgen };

	#endregion

	#region Protected/private fields

	private CameraFollowTargets followCamera;
	private Vector3 introFinishPosition;
	private GameObject boss;
	private bool lootGenerated;

	#endregion

	//Don't forget that client&game server room not equals id
	//Room id: BossArena{dungeonfloor}_{id} 
	public static string roomId = "d";

	public override string RoomName
	{
		// For example, floor 3 with roomId "d" gives "BossArena3_d".
		get { return string.Format("{0}{1}_{2}", "BossArena", Elevator.CurrentFloor, roomId); }
	}


	public Common.Models.StorageModels.RaidBossConstStorageItem StorageItem
	{
		// Fetched from storage on every access, so wave size and wave length use whatever storage
		// holds at that moment.
		get { return Obravel.Storage.Storage.Get<Common.Models.StorageModels.RaidBossConstStorageItem>(new Common.Models.StorageModels.SimpleStorageKey(Common.Types.StorageKeyType.RaidBossConst)); }
	}
	
	public override void SendResult()
	{
		Statistics.AddFinishRaidEvent(RaidType.Boss, Level, LevelProgress.IsWin, this.LevelProgress.TimePlay);
		LevelProgress.WriteInfo(" Boss raid ");
		// The location is derived from BossType. Kills, win flag, seed and play time come from
		// LevelProgress and AccountState.
		CustomNetwork.Operations.FinishRaidOp.SendRequest(OnFinishRaid, new FinishRaidRequest(RaidType.Boss, Level, Ext.GetLocation(BossType), LevelProgress.KilledMobsHashtable, LevelProgress.IsWin, AccountState.RandomSeed, LevelProgress.TimePlay), OnFinishFailed);
	}
	
	private void OnFinishRaid(FinishRaidResponse response)
	{
		ReadFinishLevelResponce(
			ItemResponseData.DeserializeToGameItems(response.Items), 
			response.SocialShareBonus);
	}


	protected override void Init()
	{
		// One player picks startHeroSpawnPosition[0] and three players pick [2]. Max keeps the
		// index at 0 or above when the count is 0. The array needs at least as many entries as
		// there are players, or the indexer throws.
		heroPosition = startHeroSpawnPosition[Mathf.Max(0, PhotonNetwork.room.playerCount - 1)].position; // Fix players count

		base.Init();
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);

		// Put boss and mob prefabs into cache
		CachePrefabPhoton(BossType.ToString());
		foreach (Common.Types.RaidMobType mob in MobTypes) CachePrefabPhoton(mob.ToString());

		foreach (Transform footward in mobSpawnParent)
			mobSpawnPositions.Add(footward.position);

		// The static counter is reset to zero so that the LIMITED_MOBS check in LoopSpawMob starts
		// from zero for this raid.
		MovingNetworkBoss.CountCreate = 0;

		// Started by name, which lets StopCoroutine-style calls refer to it by string.
		StartCoroutine("PerformIntro");
	}

	public bool CanBeStart() {
		// False while not in a room. Otherwise it becomes true once the room's player count
		// reaches CountPlayers.
		bool have = PhotonNetwork.room != null && CountPlayers <= PhotonNetwork.room.playerCount;

		if(!have) {
			Log.w("CanBeStart false {0} {1}", CountPlayers, PhotonNetwork.room != null ? PhotonNetwork.room.playerCount : 0);
		}

		return have;
	}
	
	void OnPhotonCustomRoomPropertiesChanged()
	{
		// Reads 0 when the property has not been set yet.
		byte killed = CustomNetwork.GetRoom("KilledBoss", (byte)0);
		Log.i("OnPhotonCustomRoomPropertiesChanged {0}", killed);
		// lootGenerated stops a later property change from setting rewards and generating loot a
		// second time on this client.
		if (killed >= 1 && !lootGenerated)
		{
			LevelProgress.SetLoot(
					Common.Helpers.FinishRaidHelper.GetFunds(RaidType.Boss, Level),
					Common.Helpers.FinishRaidHelper.GetExperience(RaidType.Boss, Level, (byte)AccountState.CurrentHeroLevel, LevelProgress.KilledMobs),
					Common.Helpers.FinishRaidHelper.GetReputation(RaidType.Boss, Level)
				);
			lootGenerated = true;
			// Stops further waves. Mobs that are already spawned stay.
			StopCoroutine("LoopSpawMob");

			NetworkBossLootGenerator lootGenerator = null;
			// Only the master assigns boss, in SpawnBoss. Other clients, or a master whose boss
			// object is gone, put the generator on a new empty GameObject instead.
			if (boss != null)
			{
				lootGenerator = boss.GetComponent<NetworkBossLootGenerator>();
			}
			else
			{
				GameObject lootObject = new GameObject();
				lootGenerator = lootObject.AddComponent<NetworkBossLootGenerator>();
			}
			if (lootGenerator != null)
			{
				lootGenerator.bagsCount = Common.Helpers.FinishRaidHelper.GetBagCount(RaidType.Boss);
				lootGenerator.type = RaidType.Boss;
				lootGenerator.GenerateLoot();
			}
			else
			{
				Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to create loot for raidboss: {0}", Common.Helpers.FinishRaidHelper.GetBagCount(RaidType.Boss));
			}
			ShowTeleport(ExperienceType.Raid);
		}
	}

	void RndResort()
	{
		// The comparer ignores its arguments and returns 1 about 40% of the time, -1 about 40% and
		// 0 about 20%. This gives a loose random order, so each wave starts from different points.
		mobSpawnPositions.Sort(delegate(Vector3 a, Vector3 b)
		{
			float step = UnityEngine.Random.value;
			if (step < 0.4f)
				return 1;
			if (step > 0.6f)
				return -1;
			return 0;
		});
	}

	bool HaveLifeUnit() {
		// True as soon as any hero unit is alive.
		foreach (BaseUnit hero in UnitCollection.GetUnitByType(UnitType.Hero)) if (!hero.IsDead) return true;
		return false;
	}

	private IEnumerator LoopSpawMob(float time)
	{
		yield return new WaitForSeconds(DELAY_START_SPAWN_MOB);
		// Worked example: MobCount 5, AvgUserLevel 10 and coefficient 0.5 give 5 + (int)5.0 = 10
		// mobs per wave. The next loop then copies random existing points until the list has more
		// than count entries, so indices 0 to count-1 are valid.
		int count = StorageItem.MobCount + (int)(AvgUserLevel * StorageItem.MobCountCoeffValue);
		while (count >= mobSpawnPositions.Count) mobSpawnPositions.Add(mobSpawnPositions[UnityEngine.Random.Range(0, mobSpawnPositions.Count)]);
		while (true)
		{
			RndResort();
			if (HaveLifeUnit())
			{
				for (int i = 0; i < count; i++)
				{
					// Example: if CountCreate reads 18, i = 0, 1 and 2 spawn (sums 18 to 20), and
					// i = 3 gives 21 and breaks.
					if (MovingNetworkBoss.CountCreate + i > LIMITED_MOBS) break; 
					// Spawned as a room scene object with a random type from MobTypes, at the i-th
					// shuffled point.
					PhotonNetwork.InstantiateSceneObject(MobTypes[UnityEngine.Random.Range(0, MobTypes.Length)].ToString(), mobSpawnPositions[i], Quaternion.identity, 0, null);
					// Spawns are spread over 20% of the wave time, and the wait below covers the
					// other 80%. For time 60 and count 10, that is 1.2 s between mobs, then 48 s.
					// With no living hero, only the 80% wait runs.
					yield return new WaitForSeconds((time / count) * 0.2f);
				}
			}
			yield return new WaitForSeconds(time * 0.8f);
		}
	}

	private void CachePrefabPhoton(string prefabName)
	{
		GameObject go = null;

		// Returns at once if the name is already in the cache.
		if (PhotonNetwork.PrefabCache.TryGetValue(prefabName, out go)) return;

		if (go == null)
		{
			// Loaded from Resources by the same name that PhotonNetwork.InstantiateSceneObject
			// receives.
			go = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
			PhotonNetwork.PrefabCache.Add(prefabName, go);
		}
	}

	private void SpawnBoss()
	{
		// The reference is kept so that loot can later be generated from the boss's own
		// NetworkBossLootGenerator.
		boss = PhotonNetwork.InstantiateSceneObject(BossType.ToString(), bossSpawnPositions.position, Quaternion.identity, 0, null);
	}

	private void OnFightAreaEntered()
	{
	}

	private IEnumerator PerformIntro()
	{
		yield return new WaitForSeconds(5);

		//Set hero animation and position to defaults
		Hero.Unit.ForceCurrentPosition();

		followCamera = Camera.main.GetComponent<CameraFollowTargets>();

		yield return new WaitForSeconds(0.5f);

		followCamera.MoveCameraToNormalDistance(true);

		if (followCamera == null)
		{
			followCamera = Camera.main.GetComponent<CameraFollowTargets>();
		}
		followCamera.SetTarget(Hero.instance.transform, false);
		
		Hero.Unit.ForcePositionStop();
		// Non-master clients end the intro here, with the camera on their own hero. Only the
		// master spawns.
		if (PhotonNetwork.isMasterClient)
		{
			int seconds = 0;
			// Polls once a second for at most 30 seconds, then carries on even if not everyone has
			// joined.
			while (!CanBeStart() && seconds < MAX_SECOND_WAIT_ANY_PLAYERS)
			{
				yield return new WaitForSeconds(1); // Wait for all players
				seconds++;
			}
			yield return new WaitForSeconds(5);

			// The effect plays at the boss spawn point and is destroyed after 5 s. The boss
			// appears 1.2 s after it starts.
			if(spawEffectPrefab != null) {
				GameObject go = Instantiate(spawEffectPrefab) as GameObject;
				go.transform.position = bossSpawnPositions.position;
				Destroy(go, 5);
				yield return new WaitForSeconds(1.2f);
			}

			SpawnBoss();
			// The wave length from storage is passed as the coroutine's time argument.
			StartCoroutine("LoopSpawMob", (float)StorageItem.WaveTimeInSeconds);
		}
	}

	public GameObject spawEffectPrefab;

	/// <summary>
	/// Static level read when LoopSpawMob computes the wave size.
	/// </summary>
	public static byte AvgUserLevel;

	private void OnEnemyDeath(NotificationCenter.Notification notification)
	{
		BaseEnemy enemy = notification.sender as BaseEnemy;
		if (enemy == null) return;
		// Only boss deaths count. Ordinary mob deaths are ignored here.
		if (!enemy.IsBoss) return;

		if (PhotonNetwork.isMasterClient)
		{
			byte killed = CustomNetwork.GetRoom("KilledBoss", (byte)0);
			// Only the master writes the count, and the resulting property change triggers the
			// loot path on every client, including the master. The byte cast wraps after 255.
			CustomNetwork.SetRoom("KilledBoss", (byte)(killed + 1));
		}
	}
}
