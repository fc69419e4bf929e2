using System.Collections.Generic;
using static NPC;
using UnityEngine;

/// <summary>
/// Process screen loading/clossing and controlling header and footers.
/// </summary>
public class ScreenController : MonoBehaviour
{
    /// <summary>
    /// Common header prefab.
    /// </summary>
    public GameObject commonHeaderPrefab;
    /// <summary>
    /// Common header GameObject instance.
    /// </summary>
    private Header headerConfig;

    /// <summary>
    /// Gem Footer prefab.
    /// </summary>
    public GameObject gemFooterPrefab;
    /// <summary>
    /// Legendary footer prefab.
    /// </summary>
    public GameObject legendaryFooterPrefab;
    /// <summary>
    /// Gem Footer GameObject instance
    /// </summary>
    private GemFooter gemFooter;
    /// <summary>
    /// Legendary Footer GameObject instance
    /// </summary>
    private LegendaryFooter legendaryFooter;

    // Single screen controller instance
	static ScreenController instance;

	/// <summary>
	/// Openned screens queue (with depth of 2 for Gem Shop and Gem List)
	/// </summary>
	List<UIScreen> Screens;

	public static CloseCallback closeCallback;

	/// <summary>
	/// Keeps a single controller instance and prepares the screen stack.
	/// </summary>
	void Awake()
	{
		// A second controller destroys its own GameObject and returns before creating a stack, so
		// the first instance keeps the screens, header and footers.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
        
        
		Screens = new List<UIScreen>(2);
        
		instance = this;
	}
    
    /// <summary>
    /// Returns true if screen is showing.
    /// </summary>
	public static bool ScreenShows
	{
		get
		{
			return instance != null && instance.Screens != null && instance.Screens.Count > 0;
		}
	}

	/// <summary>
	/// Get last screen type in a stack.
	/// </summary>
	public static ScreenNames CurrentScreen
	{
		get
		{
			if (instance.Screens.Count == 0)
			{
				return ScreenNames.None;
			}
			return instance.Screens[instance.Screens.Count - 1].screenType;
		}
	}

	public static ScreenNames PreviousScreen
	{
		get
		{
			if (instance.Screens.Count < 2)
			{
				return ScreenNames.None;
			}
			return instance.Screens[instance.Screens.Count - 2].screenType;
		}
	}

	/// <summary>
	/// Removes last screen from a stack and put new screen.
	/// </summary>
	/// <param name="screen">Screen name</param>
	/// <param name="param">Optional parameters transmitting to UIScreen.Open()</param>
	public static GameObject LoadOrReplaceScreen(ScreenNames screen, params object[] param)
	{
		// Closes the top screen first. LoadScreen then hides the screen below, or reuses the
		// existing header if the stack is now empty.
		if (instance.Screens.Count > 0)
		{
			instance.DestroyCurrentScreen(false);
		}
		return LoadScreen(screen, param);
	}

