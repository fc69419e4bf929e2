/*
 * Runs the smithing (craft) tutorial as a scene singleton driven by a PlayMaker state machine on
 * the same object. The static members decide whether the tutorial may start, and can mark it
 * skipped when the hero lacks the tutorial gem. StartTutorial must run first: it sets the started
 * flag, gives the machine the hero and both party units, finds the WeaponUpgrade NPC, registers
 * the smith dialog and only then enables the machine. Afterwards, screen callbacks move a lazily
 * built overlay from step to step, and OnCraft records completion.
 */
using UnityEngine;
using System;
using Common.Collections;
using Epic.Data.Common.QuestModel;

public class CraftTutorialScript : MonoBehaviour
{
	public const Common.Types.BaseItemType TutorialGem = Common.Types.BaseItemType.GemTutorial;

	public DialogLibrary dialogLibrary;

	private PlayMakerFSM playMakerFSM;
	private CraftTutorialGUI tutorialGUI;

	private NPC smithNPC;
	/// <summary>
	/// Set only by StartTutorial; IsActive and CanStart read it through the static instance.
	/// </summary>
	private bool started = false;

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so a second instance's Awake replaces the first.
	/// </summary>
	private static CraftTutorialScript instance = null;
	public static CraftTutorialScript Instance
	{
		get
		{
			return instance;
		}
	}

	public static bool IsActive
	{
		get
		{			
			return (instance != null && instance.started);
		}
	}

	public static bool CanStart
	{
		get
		{
			// All three conditions must hold: the tutorial is not recorded as done, the
			// WeaponUpgrade NPC feature is allowed, and the hero still has the tutorial gem.
			bool result = !Completed && FeaturesPermission.Allow(Common.Types.NpcType.WeaponUpgrade);

			// Side effect: if the tutorial could run but the gem is gone, reading CanStart marks
			// it done and syncs to the server, so every later read returns false through
			// Completed.
			if(result && !HaveTutorialGem)
			{
				Skip();
				return false;
			}

			return result && instance != null && !instance.started;
		}
	}

	public static bool Completed
	{
		get
		{
			return AccountState.Progress.CraftTutorial;
		}
	}

	private static bool HaveTutorialGem
	{
		get
		{			
			return AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId((int)TutorialGem) > 0;
		}
	}

	public static void Skip()
	{
		AccountState.Progress.CraftTutorial = true;
		AccountState.Progress.SynchronizeWithServer();
	}

	private CraftTutorialGUI GetTutorialGUI()
	{
		// Built on first use from the Resources prefab and attached under the alert camera. The -8
		// local z offset applies once, at creation.
		if(tutorialGUI == null)
		{
			var go = UIManager.AddUIObjectScaled((GameObject)Resources.Load("CraftTutorialGUI", typeof(GameObject)), AlertManager.GetAlertCamera().gameObject);
			go.transform.localPosition += new Vector3(0, 0, -8);
			tutorialGUI = go.GetComponent<CraftTutorialGUI>();
		}
		return tutorialGUI;
	}

	#region Method class unity3d
	
	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		instance = null;
		if(tutorialGUI != null)
		{
			Destroy(tutorialGUI.gameObject);
		}
	}
	
	#endregion

	#region Method that called automatically

	private void TutorialFinished()
	{
		// Sets the progress flag without syncing. Destroying the object then triggers OnDestroy,
		// which clears the instance and removes the overlay.
		AccountState.Progress.CraftTutorial = true;
		Destroy(gameObject);
	}

	#endregion

	#region Methods to call by message
	public void StartTutorial()
	{
		started = true;

		Statistics.AddFlurryEvent("CraftTutorial.Step.Start");

		playMakerFSM = gameObject.GetComponent<PlayMakerFSM>();

		playMakerFSM.FsmVariables.GetFsmObject("HeroUnit").Value = Hero.Unit;
		playMakerFSM.FsmVariables.GetFsmObject("Buddy1Unit").Value = Hero.party[0].unit;
		playMakerFSM.FsmVariables.GetFsmObject("Buddy2Unit").Value = Hero.party[1].unit;
		
		// Takes the first non-null NPC of type WeaponUpgrade; later matches are ignored.
		foreach(var npc in InfoGameManager.current.npcList)
		{
			if(npc != null && npc.npcType == Common.Types.NpcType.WeaponUpgrade)
			{
				smithNPC = npc;
				break;
			}
		}
		
		// Returning here leaves started true and the state machine disabled, so IsActive reports
		// true while nothing advances.
		if(smithNPC == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find WeaponUpgrade NPC.");
			return;
		}
		
		// Phrase speaker indices refer to this talker array: 0 is the hero and 1 is the smith's
		// dialog panel.
		dialogLibrary.Add("SmithDialog", new DialogLibrary.Item(
			new GameObject[]
			{
				Hero.Unit.gameObject, 
				smithNPC.GetComponentInChildren<NPCSignPanel>().DialogPanel.gameObject
			},
			new Dialog2.Phrase[]
			{
				new Dialog2.Phrase(0, "NPC:Craft.Tutorial.0", 0, new DialogAction[]
				{
					Hero.Unit.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(1, "NPC:Craft.Tutorial.1", 0, new DialogAction[]
				{
					smithNPC.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(1, "NPC:Craft.Tutorial.2", 0),
				
				new Dialog2.Phrase(0, "NPC:Craft.Tutorial.3", 0),
				
				new Dialog2.Phrase(0, "NPC:Craft.Tutorial.4", 0),

				new Dialog2.Phrase(1, "NPC:Craft.Tutorial.5", 0),
			})
		);
		
		// Enabled last, so the machine only runs once its unit variables and the SmithDialog entry
		// exist.
		playMakerFSM.enabled = true;
	}

	public void NPCScreenOpen()
	{
		Statistics.AddFlurryEvent("CraftTutorial.Step.ScreenOpen");

		ScreenController.LoadScreen(NPC.ScreenNames.NPCScreen, smithNPC);
		GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.NPCButton);
	}

	public void OnCraftTabOpen(CraftSelectScreen.ItemType craftItemType)
	{
		// Armor is the tutorial's target tab. Any other tab makes the overlay point at the armor
		// tab instead of an item.
		if (craftItemType == CraftSelectScreen.ItemType.Armor)
		{
			GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.CraftFirstItem);
		}
		else
		{
			GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.CraftArmorTab);
		}
	}

	public void OnCraftGemSelected(InvGameItem selectedGemItem)
	{
		// A null selection means no gem is chosen yet, so the overlay points back at the
		// gem-select button. Otherwise it moves on to the upgrade button.
		if (selectedGemItem == null) 
		{
			GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.CraftGemSelectButton);
		}
		else 
		{
			GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.CraftUpgradeButton);
		}
	}

	public void OnGemScreenOpen()
	{
		GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.GemFirstItem);
	}

	public void OnCraft()
	{
		GetTutorialGUI().Hide();
		playMakerFSM.Fsm.Event("OnCraft");
		// Completion is recorded and synced here, before the state machine's own TutorialFinished
		// path destroys the object.
		AccountState.Progress.CraftTutorial = true;
		AccountState.Progress.SynchronizeWithServer();

		Statistics.AddFlurryEvent("CraftTutorial.Step.Finish");
	}

	public void OnCraftFail()
	{
		// After a failed craft the overlay returns to the upgrade button, so the player can try
		// again.
		GetTutorialGUI().ShowArea(CraftTutorialGUI.AreaType.CraftUpgradeButton);
	}
	
	#endregion	
}
