/*
 * Base for scenes played over Photon. On Awake it marks the account as networked, it joins a Raid
 * room as a guest by default, and it logs a disconnect loss event when the connection fails. Each
 * frame it records the hero's position, and a newly instantiated network hero spawns at that
 * position.
 */
using UnityEngine;
using System.Collections;
using Obravel.Operations.CustomOperations;
using Common.Operations.RequestAndResponse;
using Obravel.Logger;
using Common.Types;

public abstract class NetworkGameManager : BaseGameManager
{
	private static byte _level = 0;
	private static byte _mobLevel = 1; //Min mob lvl = 1
	public static int CountPlayers = 1;

	public static byte Level
	{
		get
		{
			// Zero means no level was set, so 3 is substituted and stored.
			if (_level == 0) _level = 3; //For loading with scene debug
			return _level;
		}
		set
		{
			_level = value;
		}
	}

	public static byte MobLevel
	{
		get
		{
			if (_mobLevel == 0) _mobLevel = 1; //For loading with scene debug
			return _mobLevel;
		}
		set
		{
			_mobLevel = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		AccountState.isNetwork = true;
	}

	protected override void StartConnectToRoom()
	{
		Connection.Instance.ConnectToRoom(RoomName , FinishSyncServer, OnConnectFail, Connection.RoomType.Raid, LoginInfoKind.Guest);
	}
	protected override void OnConnectFail() {
		Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.Disconnect, "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
		base.OnConnectFail();
	}

	private void GoToCastle()
	{
		if (InfoGameManager.current != null)
		{
			InfoGameManager.current.CheckExp();
		}
		SceneLoader.LoadScene("Castle");
	}

	private void Update()
	{
		// The position is recorded only while the hero exists, a Photon room is joined and its nav
		// mesh agent is enabled.
		if (Hero.instance != null && PhotonNetwork.room != null && Hero.Unit.navMeshAgent.enabled)
		{
			heroPosition = Hero.Unit.transform.position;
		}
	}

	public override GameObject InstantiateHero(HeroType heroType)
	{
		// Hero data is serialized into the player's custom properties before the hero object is
		// created.
		UpdateNetworkPlayerProperties();
		GameObject heroObject = PhotonNetwork.Instantiate(PrefabPath(heroType), heroPosition, Quaternion.identity, 0);
		
		heroObject.transform.position = heroPosition;
		return heroObject;
	}

	public static void UpdateNetworkPlayerProperties()
	{
		ExitGames.Client.Photon.Hashtable hash = PhotonNetwork.player.customProperties;
		hash["data"] = HeroResponseData.Serialize(AccountState.CurrentHero);
		// In offline mode the SetCustomProperties call is skipped.
		if (!InfoGameManager.current.offlineMode)
		{
			PhotonNetwork.player.SetCustomProperties(hash);
		}
	}
}
