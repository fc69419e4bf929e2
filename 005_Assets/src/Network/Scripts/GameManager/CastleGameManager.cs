/*
 * Runs the castle scene as a network game manager. When the castle is switched off it uses the
 * home room; otherwise it uses a per-floor room named from "CastleFloor", the platform's castle
 * prefix and the elevator's current floor. It connects with the Castle room type as a guest. Once
 * sync finishes, a chat line naming the floor is posted before the base handling runs.
 */
using UnityEngine;
using Common;

public class CastleGameManager : NetworkGameManager
{
	public GameObject blackSmith;

	public override string RoomName
	{
		get
		{
			if (AccountState.IsCastleOff)
			{
				return HomeGameManager.HomeRoomName;
			}
			else
			{
				return OnlineRoomName;
			}
		}
	}

	private static string OnlineRoomName
	{
		get
		{
			return "CastleFloor" + Common.Helpers.PlatformInfoHelper.GetCastlePrefix(AccountState.CurrentPlatform) + Elevator.CurrentFloor;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (isSceneLoaded) { AlertManager.ShowLoadingAlert(null); isSceneLoaded = false; }
	}

	protected override void Init()
	{
		base.Init();
		// The blacksmith object is destroyed unless the craft tutorial progress flag is set.
		if (!AccountState.Progress.CraftTutorial) { Destroy(blackSmith); }
		if (AccountState.IsCastleOff)
		{
			AlertManager.ShowAlertLang("Errors:CastleOffGeneral");
		}
	}
	
	static System.Action callback;
	
	protected override void StartConnectToRoom()
	{
		Connection.Instance.ConnectToRoom(RoomName , FinishSyncServer, OnConnectFail, Connection.RoomType.Castle, Common.Types.LoginInfoKind.Guest);
	}
	
	protected override void FinishSyncServer()
	{
		ChatUI.Instance.SystemMessage(Language.Get("General.You"), string.Format(Language.Get("Social:Chat.CastleArrived"), Elevator.CurrentFloor));
		base.FinishSyncServer();
	}
}
