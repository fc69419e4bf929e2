/*
 * Details popup for special city-like locations without mission data: home, castle, tower and
 * guild. Init picks the picture, description, title and button text from the scene's location
 * config. OnStart routes by location type: guild only shows a coming-soon alert, castle goes
 * through the unlock and connection checks in LoadCastle, and anything else closes the popup and
 * continues loading the flag's scene.
 */
using UnityEngine;
using Com.Ericmagnuson.Unity;
using Common.Types;
using Obravel.Logger;
using PelviMex.Xbox;
using Common;

public class MissionDetailsCity : BaseMissionDetails
{
	public UITexture cityImage;
	public UILabel cityDesc;
	public GameObject cityBlock;
	public UnityEngine.GameObject towerButtonsBlock;
	public EmoticonsLabel entrancePriceLabel;
	public UILabel currentFloorLabel;
	public override void Init(LevelFlag flag)
	{
		((Behaviour)flag.dragScript).enabled = false;
		this.flag = flag;
		this.missionDetails = flag.missionDetails;
		// Only flags without mission data get the location block; otherwise just the flag and
		// mission data are stored.
		if (flag.missionDetails == null)
		{
			locConfig = SpecialLocations.ConfigForScene(flag.sceneName);
			cityBlock.SetActive(true);
			// Home gets the "village" texture and everything else starts as "castle"; tower and
			// guild then replace it.
			string textureName = locConfig.Type == LevelProgressType.Home ? "village" : "castle";
			if (locConfig.Type == LevelProgressType.Tower)
			{
				textureName = "tower";
				actionButtonLabel.text = Language.Get("General.Enter");
			}
			else if (locConfig.Type == LevelProgressType.Guild)
			{
				// The guild's start button is disabled and greyed out.
				strButton.isEnabled = false;
				strButton.GetComponentInChildren<UISprite>().spriteName = "buttons_grey_big_04";
				textureName = "guild";
				actionButtonLabel.text = Language.Get("General:MainMenu.ComingSoon");
			}
			else
			{
				actionButtonLabel.text =  Language.Get("General.Enter");
			}
			// Only the castle description gets a second argument, the number of Photon players
			// currently in rooms.
			cityDesc.text = MissionDetails.GetDescription(locConfig.StringId,
		                                               locConfig.Type == LevelProgressType.Castle ? PhotonNetwork.countOfPlayersInRooms.ToString() : string.Empty);
			// The picture is loaded by texture name from Resources.
			cityImage.mainTexture = (Texture2D)Resources.Load(textureName, typeof(Texture2D));
			cityImage.MakePixelPerfect();
			titleLabel.text = MissionDetails.GetTitle(locConfig.StringId);
		}
	}

	public void OnStart()
	{
		if (isLevelDisallowed)
		{
			AlertManager.ShowAlert(
				Language.Get("Screens:MissionDetails.LowLevelAlert.Title"),
				Language.GetFormatted(
				"Screens:MissionDetails.LowLevelAlert.Text",
				missionDetails.levelRequirements));
			return;
		}

		if (locConfig != null)
		{
			if (locConfig.Type == LevelProgressType.Guild)
			{
				AlertManager.ShowAlert(Language.Get("CommingSoon","Locations"),
				                       Language.Get("Location."+SpecialLocations.ConfigForScene(flag.sceneName).StringId+".Description","Locations"));
				return;
			}

			if (locConfig.Type == LevelProgressType.Castle)
			{
				LoadCastle();
				return;
			}
		}

		PopUpController.ClosePopUp(false);
		flag.ContinueLoadScene();
	}

	private void LoadCastle()
	{
		// Resets the elevator floor before the castle is entered.
		Elevator.CurrentFloor = -1;

		// The castle stays locked until the finished level reaches the castle unlock level; the
		// alert names the location tied to that level.
		if ((short)AccountState.UserInfo.FinishedLevel < Common.Helpers.FinishLevelHelper.Locations.UnlockCastleAfterLevel)
		{
			AlertManager.ShowAlert(
				Language.Get("Screens:MissionDetails.LowMissionAlert.Title"),
				Language.GetFormatted(
				"Screens:MissionDetails.LowMissionAlert.Text",
				MissionDetails.GetTitle(((LevelProgressType)Common.Helpers.FinishLevelHelper.Locations.UnlockCastleAfterLevel).ToString())));
			return;
		}



		// The popup is closed before the asynchronous connection check; the scene loads only if
		// the check reports a connection.
		PopUpController.ClosePopUp(false);

		Connection.Instance.HaveInternetConnection((r) => 
		{
			Log.i("HaveInternetConnection {0}", r);

			if (r)
			{
				SceneLoader.LoadScene("Castle", true);
			}
			else
			{
				PopUpController.ClosePopUp(false);
				AlertManager.ShowConnectErrorMessage (Common.Operations.CustomErrorCode.GeneralConnectionFailure, null);
			}
		});
	}

	bool ShowXboxMessage()
	{
		// Returns true and shows an alert only when an Xbox user is signed in but may not play
		// multiplayer.
		if (XboxUnityManager.IsSignedIn && !XboxUnityManager.CanPlayMultiplayer)
		{
			AlertManager.ShowAlert(Language.Get("Errors:CannotPlayMultiplayer.Title"), Language.Get("Errors:CannotPlayMultiplayer.Message"));
			return true;
		}

		return false;
	}
}
