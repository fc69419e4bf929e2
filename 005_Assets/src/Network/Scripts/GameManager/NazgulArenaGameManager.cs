/*
 * Runs the networked Nazgul raid. Init places the hero and picks a random fight spot for the
 * intro. While the "IsSpawned" room property is unset, it checks every 10 s and lowers the shared
 * "PlayerCount" when the room has fewer players. When enough players are inside the trigger area
 * and nothing is spawned, PerformIntro plays the scripted scene and ends in StopIntro, which
 * returns the camera, releases the hero later and lets the master spawn the three Nazguls. Kills
 * go into "KilledNazgul". At three, each client that saw a death sets rewards and generates loot
 * once from the last dead Nazgul, then shows the teleport.
 */
using UnityEngine;
using System.Collections;
using Obravel.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Obravel.Logger;
using System.Collections.Generic;
using System.Linq;
using Common.Types;
using Common;

public class NazgulArenaGameManager : NetworkGameManager
{
	#region Constants

	private const string networkFatMobPrefabPath = "FatNazgulBoss";
	private const string networkMageMobPrefabPath = "MageNazgulBoss";
	private const string networkSlimMobPrefabPath = "SlimNazgulBoss";
	
	#endregion
	
	#region Public fields
	
	public GameObject diablo;
	public GameObject dialogBlockPrefab;
	public Transform[] spawnPositions;
	public Transform introScenePlace;
	public Transform brokenPiecePlace;
	public Animation startPlaceAnimation;
	public Transform[] startHeroSpawnPosition;
	public Transform[] heroFinghtPosition;
	public List<Transform> magePos = new List<Transform>();
	public ParticleSystem blowEffect;
	
	#endregion
	
	#region Protected/private fields
	
	private CameraFollowTargets followCamera;
	private bool introFinished;
	private Vector3 introFinishPosition;
	private GameObject lastNazgul;
	private bool lootGenerated;

	#endregion

	public static string nazgulRoomId = "2";
	/// <summary>
	/// Number of players who must be in the trigger area before the intro starts. It is refreshed
	/// from the "PlayerCount" room property, with the current value as the default.
	/// </summary>
	public static long playerCount = 1;

	public override string RoomName
	{
		get { return string.Format("{0}{1}_{2}", "Nazgul", Elevator.CurrentFloor, nazgulRoomId); }
	}

	public override void SendResult()
	{
		Statistics.AddFinishRaidEvent(RaidType.Nazgul, Level, LevelProgress.IsWin, this.LevelProgress.TimePlay);
		LevelProgress.WriteInfo("Nazgul");

		CustomNetwork.Operations.FinishRaidOp.SendRequest(OnFinishRaid, new FinishRaidRequest(RaidType.Nazgul, Level, null, LevelProgress.KilledMobsHashtable, LevelProgress.IsWin, AccountState.RandomSeed, LevelProgress.TimePlay), OnFinishFailed);
	}

	private void OnFinishRaid(FinishRaidResponse response)
	{
		AccountState.RandomSeed = response.FinishLevelCode;
		ReadFinishLevelResponce(
			ItemResponseData.DeserializeToGameItems(response.Items), 
			response.SocialShareBonus);
	}


