/*
 * Drives the main game HUD: it builds hero avatars, buff icons and special-ability buttons under
 * their grids, keeps the promotion and arena buttons' visibility and blinking current, and runs a
 * one-target tutorial pointer. Special buttons live in a dictionary keyed by SpecialID;
 * SetSpecials rebuilds it, and the activate, lookup and lock methods read it. Confirmation dialogs
 * gate the progress reset and the level cheats, and a cheat stores its level delta in a field
 * before sending so the response handlers can use it. Status blocks are loaded from Resources on
 * first use, and some are registered with the UIToggle so the hide-UI button covers them.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Common.Constants;
using Common.Helpers;
using Common.Quests;
using Common.TableData;
using Common.Operations.RequestAndResponse;
using Common;

public class MainUI : MonoBehaviour
{
    public GameObject pauseButton;
    public PauseButton oldPause;
    public CoolDownButton heathButtonCooldown;
    public CoolDownButton manaButtonCooldown;
    public GameObject abilitiesBlock;
    public UIProgressBar levelProgressBar;
    public UIGrid avatarsAnchor;
    public GameObject avatarPrefab;
    [SerializeField] UIGrid buffsAnchor;
    [SerializeField] GameObject buffPrefab;
    /// <summary>
    /// Widgets for the buffs on screen, kept in step with buffsAnchor's children by AddBuff and
    /// RemoveBuff.
    /// </summary>
    [SerializeField] List<BuffUIStats> buffStats;
    public GameObject specialButtonPrefab;
    public GameObject lockButtonPrefab;
    public GameObject bagBlock;
    public BagButton bagButton;
    private DragonBlock dragonStatusBlock;
    private InfinityTowerBlock infinityTowerBlock;

    /// <summary>
    /// Maps each special's id to its button; filled only by SetSpecials, so duplicate ids in one
    /// list throw on Add.
    /// </summary>
    private Dictionary<SpecialID, GameObject> _specialButtons = new Dictionary<SpecialID, GameObject>();
    public HeroLevel heroLevel;

    /// <summary>
    /// Collider centre of the tutorial target, saved by ShowTutorialArrow and put back by
    /// RemovePointingArrow; only one target is tracked at a time.
    /// </summary>
    private Vector3 colliderOldPos;
    private Vector3 colliderNewPos;

    private UISprite arrow;
    private UIButtonMessage buttonMessage;
    public GameObject tutorialArrow;
    public GameObject tutorialArrowBg;
    public BoxCollider interTutorialCollider;

    public GameObject promotionButton;
    public BlinkButton questsButton; 
    public BlinkButton arenaButton;
    public UIToggle toggleUIButton;
    /// <summary>
    /// Level count of the cheat in flight, set when the player confirms and read by the success and
    /// failure handlers.
    /// </summary>
    private int cheatDeltaLevels;

    /// <summary>
    /// Adds an avatar under the grid and binds it to the character. An index of 0 or more is
    /// prefixed to the object name, e.g. index 2 turns "Avatar" into "2Avatar"; a negative index
    /// leaves the name alone.
    /// </summary>
    public HeroUIStats AddHeroIcon(BaseCharacter character, int index)
    {
        GameObject avatar = UIManager.AddUIObjectScaled(avatarPrefab, avatarsAnchor.gameObject);
        if (index > -1)
        {
            avatar.name = index + avatar.name;
        }
        avatarsAnchor.Reposition();
        HeroUIStats stats = avatar.GetComponent<HeroUIStats>();
        stats.SetCharacter(character);
        return stats;
    }

    /// <summary>
    /// Empties the lookup only; the button objects stay in the scene and are no longer reached by
    /// SetSpecials or the other special methods.
    /// </summary>
    public void ClearSpecials()
    {
        _specialButtons.Clear();
    }

    public void AddBuff(Buff buff)
    {
        // A buff without an icon sprite is never shown.
        if (string.IsNullOrEmpty(buff.IconSpriteName()))
            return;

        foreach (BuffUIStats bs in buffStats)
        {
            // The same buff again reuses its widget and resets its progress to 0 rather than
            // adding a second icon.
            if (bs.Buff == buff)
            {
                bs.UpdateProgress(0);
                buffsAnchor.Reposition();
                return;
            }
        }

        var go = UIManager.AddUIObjectScaled(buffPrefab, buffsAnchor.gameObject);
        buffsAnchor.Reposition();

        var stats = go.GetComponent<BuffUIStats>();
        stats.Set(buff);

        buffStats.Add(stats);
    }

    /// <summary>
    /// Lays the buff grid out again one frame later, after Destroy has actually removed the widget.
    /// </summary>
    System.Collections.IEnumerator RepositionAtNextFrame()
    {
        yield return null;
        buffsAnchor.repositionNow = true;
        buffsAnchor.Reposition();
    }

    public void RemoveBuff(Buff buff)
    {
        foreach (BuffUIStats bs in buffStats)
        {
            if (bs.Buff == buff)
            {
                GameObject toDestroy = bs.gameObject;
                // Leaving the loop right after Remove is needed, since changing the list inside
                // foreach throws on the next step.
                buffStats.Remove(bs);
                Destroy(toDestroy);
                break;
            }
        }

        // Destroy takes effect at the end of the frame, so this immediate layout still sees the
        // old widget; the coroutine repeats the layout next frame.
        buffsAnchor.repositionNow = true;
        buffsAnchor.Reposition();
        StartCoroutine(RepositionAtNextFrame());
    }
    /// <summary>
    /// Destroys the old buttons and builds one per special in list order, stacking them downward
    /// 100 units apart: count 0 lands at y 390, 1 at 290, 2 at 190, 3 at 90.
    /// </summary>
    public void SetSpecials(List<Special> specials)
    {
        int count = 0;
        foreach (var pair in _specialButtons)
            Destroy(pair.Value);
        _specialButtons.Clear();

        foreach (var special in specials)
        {
            GameObject newSpecialButton = UIManager.AddUIObjectScaled(specialButtonPrefab, abilitiesBlock);
            newSpecialButton.transform.localPosition = new Vector3(-50, 190 + 100*(2-count), 0);
            SpecialAbilityButton b = newSpecialButton.GetComponent<SpecialAbilityButton>();
            b.Set(special);
            _specialButtons.Add(special.Id, newSpecialButton);
            count++;
        }
    }

    /// <summary>
    /// With an id, only that button is toggled, and a missing id throws KeyNotFoundException;
    /// SpecialID.None toggles every button.
    /// </summary>
    public void SpecialActivate(bool active, SpecialID name = SpecialID.None)
    {
        if (name != SpecialID.None)
            _specialButtons[name].SetActive(active);
        else
        {
            foreach (var pair in _specialButtons)
                pair.Value.SetActive(active);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that SetSpecials did not add.
    /// </summary>
    public GameObject GetSpecialButton(SpecialID name)
    {
        return _specialButtons[name];
    }

    /// <summary>
    /// Resets each CoolDownButton under this object; GetComponentsInChildren skips inactive
    /// children by default.
    /// </summary>
    public void ResetAllColldowns()
    {
        CoolDownButton[] buttons = gameObject.GetComponentsInChildren<CoolDownButton>();
        foreach (CoolDownButton b in buttons)
            b.ResetCoolDown();
    }

    public void RefreshSpecialsLocks()
    {
        foreach (GameObject go in _specialButtons.Values)
        {
            SpecialAbilityButton b = go.GetComponent<SpecialAbilityButton>();
            b.CheckLock(true);
        }
    }

    /// <summary>
    /// Unknown ids are ignored, unlike in SpecialActivate and GetSpecialButton.
    /// </summary>
    public void RefreshSpecialLock(SpecialID name)
    {
        if (_specialButtons.ContainsKey(name))
        {
            SpecialAbilityButton b = _specialButtons[name].GetComponent<SpecialAbilityButton>();
            b.CheckLock(true);
        }
    }

    public void ShowAbilityUnlockMenu(Special special, bool buyProposal)
    {
        // OpenPopUp can return null, in which case nothing is set up.
        GameObject unlockUI = PopUpController.OpenPopUp(Popups.AbilityUnlock);
        if (unlockUI != null)
        {
            AbilityUnlockView view = unlockUI.GetComponent<AbilityUnlockView>();
            view.SetSpecial(special, buyProposal);
        }
    }

    public void ShowDailyBonusMenu()
    {
        PopUpController.OpenPopUp(Popups.DailyBonus);
    }

    public void UpdatePromotionButton()
    {
        // Skipped while the HUD is inactive; the button keeps its old state until this is called
        // again while active.
        if (!gameObject.activeSelf)
            return;

        // The button shows for a free gift, a daily bonus or a promotion, but blinks only for the
        // first two.
        bool freeGift=PromotionManager.IsFreeGiftAvailable()||AccountState.isDailyBonusAvailable;
        bool specialOffer = PromotionManager.IsPromotionAvailable();
        promotionButton.SetActive(freeGift||specialOffer);
        if (promotionButton.activeSelf)
        {
            BlinkButton blink=promotionButton.GetComponentInChildren<BlinkButton>();
            blink.Blink=freeGift;
        }
    }

    public void UpdateArenaButton()
    {
        if (!gameObject.activeSelf)
            return;

        arenaButton.gameObject.SetActive(AccountState.isHomeOrCastle);
        if (arenaButton.gameObject.activeSelf)
        {
            // Blinks once the highest character level reaches the arena's minimum hero level.
            arenaButton.Blink = Common.Helpers.SingleArenaHelper.MinHeroLevel() <= AccountState.MaxCharacterLevel;
        }
    }

    /// <summary>
    /// Points the arrow at a target that must have a BoxCollider, enables the blocking collider,
    /// and hooks the target's click to RemovePointingArrow through a UIButtonMessage added to it.
    /// </summary>
    public void ShowTutorialArrow(GameObject pointAt)
    {
        tutorialArrow.SetActive(true);
        tutorialArrowBg.SetActive(true);
        tutorialArrow.transform.position = pointAt.transform.position;
        // The offset is applied in local space after the world position is copied.
        tutorialArrow.transform.localPosition += new Vector3(60, 40, -11);

        Vector3 temp = heathButtonCooldown.transform.localPosition;
        temp.z = -10;
        heathButtonCooldown.transform.localPosition = temp;

        interTutorialCollider.enabled = true;

        BoxCollider bCollider = pointAt.GetComponent<BoxCollider>();

        colliderOldPos = bCollider.center;
        // The target's collider keeps its x and y, but its z moves to 10 below the blocking
        // collider's z.
        colliderNewPos = new Vector3(colliderOldPos.x, colliderOldPos.y, interTutorialCollider.center.z - 10);
        bCollider.center = colliderNewPos;
        buttonMessage = pointAt.AddComponent<UIButtonMessage>();
        buttonMessage.target = gameObject;
        buttonMessage.functionName = "RemovePointingArrow";
        buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
    }

    /// <summary>
    /// Undoes ShowTutorialArrow: it hides the arrow, disables the blocker, restores the target's
    /// collider centre and removes the added UIButtonMessage. ShowTutorialArrow must run first,
    /// because buttonMessage is only set there.
    /// </summary>
    public void RemovePointingArrow()
    {
        interTutorialCollider.enabled = false;
        tutorialArrow.SetActive(false);
        tutorialArrowBg.SetActive(false);
        BoxCollider bCollider = buttonMessage.GetComponent<BoxCollider>();
        bCollider.center = colliderOldPos;
        Destroy(buttonMessage);
    }

    public void ResetProgress()
    {
        // Runs only on Yes: it stops the hero level display if loaded, wipes progress, unpauses,
        // disconnects and returns to the Intro scene.
        DelegateButton.ButtonAction resetAction = () =>
        {
            if (heroLevel != null) heroLevel.Stop();
            AccountState.ResetProgress();
            TimeScaleManager.Pause(false);
            Connection.Instance.Disconnect();
            SceneLoader.LoadScene("Intro");
        };

        // Yes maps to the action and No to null.
        AlertManager.ShowAlert(Language.Get("Screens:Alert.Warning"), "Do you really want to erase all your progress?", new[] { resetAction, null }, new[] { Language.Get("General.Yes"), Language.Get("General.No") });
    }

    public void OpenAllMap()
    {
        DelegateButton.ButtonAction openAction = () => { };

        AlertManager.ShowAlert(Language.Get("Screens:Alert.Warning"), "Do you really want to open all locations on map?", new[] { openAction, null }, new[] { Language.Get("General.Yes"), Language.Get("General.No") });
    }
    /// <summary>
    /// Hides the loading alert, tells the player the request was refused and logs the return code.
    /// </summary>
    private void OnCheatProgressFail(short returnCode)
    {
        AlertManager.HideAlert();
        AlertManager.ShowAlert("Error", "One does not simply cheat");
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat progress failed {0}.", returnCode);
    }

    /// <summary>
    /// Marks the tutorials done, sets the finished level and syncs progress with the server, then
    /// closes the menu and reloads the map scene.
    /// </summary>
    public void CheatProgressReceived(CheatResponse response)
    {
        AlertManager.HideAlert();

        AccountState.Progress.ScrollTutorials = int.MaxValue;
        AccountState.Progress.ForestTutorial = true;
        AccountState.Progress.HomeTutorial = true;
        AccountState.UserInfo.FinishedLevel = (ObscuredShort)(short)33;
        AccountState.Progress.SynchronizeWithServer();
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat progress.");

        // Close the menu.
        oldPause.OnClick();

        //Reload map scene
        SceneLoader.LoadScene("MapScene", true);
    }

    public void Cheat1()
    {
        DoCheat("Do you really want to add one level to party leader?", 1);
    }

    public void Cheat5()
    {
        DoCheat("Do you really want to add 5 levels to party leader?", 5);
    }

    /// <summary>
    /// Asks for confirmation. On Yes it records the delta, converts it to experience from the
    /// hero's current Exp and sends the request, with a loading alert that the success or failure
    /// handler hides.
    /// </summary>
    private void DoCheat(string message, int deltaLevels)
    {
        DelegateButton.ButtonAction cheatAction = delegate
        {
            cheatDeltaLevels = deltaLevels;
            int deltaExp = ExpHelper.DeltaExp(AccountState.CurrentHero.Exp, deltaLevels);
            CustomNetwork.Operations.CheatOp.SendRequest(CheatExpReceived, new CheatRequest(deltaExp, -1), OnCheatFail);
            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Cheat {0} levels.", cheatDeltaLevels);
            AlertManager.ShowLoadingAlert();
        };

        AlertManager.ShowAlert(Language.Get("Screens:Alert.Warning"), message, new[] { cheatAction, null }, new[] { "Yes", "No" });
    }

    private void OnCheatFail(short returnCode)
    {
        AlertManager.HideAlert();
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat {0} levels failed {1}.", cheatDeltaLevels, returnCode);
        AlertManager.ShowAlert("Error", "One does not simply cheat");
    }

    public void CheatExpReceived(CheatResponse response)
    {
        AlertManager.HideAlert();

        // The experience delta is computed again from the hero's Exp at response time; it is not
        // taken from the response.
        int delta = ExpHelper.DeltaExp(AccountState.CurrentHero.Exp, cheatDeltaLevels);
        AccountState.UpdateExp(delta);
        oldPause.OnClick();
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat {0} levels.", cheatDeltaLevels);
    }

    /// <summary>
    /// Loads the dragon status block on first access, parents it here and registers it with the
    /// hide-UI toggle; a destroyed block compares equal to null and is loaded again.
    /// </summary>
    public DragonBlock DragonStats
    {
        get
        {
            if (dragonStatusBlock == null)
            {
                GameObject obj = (GameObject)Resources.Load("DragonStatus");
                dragonStatusBlock = UIManager.AddUIObjectScaled(obj, gameObject).GetComponent<DragonBlock>();
                AddViewToList(dragonStatusBlock.gameObject);
            }
            return dragonStatusBlock;
        }
    }

    /// <summary>
    /// Same lazy load as DragonStats, for the tower status block.
    /// </summary>
    public InfinityTowerBlock TowerStats
    {
        get
        {
            if (infinityTowerBlock == null)
            {
                GameObject obj = (GameObject)Resources.Load("InfinityTowerStatus");
                infinityTowerBlock = UIManager.AddUIObjectScaled(obj, gameObject).GetComponent<InfinityTowerBlock>();
                AddViewToList(infinityTowerBlock.gameObject);
            }
            return infinityTowerBlock;
        }
    }

	/// <summary>
	/// Loads the resources block once and caches its HeroLevel; unlike the status blocks, it is not
	/// added to the toggle list. A HeroLevel assigned in the inspector skips the load.
	/// </summary>
	public HeroLevel LoadResourceBlock()
	{
		if (heroLevel == null)
		{
			GameObject obj = (GameObject) Resources.Load("ResourcesBlock", typeof(GameObject));
			heroLevel = UIManager.AddUIObjectScaled(obj, gameObject).GetComponentInChildren<HeroLevel>();
		}
		return heroLevel;
	}

    /// <summary>
    /// Adds a new chat root on every call; nothing is cached.
    /// </summary>
    public GameObject LoadChatRoot()
    {
        return UIManager.AddUIObjectScaled((GameObject) Resources.Load("Block - Chat Root"), gameObject);
    }

    /// <summary>
    /// Views added here are hidden and restored by the UIToggle's click.
    /// </summary>
    public void AddViewToList(GameObject view)
    {
        toggleUIButton.uiObects.Add(view);
    }


}
