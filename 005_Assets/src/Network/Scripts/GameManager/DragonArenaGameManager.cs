/*
 * Runs the networked dragon raid. Init places the hero by player count and lets the hero pass the
 * "Door" layer. Entering the fight area closes that layer, turns on the black wall and lets the
 * master client instantiate the dragon once. An enemy death raises the shared "KilledBoss"
 * property (master only) and calls DragonKilled locally, and other clients also reach DragonKilled
 * through the property-change callback. DragonKilled runs once per client: it kills the remaining
 * enemies, generates loot, sets rewards, disables the door collider and shows the teleport.
 */
using UnityEngine;
using Obravel.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Obravel.Logger;
using System.Linq;
using Common.Types;

public class DragonArenaGameManager : NetworkGameManager
{
	#region Constants

	/// <summary>
	/// Resources name handed to PhotonNetwork.InstantiateSceneObject.
	/// </summary>
	private const string networkBossPrefabPath = "network_boss_dragon";

	#endregion

	#region Public fields

	public static string dragonRoomId;
	public Transform[] startHeroSpawnPosition;
	public GameObject blackWall;
	public GameObject doorObject;

	#endregion

	private bool lootGenerated;

	public override string RoomName
	{
		// For example, floor 2 with dragonRoomId "7" gives "Dragon2_7".
		get { return string.Format("{0}{1}_{2}", "Dragon", Elevator.CurrentFloor, dragonRoomId); }
	}

	public override void SendResult()
	{
		Statistics.AddFinishRaidEvent(RaidType.Dragon, Level, LevelProgress.IsWin, this.LevelProgress.TimePlay);
		LevelProgress.WriteInfo(" Dragon raid");
		
		CustomNetwork.Operations.FinishRaidOp.SendRequest(OnFinishRaid, new FinishRaidRequest(RaidType.Dragon, Level, null, LevelProgress.KilledMobsHashtable, LevelProgress.IsWin, AccountState.RandomSeed, LevelProgress.TimePlay), OnFinishFailed);
	}
	
	private void OnFinishRaid(FinishRaidResponse response)
	{
		// The server's finish code replaces the random seed that the next finish request sends.
		AccountState.RandomSeed = response.FinishLevelCode;
		ReadFinishLevelResponce(
			ItemResponseData.DeserializeToGameItems(response.Items), 
            response.SocialShareBonus);
	}
	
	protected override void Init()
	{
		Log.i("Init with players: " + PhotonNetwork.room.playerCount);
		// Same indexing as the other arenas: one player uses [0], and the array must cover the
		// room's player count.
		heroPosition = startHeroSpawnPosition[Mathf.Max(0, PhotonNetwork.room.playerCount - 1)].position; // Fix players count
		base.Init();
		
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
		// The door layer stays passable until OnFightAreaEntered closes it.
		Hero.AllowLayer("Door", true);
	}

	/// <summary>
	/// Keeps the master from instantiating the dragon again if OnFightAreaEntered fires more than
	/// once.
	/// </summary>
	bool beCreateDragon = false; // Для избежания повторения спавна >_<

	void OnPhotonCustomRoomPropertiesChanged()
	{
		byte killed = CustomNetwork.GetRoom("KilledBoss", (byte)0);
		Log.i("OnPhotonCustomRoomPropertiesChanged {0}", killed);
		// Any nonzero kill count ends the raid on this client.
		if (killed >= 1)
		{
			DragonKilled();
		}
	}
	
	private void OnFightAreaEntered()
	{
		if (NetworkAreaTrigger.isHeroIn)
		{
			Hero.AllowLayer("Door", false);
			blackWall.SetActive(true);
		}

		if (PhotonNetwork.isMasterClient && !beCreateDragon)
		{
			beCreateDragon = true;
			// The dragon uses a fixed position and a 14-degree yaw rather than a scene transform.
			PhotonNetwork.InstantiateSceneObject(networkBossPrefabPath, new Vector3(0.3f, 0, -51f), Quaternion.Euler(0,14,0), 0, null);
		}
	}

	private void OnEnemyDeath(NotificationCenter.Notification notification)
	{
		// Every enemy death increments the count here, not only the dragon's.
		if (PhotonNetwork.isMasterClient)
		{
			byte killed = CustomNetwork.GetRoom("KilledBoss", (byte)0);
			CustomNetwork.SetRoom("KilledBoss", (byte)(killed + 1));
		}
		// The dead enemy's own generator is passed on. If it has none, DragonKilled creates one on
		// a new object.
		NetworkBossLootGenerator lootGenerator = notification.sender.gameObject.GetComponent<NetworkBossLootGenerator>();
		DragonKilled(lootGenerator);
	}

	private void DragonKilled(NetworkBossLootGenerator lootGenerator = null)
	{
		// Both the death notification and the property change reach this method, and this flag
		// makes the second call return early.
		if (lootGenerated) return;
		lootGenerated = true;
		
		// All still-living enemies are killed so that none remain after the raid ends.
		foreach (BaseUnit enemy in UnitCollection.GetUnitByType(UnitType.Enemy))
		{
			if (enemy != null && !enemy.IsDead)
			{
				enemy.Suicide();
			}
		}
		
		if (lootGenerator == null)
		{
			GameObject lootObject = new GameObject();
			lootGenerator = lootObject.AddComponent<NetworkBossLootGenerator>();
		}
		
		if (lootGenerator != null)
		{
			lootGenerator.bagsCount = Common.Helpers.FinishRaidHelper.GetBagCount(RaidType.Dragon);
			lootGenerator.type = RaidType.Dragon;
			lootGenerator.GenerateLoot();
		}
		
		LevelProgress.SetLoot(
			Common.Helpers.FinishRaidHelper.GetFunds(RaidType.Dragon, Level),
			Common.Helpers.FinishRaidHelper.GetExperience(RaidType.Dragon, Level, (byte)AccountState.CurrentHeroLevel, LevelProgress.KilledMobs),
			Common.Helpers.FinishRaidHelper.GetReputation(RaidType.Dragon, Level));
		
		// Turning off the door collider reopens the way out that the black wall and door layer
		// closed.
		doorObject.collider.enabled = false;
		ShowTeleport(ExperienceType.Raid);
	}
}
