/*
 * Details popup for dungeon locations. For a flag without mission data whose scene is the desert
 * or swamp dungeon, Init records the dungeon type in a static field, initialises the dungeon block
 * and sets the button text. OnStart shares the mission level check and then closes the popup and
 * continues loading the flag's scene.
 */
using UnityEngine;
using Com.Ericmagnuson.Unity;
using Common.Types;
using Common;

public class MissionDetailsDungeon : BaseMissionDetails 
{

	public UnityEngine.GameObject dungeonBlock;
	public override void Init(LevelFlag flag)
	{
		((Behaviour)flag.dragScript).enabled = false;
		this.flag = flag;
		this.missionDetails = flag.missionDetails;
		// Flags that carry mission data get no dungeon setup or title here.
		if (flag.missionDetails == null)
		{
			locConfig = SpecialLocations.ConfigForScene(flag.sceneName);
			if (locConfig.Type == LevelProgressType.DungeonDesert ||
			    locConfig.Type == LevelProgressType.DungeonSwamp)
			{
				dungeonBlock.SetActive(true);
				if (locConfig.Type == LevelProgressType.DungeonDesert)
				{
					// The dungeon type is stored in a static field shared with the dungeon game
					// manager and is assigned before the dungeon block is initialised.
					LevelDungeonGameManager.CurrentType = DungeonType.Desert;
				}
				else
				{
					LevelDungeonGameManager.CurrentType = DungeonType.Swamp;
				}
				dungeonBlock.GetComponent<UIDungeon>().Init(this);
				actionButtonLabel.text = Language.Get("General.Enter");
			}
			titleLabel.text = MissionDetails.GetTitle(locConfig.StringId);
		}
	}

	public void OnStart()
	{
		if(isLevelDisallowed)
		{
			AlertManager.ShowAlert(
				Language.Get("Screens:MissionDetails.LowLevelAlert.Title"),
				Language.GetFormatted(
					"Screens:MissionDetails.LowLevelAlert.Text",
					missionDetails.levelRequirements
				)
			);
			return;
		}

		PopUpController.ClosePopUp(false);
		flag.ContinueLoadScene();
	}
}