	/// <summary>
	/// Load new screen and put this to a stack.
	/// </summary>
	/// <param name="screen">Screen name</param>
	/// <param name="param">Optional parameters transmitting to UIScreen.Open()</param>
	/// <returns>Loaded screen.</returns>
	public static GameObject LoadScreen(ScreenNames screen, params object[] param)
	{
		AudioListenerFollowTarget.MoveListnerUp(true); 

		PopUpController.HidePopUp();

		GameObject obj = null;

		switch (screen)
		{
			case ScreenNames.WeaponShop:
				obj = (GameObject)Resources.Load("WeaponShop", typeof(GameObject));
				if (param.Length > 0) {
					// param[1] must be a boxed int. A value of 1 hides the crystal chest, and any
					// other value or a missing one shows it. Only param[0] reaches Open.
					if(param.Length > 1 && (int)(param [1]) == 1) {
						GearChestSlot.crystalChestShows = false;
					} else
					{
						GearChestSlot.crystalChestShows = true;
					}
					param = new object[] { param [0] };
				} else {
					// Without params the shop type depends on level: level 7 or more gives 0,
					// level 6 gives 1.
					int shopType = AccountState.MaxCharacterLevel >= 7 ? 0 : 1;
					param = new object[] { shopType };
				}
				break;
			case ScreenNames.AlchemyShop:
				obj = (GameObject)Resources.Load("AlchemyShop", typeof(GameObject));
				break;
			case ScreenNames.Inventory:
				obj = (GameObject)Resources.Load("InventoryHolder", typeof(GameObject));
				break;
			case ScreenNames.Tavern:
				obj = (GameObject)Resources.Load("TavernHolder", typeof(GameObject));
				break;
			case ScreenNames.Quests:
				obj = (GameObject)Resources.Load("QuestScreen", typeof(GameObject));
				break;
			case ScreenNames.ResourceShop:
				obj = (GameObject)Resources.Load("ResourcesShop", typeof(GameObject));
				break;
			case ScreenNames.NPCScreen:
				obj = (GameObject)Resources.Load("NPCScreen", typeof(GameObject));
				break;
			case ScreenNames.Profile:
				obj = (GameObject)Resources.Load("ProfileRoot", typeof(GameObject));
				break;
			case ScreenNames.CraftSelectMenu:
				obj = (GameObject)Resources.Load("CraftSelectMenu", typeof(GameObject));
				break;
			case ScreenNames.Craft:
				obj = (GameObject)Resources.Load("CraftDetails", typeof(GameObject));
				break;
			case ScreenNames.AbilityUnlock:
				obj = (GameObject)Resources.Load("AbilityListScreen", typeof(GameObject));
				break;
			case ScreenNames.AbilityDetails:
				obj = (GameObject)Resources.Load("AbilityDetailsScreen", typeof(GameObject));
				break;
			case ScreenNames.CastleShop:
				obj = (GameObject)Resources.Load("CastleShop", typeof(GameObject));
				break;
			case ScreenNames.RatingMenu:
				obj = (GameObject)Resources.Load("RatingMenu", typeof(GameObject));
				break;
			case ScreenNames.RatingList:
				obj = (GameObject)Resources.Load("RatingList", typeof(GameObject));
				break;
			case ScreenNames.EventsList:
				obj = (GameObject)Resources.Load("EventsList", typeof(GameObject));
				break;
			case ScreenNames.EventDetails:
				obj = (GameObject)Resources.Load("EventDetails", typeof(GameObject));
				break;
			case ScreenNames.ChooseParty:
				obj = (GameObject)Resources.Load("PartyHolder", typeof(GameObject));
				break;
			case ScreenNames.Wings:
				obj = (GameObject)Resources.Load("WingsScreen", typeof(GameObject));
				break;
			case ScreenNames.GemShop:
				obj = (GameObject)Resources.Load("GemShop", typeof(GameObject));
				break;
			case ScreenNames.GemList:
				obj = (GameObject)Resources.Load("GemList", typeof(GameObject));
				break;
			case ScreenNames.CraftGemList:
				// Shares the GemList prefab. Only screenType tells the two apart.
				obj = (GameObject)Resources.Load("GemList", typeof(GameObject));
				break;
			case ScreenNames.ChestItemsList:
				obj = (GameObject)Resources.Load("ChestItemsList", typeof(GameObject));
				break;
			case ScreenNames.LegendaryChestShop:
				obj = (GameObject)Resources.Load("LegendaryShop", typeof(GameObject));
				break;
			case ScreenNames.CrystalShop:
				obj = (GameObject)Resources.Load("CrystalShop", typeof(GameObject));
				break;
			case ScreenNames.FunScrollShop:
				obj = (GameObject)Resources.Load("FunScrollShop", typeof(GameObject));
				break;
			case ScreenNames.CastleWeaponShop:
				obj = (GameObject)Resources.Load("CastleWeaponShop", typeof(GameObject));
				break;
			case ScreenNames.Achievements:
				obj = (GameObject)Resources.Load("Achievements", typeof(GameObject));
				break;
			case ScreenNames.GuardAreanaHolder:
				// For these screens the prefab name is the enum name.
				obj = (GameObject)Resources.Load(ScreenNames.GuardAreanaHolder.ToString(), typeof(GameObject));
				break;
			case ScreenNames.ChooseDefendParty:
				obj = (GameObject)Resources.Load(ScreenNames.ChooseDefendParty.ToString(), typeof(GameObject));
				break;
			case ScreenNames.ArenaDefenderList:
				obj = (GameObject)Resources.Load(ScreenNames.ArenaDefenderList.ToString(), typeof(GameObject));
				break;
			// An unknown screen returns null with nothing pushed, but the audio listener has
			// already moved and the popup is already hidden.
			default:
				return null;
		}
        
		if (UIManager.Instance != null)
		{
			UIManager.Instance.CloseBag();
		}
        
		// Must run before Screens.Add: it hides the screen that is on top now, or creates the
		// header when the stack is empty.
		instance.CommonScreenLoad();
        
		obj = UIManager.AddUIObjectScaled(obj, instance.gameObject) as GameObject;
        
		UIScreen controller = obj.GetComponent<UIScreen>();
		// Set before Init and Open so the screen can read its own type there.
		controller.screenType = screen;
		controller.Init();
		controller.Open(param);
		
        Statistics.AddFlurryEvent("Screen opened", "ScreenName", screen.ToString());
        Statistics.AddScreenOpenEvent(screen);

		controller.ScreenWillAppear();

		// Added before SetupHeader because the back button depends on Count > 1, which must
		// include the new screen.
		instance.Screens.Add(controller);
		instance.SetupHeader(controller);
		instance.SetupFooter(controller);

		// Multitouch stays off while any screen is open. Only Close turns it back on.
		Input.multiTouchEnabled = false;
		
		return obj;
	}

