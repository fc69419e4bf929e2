/*
 * Runs the village (home) tutorial as a scene singleton, with a PlayMaker state machine sequencing
 * four saved steps: arrival dialog, purchase, inventory and teleport. Awake prepares the account
 * for the purchase step, gives the machine the hero and party units, and registers three dialogs.
 * Shop and inventory callbacks then point a lazily built overlay at the next control, based on
 * what the hero owns. Step handlers save each flag and recompute completed; until that is true,
 * Update keeps sending InterruptTutorial whenever TotallyCompleted holds. TutorialFinished opens
 * the teleport, routes a NextMission quest and destroys the object.
 */
using UnityEngine;
using System;
using Common.Collections;
using Epic.Data.Common.QuestModel;

public class HomeTutorialScript : MonoBehaviour
{
	/// <summary>
	/// Base item id that both HeroHasScroll and HeroHasScrollEquipped look for.
	/// </summary>
	public const int neededScrollID = 37;

	public Teleport teleport;
	public DialogLibrary dialogLibrary;

	private PlayMakerFSM playMakerFSM;
	private HomeTutorialGUI tutorialGUI;
	
	/// <summary>
	/// Set only while OnJoinedRoom closes the screen, so that OnCloseScreen skips sending
	/// OnScreenClose if it runs during that close.
	/// </summary>
	private bool restarting = false;
	private bool completed = false;

	/// <summary>
	/// True from Awake until BoughtScroll while the purchase step is unfinished. During that time
	/// HeroHasScroll reports false even when the scroll is in the inventory.
	/// </summary>
	private bool _shouldCheatScroll = false;

