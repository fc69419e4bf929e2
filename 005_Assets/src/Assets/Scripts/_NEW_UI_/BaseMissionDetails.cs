/*
 * Base class for the mission details popups. It holds the shared labels, the level flag, the
 * mission data and the special-location config, and lets the popup be closed. Subclasses fill
 * these in Init. OnDestroy re-enables the flag's drag script, which the subclasses' Init disables.
 */
using UnityEngine;
using Common.Types;

public class BaseMissionDetails : MonoBehaviour
{
	public UILabel titleLabel;
	public GameObject startButton;
	public GameObject cancelButton;
	public UIButton strButton;
	public UILabel actionButtonLabel;

	protected LevelFlag flag;
	protected MissionDetails missionDetails;
	protected SpecialLocations.Config locConfig;

	public virtual void Init(LevelFlag flag)
	{
	}

	/// <summary>
	/// True only for the next unfinished level when the current hero is below its level
	/// requirement; e.g. finished level 3, mission 4, requirement 5, hero level 4 gives true.
	/// </summary>
	protected bool isLevelDisallowed
	{
		get
		{
			return missionDetails != null
				&& missionDetails.levelNumber == (short)AccountState.UserInfo.FinishedLevel + 1
				&& AccountState.CurrentHeroLevel < missionDetails.levelRequirements;
		}
	}

	void OnDestroy()
	{
		((Behaviour)flag.dragScript).enabled = true;
	}

	public void OnClose()
	{
		PopUpController.ClosePopUp(false);
	}
}
