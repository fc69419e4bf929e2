/*
 * Details popup for an ordinary mission. It shows title, description, objective or level
 * requirement, the enemies and recommended scrolls for the level, and start buttons. Solo mode is
 * offered only for missions the player has already finished, and only once the heroic-mode
 * tutorial is passed or level 4 is finished. Both start buttons set the solo flag on the account
 * state and then share the level check and scene load in CommonStart.
 */
using UnityEngine;

using Common.Models.StorageModels.GridStorageItems;
using System.Collections.Generic;
using Common.Types;
using Com.Ericmagnuson.Unity;
using Obravel.Logger;
using PelviMex.Xbox;
using Obravel;
using Common;

public class MissionDetailsController : BaseMissionDetails
{

	public UILabel detailsText;
	public UILabel objectiveLabel;
	public UILabel objectiveCaption;
	public EmoticonsLabel expLabel;
	public GameObject enemiesPanel;
	public GameObject enemyPrefab;
	public GameObject scrollsPanel;
	public GameObject scrollPrefab;
	public GameObject soloBlock;
	public override void Init(LevelFlag flag)
	{
		((Behaviour)flag.dragScript).enabled = false;
		this.flag = flag;
		this.missionDetails = flag.missionDetails;

		// e.g. finished level 5 and mission 3: solo is enabled because 5 ≥ 3 and 5 ≥ 4; with
		// finished level 2 and mission 2, only a passed tutorial enables it.
		bool soloEnabled = (short)AccountState.UserInfo.FinishedLevel >= flag.missionDetails.levelNumber 
			&& ( TutorialScroll.IsTutorialPassed(ScrollTutorials.HeroicMode) || (short)AccountState.UserInfo.FinishedLevel >= 4);
		soloBlock.SetActive(soloEnabled);
		cancelButton.SetActive(!soloEnabled);
		actionButtonLabel.text = Language.Get("General.Start");

		titleLabel.text = missionDetails.Title;
		detailsText.text = missionDetails.Description;

		// When the hero is too low for this next mission, the objective slot shows the requirement
		// in red.
		if (isLevelDisallowed)
		{
			objectiveLabel.text = Language.GetFormatted("Screens:MissionDetails.RequirementsValue", missionDetails.levelRequirements);
			objectiveLabel.color = new Color(247f / 255f, 80f / 255f, 71f / 255f, 1);
			objectiveCaption.text = Language.Get("Screens:MissionDetails.Requirements");

		}
		else
		{
			objectiveLabel.text = missionDetails.Objective;
			objectiveCaption.text = Language.Get("Screens:MissionDetails.Objective");
		}


		// Clears enemies left from an earlier Init so the grid does not accumulate entries.
		AnimationHelper.ClearChildren(enemiesPanel.transform);
		Dictionary<MobType, LocationsMobsGRSI> store = Common.Helpers.FinishLevelHelper.GetMobs((LevelProgressType)missionDetails.levelNumber);
		foreach (var kvp in store)
		{
			// Pylons and the three trap types are not listed as enemies.
			if (kvp.Key != MobType.Pilon && 
				kvp.Key != MobType.InteractionTrap &&
				kvp.Key != MobType.StaticTrap &&
				kvp.Key != MobType.DynamicTrap)
			{
				GameObject enemy = NGUITools.AddChild(enemiesPanel, enemyPrefab);
				enemy.GetComponent<MissionEnemyController>().Init(missionDetails, kvp.Key);
			}
		}
		enemiesPanel.GetComponent<UIGrid>().Reposition();

		short[] scrollsSet = Common.Helpers.FinishLevelHelper.GetRecommendedScrolls((LevelProgressType)missionDetails.levelNumber);
		if (scrollsSet != null && scrollsSet.Length > 0)
		{
			int index = 0;
			foreach (short scrollId in scrollsSet)
			{
				GameObject tutorialScrollItem = UIManager.AddUIObjectScaled(scrollPrefab, scrollsPanel);
				// Prefixes a zero-padded index ("000.", "001.", …) so the items keep the set's
				// order when the grid orders its children by name.
				tutorialScrollItem.name = string.Format("{0:D3}.{1}", index++, tutorialScrollItem.name);
				tutorialScrollItem.GetComponent<UIQuestRewardItem>().Set(new InvGameItem(scrollId));
			}
			scrollsPanel.GetComponent<UIGrid>().Reposition();
		}
	}

	/// <summary>
	/// Compares the enemy types in the mission's list with the mobs stored for the level and logs
	/// each type found in only one of them. Matching types are removed from both lists; the index
	/// advances only on a miss. Grid {A,B,C} and list {B,D} leave A and C logged as store and D as
	/// local.
	/// </summary>
	void CheckMapMob(List<MissionDetails.EnemyDetails> list, LevelProgressType type)
	{
		List<MobType> localStore = new List<MobType>();
		foreach (var enemyDetails in list)
		{
			// Traps are skipped on the list side; pylons are not, so a pylon in the list shows up
			// as a difference if the store lacks it.
			if (!localStore.Contains(enemyDetails.type) &&
				enemyDetails.type != MobType.InteractionTrap &&
				enemyDetails.type != MobType.StaticTrap &&
				enemyDetails.type != MobType.DynamicTrap)
			{
				localStore.Add(enemyDetails.type);
			}
		}
		List<MobType> gridStore = new List<MobType>();
		Dictionary<MobType, LocationsMobsGRSI> store = Common.Helpers.FinishLevelHelper.GetMobs(type);
		foreach (var kvp in store)
		{
			if (!gridStore.Contains(kvp.Key))
			{
				gridStore.Add(kvp.Key);
			}
		}

		int count = Mathf.Max(gridStore.Count, localStore.Count);
		int index = 0;
		for (; count > 0; count--)
		{
			if (index >= gridStore.Count)
				break;

			if (localStore.Contains(gridStore[index]))
			{
				localStore.Remove(gridStore[index]);
				gridStore.RemoveAt(index);
			}
			else
			{
				index++;
			}
		}
		foreach (var type1 in gridStore)
		{
			Log.e("store :{1} {0}", type1, type);
		}
		foreach (var type1 in localStore)
		{
			Log.e("local :{1} {0}", type1, type);
		}
	}

	public void OnStart()
	{
		// The solo flag is set before the level check, so it changes even when the start is then
		// refused.
		AccountState.EnabledSoloMode = false;
		CommonStart();
	}

	public void OnStartSolo()
	{
		AccountState.EnabledSoloMode = true;
		CommonStart();
	}

	void CommonStart()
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