	private static HomeTutorialScript instance = null;
	public static HomeTutorialScript Instance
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
			return instance != null;
		}
	}

	public static bool TotallyCompleted
	{
		get
		{
			// If the home flag is unset but FinishedLevel, cast to short, is above -1 (for example
			// 0), the tutorial is force-skipped, and true is returned regardless of the step
			// flags.
			if(!AccountState.Progress.HomeTutorial && (short)AccountState.UserInfo.FinishedLevel > -1)
			{
				Skip();
				return true;
			}

			return IsArrivalCompleted() && IsPurchaseCompleted() && IsInventoryCompleted() && IsTeleportCompleted();
		}
	}

	public static bool IsArrivalCompleted()
	{
		return AccountState.Progress.HomeTutorialArrivalDialog;
	}

	public static bool IsPurchaseCompleted()
	{
		return AccountState.Progress.HomeTutorialPurchase;
	}

	public static bool IsInventoryCompleted()
	{
		return AccountState.Progress.HomeTutorialInventory;
	}

	public static bool IsTeleportCompleted()
	{
		return AccountState.Progress.HomeTutorialTeleport;
	}
	
	/// <summary>
	/// Sets the main flag and all four step flags, then syncs, so TotallyCompleted and every
	/// Is*Completed return true afterwards.
	/// </summary>
	public static void Skip()
	{
		AccountState.Progress.HomeTutorial = true;
		AccountState.Progress.HomeTutorialArrivalDialog = true;
		AccountState.Progress.HomeTutorialPurchase = true;
		AccountState.Progress.HomeTutorialInventory = true;
		AccountState.Progress.HomeTutorialTeleport = true;
		AccountState.Progress.SynchronizeWithServer();
	}

	public bool ArrivalCompleted
	{
		get
		{
			return IsArrivalCompleted();
		}
	}

	public bool PurchaseCompleted
	{
		get
		{
			return IsPurchaseCompleted();
		}
	}
	
	public bool InventoryCompleted
	{
		get
		{			
			return IsInventoryCompleted();
		}
	}
	
	public bool TeleportCompleted
	{
		get
		{		
			return IsTeleportCompleted();
		}
	}

	public void BoughtScroll()
	{
		_shouldCheatScroll = false;
	}

	#region Method class unity3d

	private void OnDestroy()
	{
		// Clears the flag Awake set, so the main UI stops treating the home tutorial as showing.
		MainUIElement.HomeTutorialShows = false;
		instance = null;

		if(tutorialGUI != null)
		{
			Destroy(tutorialGUI.gameObject);
		}
	}

	private void Awake()
	{
		instance = this;
		MainUIElement.HomeTutorialShows = true;

		// Until the purchase step is done, a potion count of exactly 6 drops to 1, and the first
		// funds value is set to 2500 while Crystal and Teeth are kept.
		if(PurchaseCompleted == false)
		{
			if((int)AccountState.UserInfo.HealthPotions == 6)
			{
				AccountState.UserInfo.HealthPotions = 1;
			}

			AccountState.UserInfo.Funds = new Common.Types.Funds(2500, AccountState.UserInfo.Funds.Crystal, AccountState.UserInfo.Funds.Teeth);
		}

		_shouldCheatScroll = PurchaseCompleted == false;

		playMakerFSM = gameObject.GetComponent<PlayMakerFSM>();

		playMakerFSM.FsmVariables.GetFsmObject("HeroUnit").Value = Hero.Unit;
		playMakerFSM.FsmVariables.GetFsmObject("Buddy1Unit").Value = Hero.party[0].unit;
		playMakerFSM.FsmVariables.GetFsmObject("Buddy2Unit").Value = Hero.party[1].unit;

		NPC mage = null;
		NPC scrollSaler = null;
		// There is no break, so the last matching Mage and the last matching ScrollTrader in the
		// list win.
		foreach(var npc in InfoGameManager.current.npcList)
		{
			if(npc == null)
			{
				continue;
			}
			else if(npc.npcType == Common.Types.NpcType.Mage)
			{
				mage = npc;
			}
			else if(npc.npcType == Common.Types.NpcType.ScrollTrader)
			{
				scrollSaler = npc;
			}
		}

		
		// An early return here leaves the machine variables set but no dialogs registered.
		if(mage == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find Mage NPC at Home Tutorial.");
			return;
		}
		
		if(scrollSaler == null)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find ScrollTrader NPC at Home Tutorial.");
			return;
		}
		
		// Speaker indices follow the talker array: 0 is the hero, 1 is the mage's panel and 2 is
		// the first party member.
		dialogLibrary.Add("Tutorial.Arrival", new DialogLibrary.Item(
			new GameObject[]
			{
				Hero.Unit.gameObject, 
				mage.GetComponentInChildren<NPCSignPanel>().DialogPanel.gameObject, 
				Hero.party[0].gameObject
			},
			new Dialog2.Phrase[]
			{
				new Dialog2.Phrase(0, "NPC:Home.Tutorial.Arrival.0", 0, new DialogAction[]
				{
					Hero.Unit.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(1, "NPC:Home.Tutorial.Arrival.1", 0, new DialogAction[]
				{
					mage.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(0, "NPC:Home.Tutorial.Arrival.2", 0),
				
				new Dialog2.Phrase(1, "NPC:Home.Tutorial.Arrival.3", 0),
				
				new Dialog2.Phrase(2, "NPC:Home.Tutorial.Arrival.4", 0, new DialogAction[]
				{
					Hero.party[0].unit.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(1, "NPC:Home.Tutorial.Arrival.5", 0),

				new Dialog2.Phrase(1, "NPC:Home.Tutorial.Arrival.6", 0)
			})
		);
		
		dialogLibrary.Add("Tutorial.MerchantThanks", new DialogLibrary.Item(
			new GameObject[]
			{
				scrollSaler.GetComponentInChildren<NPCSignPanel>().DialogPanel.gameObject
			},
			new Dialog2.Phrase[]
			{
				new Dialog2.Phrase(0, "NPC:Home.Tutorial.MerchantThanks.0", 0, new DialogAction[]
				{
					scrollSaler.PlaySoundAction("SpeechSFX")
				})
			})
		);
		
		dialogLibrary.Add("Tutorial.UsingScroll", new DialogLibrary.Item(
			new GameObject[]
			{
				Hero.Unit.gameObject, 
				Hero.party[0].gameObject,
				Hero.party[1].gameObject
			},
			new Dialog2.Phrase[]
			{
				new Dialog2.Phrase(0, "NPC:Home.Tutorial.UsingScroll.0", 0, new DialogAction[]
				{
					Hero.Unit.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(1, "NPC:Home.Tutorial.UsingScroll.1", 0, new DialogAction[]
				{
					Hero.party[0].unit.PlaySoundAction("SpeechSFX")
				}),
				
				new Dialog2.Phrase(2, "NPC:Home.Tutorial.UsingScroll.2", 0, new DialogAction[]
				{
					Hero.party[1].unit.PlaySoundAction("SpeechSFX")
				})
			})
		);
	}

	private void Update()
	{
		// Once CheckIfComplete has stored true, polling stops; before that, InterruptTutorial is
		// sent on each frame where TotallyCompleted holds.
		if(completed)
		{
			return;
		}

		if(TotallyCompleted)
		{
			playMakerFSM.Fsm.Event("InterruptTutorial");
		}
	}

	#endregion

	#region Method that called automatically

	void OnJoinedRoom()
	{
		if(completed)
		{
			return;
		}

		// Brackets the close so that OnCloseScreen does not send OnScreenClose on top of the
		// RestartTutorial event.
		restarting = true;
		ScreenController.Close();
		playMakerFSM.Fsm.Event("RestartTutorial");
		restarting = false;
	}

	private void CheckIfComplete()
	{
		completed = TotallyCompleted;
	}

	/// <summary>
	/// Of the four step handlers, only this one also sets the main HomeTutorial flag and syncs. The
	/// purchase, inventory and teleport handlers only set their own flags.
	/// </summary>
	private void TutorialArrivalFinished()
	{
		Statistics.AddFlurryEvent("VillageTutorial.Step.Mage");
		AccountState.Progress.HomeTutorial = true;
		AccountState.Progress.HomeTutorialArrivalDialog = true;
		AccountState.Progress.SynchronizeWithServer();
		CheckIfComplete();
	}

	private void TutorialPurchaseFinished()
	{
		Statistics.AddFlurryEvent("VillageTutorial.Step.Buy");
		AccountState.Progress.HomeTutorialPurchase = true;
		CheckIfComplete();
	}

	private void TutorialInventoryFinished()
	{
		Statistics.AddFlurryEvent("VillageTutorial.Step.Inventory");
		AccountState.Progress.HomeTutorialInventory = true;
		CheckIfComplete();
	}

	private void TutorialTeleportFinished()
	{
		Statistics.AddFlurryEvent("VillageTutorial.Step.Teleport");
		AccountState.Progress.HomeTutorialTeleport = true;
		CheckIfComplete();
	}

	private void OpenBag()
	{
		UIManager.Instance.OpenBag();
	}

	private void TutorialFinished()
	{	
		// Enables the teleport's collider, which is what lets the hero use it.
		teleport.collider.enabled = true;
		
		// The break means at most one NextMission quest, the first one found, is routed.
		foreach(var quest in AccountState.FindQuestsOfType<NextMissionQuestModel>(Common.Types.QuestType.NextMission))
		{
			QuestRouter.Instance.RouteQuest(quest);
			break;
		}
		
		Destroy(gameObject);
	}

	#endregion

	#region Methods to call by message

	private HomeTutorialGUI GetTutorialGUI()
	{
		if(tutorialGUI == null)
		{
			var go = UIManager.AddUIObjectScaled((GameObject)Resources.Load("HomeTutorialGUI", typeof(GameObject)), AlertManager.GetAlertCamera().gameObject);
			go.transform.localPosition += new Vector3(0, 0, -8);
			tutorialGUI = go.GetComponent<HomeTutorialGUI>();
		}
		return tutorialGUI;
	}

	public void NPCScreenOpen(GameObject npc)
	{
		ScreenController.LoadScreen(NPC.ScreenNames.NPCScreen, npc.GetComponent<NPC>());
		GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.NPCButton);
	}

	public void OnBeforeBuyItem()
	{
		GetTutorialGUI().Hide();	
	}

	/// <summary>
	/// Re-evaluates the shop hints for the last opened tab, because a purchase can change the
	/// ownership checks.
	/// </summary>
	public void OnItemBought(int id16)
	{
		OnShopTabOpen(null);
	}

	public bool HeroHasHealthPotions
	{
		get
		{
			// Counts above 1 only, which matches Awake lowering 6 potions to 1: one potion counts
			// as none, and buying one more (2) counts.
			return (int)AccountState.UserInfo.HealthPotions > 1;
		}
	}
	
	public bool HeroHasScroll
	{
		get
		{
			foreach (var item in AccountState.CurrentHero.HeroInventory.Items)
			{
				if (item.baseItemID == neededScrollID)
				{					
					// Evaluates to !_shouldCheatScroll, so it returns false until BoughtScroll
					// runs.
					return true && !_shouldCheatScroll;
				}
			}

			return false;
		}
	}
	
	private bool HeroHasScrollEquipped
	{
		get
		{
			foreach (var item in AccountState.CurrentHero.HeroInventory.Equiped)
			{
				if (item.baseItemID == neededScrollID)
				{					
					return true;
				}
			}
			
			return false;
		}
	}

	public void InventoryOpen()
	{
		ScreenController.LoadScreen(NPC.ScreenNames.Inventory);

		if (HeroHasScrollEquipped)
		{
			GetTutorialGUI().Hide();
		}
		else
		{
			GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.InventoryScrollsTab);
		}
	}

	/// <summary>
	/// Static, so the remembered tab outlives this instance and carries over to the next one.
	/// </summary>
	private static Common.Types.SlotType lastShopTab = default(Common.Types.SlotType);
	public void OnShopTabOpen(Common.Types.SlotType? typeObj)
	{
		// A null argument reuses the last tab seen. The first call with null uses the enum's
		// default value.
		var type = typeObj ?? lastShopTab;
		lastShopTab = type;

		// Potions are checked before the scroll. For example, with enough potions but no scroll,
		// opening the Scroll tab points at the third item, and any other tab points at the scrolls
		// tab.
		if (HeroHasHealthPotions && HeroHasScroll)
		{
			GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.CloseScreen);
		}
		else if (!HeroHasHealthPotions)
		{
			if(type == Common.Types.SlotType.HealthPotion)
			{
				GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.ShopSecondItem);
			}
			else
			{
				GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.ShopPotionsTab);
			}
		}
		else if (!HeroHasScroll)
		{
			if(type == Common.Types.SlotType.Scroll)
			{
				GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.ShopThirdItem);
			}
			else
			{
				GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.ShopScrollsTab);
			}
		}
	}

	private static Common.Types.SlotType lastInventoryTab = default(Common.Types.SlotType);
	public void OnInventoryTabOpen(Common.Types.SlotType? typeObj)
	{
		// The same null-reuse rule as the shop tab, with a separate static memory.
		var type = typeObj ?? lastInventoryTab;
		lastInventoryTab = type;

		// An equipped scroll ends the step, so the overlay points at closing the screen. Otherwise
		// it leads to the scrolls tab, then to its first item.
		if (HeroHasScrollEquipped)
		{
			GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.CloseScreen);			
		}
		else if (type != Common.Types.SlotType.Scroll)
		{
			GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.InventoryScrollsTab);
		}
		else
		{
			GetTutorialGUI().ShowArea(HomeTutorialGUI.AreaType.InventoryFirstItem);
		}
	}

	public void OnInventoryEquip(InvGameItem item)
	{
		OnInventoryTabOpen(null);
	}

	public void OnCloseScreen()
	{
		GetTutorialGUI().Hide();

		// While OnJoinedRoom is restarting, the overlay is hidden but no event is sent.
		if (!restarting)
		{
			playMakerFSM.Fsm.Event("OnScreenClose");
		}
	}
	
	#endregion	
}