	/// <summary>
	/// Destroy last screen, load and put a Common Header
	/// </summary>
	private void CommonScreenLoad()
	{
		if (Screens.Count == 0)
		{
			if (headerConfig == null)
			{
				if (commonHeaderPrefab == null)
				{
					commonHeaderPrefab = Resources.Load("CommonHeader") as GameObject;
				}
				// The header is created once, for the first screen, and later screens reuse it.
				headerConfig = UIManager.AddUIObjectScaled(commonHeaderPrefab, gameObject).GetComponent<Header>();
			}
		}
		else
		{
			Screens[Screens.Count-1].ScreenWillDisappear();
			Screens[Screens.Count - 1].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Screen close callback
	/// </summary>
	private void InstanceBack()
	{
		DestroyCurrentScreen(true);
        if (Screens.Count > 0)
        {
            // The restored screen gets ScreenWillAppear, then activation, then ScreenRestored, in
            // that order.
            Screens[Screens.Count - 1].ScreenWillAppear();
            Screens[Screens.Count - 1].gameObject.SetActive(true);
            Screens[Screens.Count - 1].ScreenRestored();
            SetupHeader(Screens[Screens.Count - 1]);
            SetupFooter(Screens[Screens.Count - 1]);
        }
        else
        {
            SetupFooter(null);
            DestroyHeader();
        }
	}

	/// <summary>
	/// Removes last screen from a stack and destroys this.
	/// </summary>
	private void DestroyCurrentScreen(bool playSFX)
	{
		Screens[Screens.Count - 1].CloseScreen();
		Screens.RemoveAt(Screens.Count - 1);
	}

	/// <summary>
	/// Destroys common header GameObject.
	/// </summary>
	private void DestroyHeader()
	{
		if (headerConfig != null)
		{
			Destroy(headerConfig.gameObject);
		}
		headerConfig = null;
        
        if (HomeTutorialScript.IsActive) HomeTutorialScript.Instance.OnCloseScreen();
    }

	/// <summary>
	/// Closes current screen or returns from control to screen.
	/// </summary>
	public static bool Back()
	{
	    if (instance == null)
	        return false;

		if (instance.Screens.Count == 0)
		{
			return false;
		}

		// The last screen goes through Close, so the listener, multitouch and closeCallback are
		// reset. Otherwise only the top screen is popped.
		if (instance.Screens.Count == 1)
		{
			Close();
		}
		else
		{
			instance.InstanceBack();
		}
		return true;
	}

	public static bool ProcessEscapeAction()
	{
		// During a tutorial, escape counts as handled but closes nothing.
		if (HomeTutorialScript.IsActive || CraftTutorialScript.IsActive)
		{
			return true;
		}
		return Back();
	}

	/// <summary>
	/// Level was loaded callback. Closes all screens.
	/// </summary>
	void OnLevelWasLoaded(int lvl)
	{
		// Unlike Close, this leaves the audio listener, multitouch, UIManager and closeCallback
		// untouched.
		InstanceClose();
	}

	/// <summary>
	/// Closes all screens and destroys its.
	/// </summary>
	private void InstanceClose()
	{
		// The header is destroyed even when no screen is open.
		DestroyHeader();

		if (Screens == null || Screens.Count == 0)
		{
			return;
		}

		// Screens close from the top down.
		for (int i = Screens.Count-1; i >= 0; i--)
		{
			Screens[i].CloseScreen();
		}
		Screens.Clear();

		SetupFooter(null);
	}

	/// <summary>
	/// Close all opened screens.
	/// </summary>
	public static void Close()
	{
	    // On an empty stack nothing happens, so closeCallback fires only if a screen was open.
	    if (instance.Screens.Count == 0)
	        return;

		AudioListenerFollowTarget.MoveListnerUp(false);
		Input.multiTouchEnabled = true;

		instance.InstanceClose();
        UIManager.Instance.HideScreen();

        // Fires after all screens are closed and UIManager has hidden the screen.
        if (closeCallback != null) closeCallback();
	}

	/// <summary>
	/// Installs header title and back button visibility.
	/// </summary>
	/// <param name="screen">Openned screen</param>
	private void SetupHeader(UIScreen screen)
	{
		// Needs headerConfig, which CommonScreenLoad creates when the stack is empty.
		headerConfig.titleLabel.text = screen.title;
		headerConfig.backButton.gameObject.SetActive(Screens.Count > 1);
	}

	/// <summary>
	/// Installs footer visibility or hide footers.
	/// </summary>
	/// <param name="screen">Openned screen</param>
	private void SetupFooter(UIScreen screen)
	{
		if (screen != null)
		{
			Common.Types.NpcType npcType = Common.Types.NpcType.None;
			if (screen is NPCScreenUI) {
				npcType = (screen as NPCScreenUI).npcType;
			}
			// NPC screens of these types have screenType overwritten for good, so CurrentScreen
			// then reports CraftSelectMenu or LegendaryChestShop instead of NPCScreen, and their
			// footer follows.
			if (npcType == Common.Types.NpcType.WeaponUpgrade)
			{
				screen.screenType = ScreenNames.CraftSelectMenu;
			} else if (npcType == Common.Types.NpcType.LegendaryVendor)
			{
				screen.screenType = ScreenNames.LegendaryChestShop;
			}
			
			switch (screen.screenType)
			{
				case ScreenNames.GemShop:
				case ScreenNames.GemList:
				case ScreenNames.CraftSelectMenu:
					// Footers are created lazily and reused. Any other screen type destroys both.
					if (gemFooter == null)
					{
						gemFooter = UIManager.AddUIObjectScaled(gemFooterPrefab, gameObject).GetComponent<GemFooter>();
					}
					gemFooter.OnScreenAppear(screen.screenType);
					break;
				case ScreenNames.LegendaryChestShop:
					if (legendaryFooter == null)
					{
						legendaryFooter = UIManager.AddUIObjectScaled(legendaryFooterPrefab, gameObject).GetComponent<LegendaryFooter>();
					}
					legendaryFooter.OnScreenAppear(screen.screenType);
					break;
				default:
					ClearFooters();
					break;
			}
		}
		else
		{
			ClearFooters();
		}
	}

	/// <summary>
	/// Destroys footers GameObject.
	/// </summary>
	private void ClearFooters()
	{
		if (gemFooter != null)
		{
			Destroy(gemFooter.gameObject);
			gemFooter = null;
		}
		if (legendaryFooter != null)
		{
			Destroy(legendaryFooter.gameObject);
			legendaryFooter = null;
		}
	}

	/// <summary>
	/// Application goes to reserve. Appear current screen after wakeup (movies complete).
	/// </summary>
	private void OnApplicationPause(bool sleep)
	{
		// On resume only the top screen is told to appear. Hidden screens below are not.
		if (!sleep && Screens != null && Screens.Count > 0)
		{
			Screens[Screens.Count - 1].ScreenWillAppear();
		}
	}
}