	protected override void Init()
	{
		heroPosition = startHeroSpawnPosition[Mathf.Max(0, PhotonNetwork.room.playerCount - 1)].position; // Fix players count

		base.Init();
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnEnemyDeath, DelegateNotificationCenter.NotificationID.OnEnemyDeath);
		// A random fight position, which the intro later forces the hero onto.
		introFinishPosition = heroFinghtPosition[Random.Range(0, heroFinghtPosition.Length)].position;
		// -1 means not spawned yet. SpawnNazguls writes a different value.
		long spawned = CustomNetwork.GetRoom("IsSpawned", (long)-1);
		if (spawned == -1)
		{
			// First check after 10 s, then every 10 s, until PerformIntro cancels it.
			InvokeRepeating("CheckPlayerCount", 10, 10);
		}
		playerCount = CustomNetwork.GetRoom("PlayerCount", playerCount);
	}

	void CheckPlayerCount()
	{
		if (PhotonNetwork.room == null) return;

		// Writes only when the room holds fewer players than expected. For example, with 3
		// expected and 2 in the room, PlayerCount becomes 2, so the intro can start with those
		// two.
		if (playerCount <= PhotonNetwork.room.playerCount)
			return;

		CustomNetwork.SetRoom("PlayerCount", (long)PhotonNetwork.room.playerCount);
	}

	void OnPhotonCustomRoomPropertiesChanged()
	{
		long spawned = CustomNetwork.GetRoom("IsSpawned", (long)-1);
		// Non-master clients jump to the end of the intro once the master has spawned. The master
		// reaches StopIntro through its own coroutine.
		if (!PhotonNetwork.isMasterClient && spawned != -1)
			StopIntro();

		long killed = CustomNetwork.GetRoom("KilledNazgul", (long)0);
		// Needs lastNazgul, which only OnEnemyDeath sets, so a client that saw no death generates
		// no loot.
		if (killed >= 3 && !lootGenerated && lastNazgul != null)
		{
			lootGenerated = true;
			LevelProgress.SetLoot(
					Common.Helpers.FinishRaidHelper.GetFunds(RaidType.Nazgul, Level),
					Common.Helpers.FinishRaidHelper.GetExperience(RaidType.Nazgul, Level, (byte)AccountState.CurrentHeroLevel, LevelProgress.KilledMobs),
					Common.Helpers.FinishRaidHelper.GetReputation(RaidType.Nazgul, Level)
				);
			NetworkBossLootGenerator lootGenerator = lastNazgul.GetComponent<NetworkBossLootGenerator>();
			if (lootGenerator != null)
			{
				lootGenerator.bagsCount = Common.Helpers.FinishRaidHelper.GetBagCount(RaidType.Nazgul);
				lootGenerator.type = RaidType.Nazgul;
				lootGenerator.GenerateLoot();
			}
			else
			{
				Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to create loot for nazguls: {0}", Common.Helpers.FinishRaidHelper.GetBagCount(RaidType.Nazgul));
			}
			ShowTeleport(ExperienceType.Raid);
		}
		// Each property change rechecks whether the intro can start, for example after PlayerCount
		// drops.
		OnFightAreaEntered();
	}

	private void SpawnNazguls()
	{
		// Uses fixed slots, so spawnPositions needs at least two entries and magePos at least one.
		PhotonNetwork.InstantiateSceneObject(networkFatMobPrefabPath, spawnPositions[0].position, Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject(networkSlimMobPrefabPath, spawnPositions[1].position, Quaternion.identity, 0, null);
		PhotonNetwork.InstantiateSceneObject(networkMageMobPrefabPath, magePos[0].position, Quaternion.identity, 0, null);
		// Marks the Nazguls as spawned for every client, which blocks further intro starts and
		// polling.
		CustomNetwork.SetRoom("IsSpawned", (long)23);
	}

	private void OnFightAreaEntered()
	{
		if (NetworkAreaTrigger.isHeroIn)
		{
			Hero.AllowLayer("Door", false);
		}
		long pl = NetworkAreaTrigger.PlayersInArea;
		long spawned = CustomNetwork.GetRoom("IsSpawned", (long)-1);
		playerCount = CustomNetwork.GetRoom("PlayerCount", playerCount);
		// Example: PlayerCount 2, two players in the area and nothing spawned starts the intro.
		// introStarted keeps it from starting twice on this client.
		if (pl >= playerCount && spawned == -1 && !introStarted)
		{
			introStarted = true;
			StartCoroutine("PerformIntro");
		}
	}
	private bool introStarted = false;

	private IEnumerator PerformIntro()
	{
		// The trigger is switched off and polling stops so that the player count no longer changes
		// during the intro.
		NetworkAreaTrigger.colliderTrigger.enabled = false;
		CancelInvoke("CheckPlayerCount");

		//Set hero animation and position to defaults
		Hero.Unit.ForceCurrentPosition();
		// Настраиваем диалог
		Transform diabloTransform = diablo.transform;

		// The dialog panel is parented to the diablo object, one unit above its origin.
		GameObject panelObject = Instantiate(dialogBlockPrefab, diabloTransform.position, Quaternion.identity) as GameObject;
		Transform panelTransform = panelObject.transform;
		panelTransform.parent = diabloTransform;
		panelTransform.localPosition = new Vector3(0, 1, 0);
		Animation anim = diablo.GetComponentInChildren<Animation>();
		DialogBlock dialogBlock = diablo.GetComponentInChildren<DialogBlock>();
		
		yield return new WaitForSeconds(0.5f);
		followCamera = Camera.main.GetComponent<CameraFollowTargets>();
		// The scripted sequence runs as follows: zoom to the broken piece, force the hero to the
		// fight spot with the animation and blow effect, move the camera to the intro place, then
		// fly down, speak and command. That is about 11.2 s of waits in total.
		followCamera.MoveCameraToDistance(2.6f, true);
		followCamera.SetTarget(brokenPiecePlace, false);

		yield return new WaitForSeconds(1f);

		Hero.Unit.ForcePositionStop();
		Hero.Unit.ForcePosition(introFinishPosition);
		startPlaceAnimation.Play("Take 002");
		blowEffect.Play ();

		yield return new WaitForSeconds(2.7f);
		followCamera.MoveCameraToNormalDistance(true);
		followCamera.SetTarget(introScenePlace, false);
		
		
		yield return new WaitForSeconds(2f);

		anim.Play("FlyDown");

		yield return new WaitForSeconds(2f);

		anim.Play("speak");
		dialogBlock.ShowMessage(Language.Get("NPC:Diablo.Doom"));

		yield return new WaitForSeconds(2f);

		Hero.Unit.ForcePositionStop();
		Hero.Unit.ForceCurrentPosition();
		
		dialogBlock.HideMessage();

		anim.Play("commandGo");

		yield return new WaitForSeconds(1f);
		StopIntro();
	}

	public void StopIntro()
	{
		// The coroutine's end and a property change can both call this method, and this guard lets
		// it run only once.
		if (introFinished)
			return;
		
		introFinished = true;
		if (followCamera == null)
		{
			followCamera = Camera.main.GetComponent<CameraFollowTargets>();
		}
		followCamera.SetTarget(Hero.instance.transform, false);
		// The hero stays held for 4.8 s while the master spawns at 4 s, so the Nazguls appear
		// before the hero can move.
		Invoke("ReleaseHero", 4.8f);
		// Stops the coroutine when this method is called from outside it.
		StopCoroutine("PerformIntro");
		if (PhotonNetwork.isMasterClient)
		{
			Invoke("SpawnNazguls", 4f);
		}
	}

	private void ReleaseHero()
	{
		Hero.Unit.ForcePositionStop();
	}

	private void OnEnemyDeath(NotificationCenter.Notification notification)
	{
		// Remembered so that loot can be generated from this Nazgul's generator.
		lastNazgul = notification.sender.gameObject;
		if (PhotonNetwork.isMasterClient)
		{
			long killed = CustomNetwork.GetRoom("KilledNazgul", (long)0);
			killed++;
			CustomNetwork.SetRoom("KilledNazgul", killed);
		}
		else
		{
			// Non-master clients recheck at once, because lastNazgul has only now been set and the
			// count may already have reached three.
			OnPhotonCustomRoomPropertiesChanged();
		}
	}
}
