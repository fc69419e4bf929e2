/*
 * Shows one ability in one of three modes picked by its level, then drives its unlock and upgrade.
 * Unlock and upgrade both ask for confirmation, check the price, show a loading alert and send the
 * same upgrade-skill request. Success raises the level of the held ability and redraws through
 * SetDetails. Before redrawing, an upgrade first completes a matching local quest if there is one.
 * UpgradeSkill ends by starting the UpgradeAnimation coroutine, which OnSkipClick can cut short.
 * Both paths finish in FinishUpgradeAnimation.
 */
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using static NPC;
using UnityEngine;
using Common.Helpers;
using Epic.Data.Common.QuestModel;
using System.Collections;
using Common;

public class AbilityDetailsScreen : UIScreen
{
	public GameObject upgradeBlock;
	public GameObject noUpgradeBlock;
	public GameObject unlockBlock;
	
	public UISprite iconSprite;
	public UILabel levelLabel;
	public UISprite levelBack;
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UISlider progressBar;
	public UILabel progressLabel;
	
	public UISprite lockSprite;
	public UILabel unlockMessage;
	public UILabel unlockParameters;
	public EmoticonsLabel unlockPrice;
	
	public UILabel currentParameters;
	public UILabel nextParameters;
	public EmoticonsLabel upgradePrice;

	public GameObject upgradeButton;
	
	public UILabel noupgradeParameters;

    public ParticleSystem particlesUpgrade;
    public Camera inventoryCamera;
    public Transform heroPosition;
    public UISprite fadePlane;
    public GameObject upgradeSkillEffectPrefab;

	/// <summary>
	/// The ability being shown. SetDetails sets it, and the button handlers and response callbacks
	/// read and increment its level.
	/// </summary>
	private Special special;

	/// <summary>
	/// Expects param[0] to be a Special. An empty array throws IndexOutOfRangeException, and any
	/// other type throws InvalidCastException.
	/// </summary>
	public override void Open (object[] param)
	{
		SetDetails((Special)param[0]);
	}

	public void SetDetails(Special special)
	{
		title = special.title;
		this.special = special;
		
		// Level 0 means locked. Levels 1 to 10 can still be upgraded (10 goes to 11), and 11 or
		// more is the final state.
		if(special.level == 0)
		{
			SetUnlockMode(special);
		}
		else if(special.level < 11)
		{
			SetUpgradeMode(special);
		}
		else
		{
			SetNoUpdateMode(special);
		}
	}

	private void SetUnlockMode(Special special)
	{
		unlockBlock.SetActive(true);
		upgradeBlock.SetActive(false);
		noUpgradeBlock.SetActive(false);

		lockSprite.gameObject.SetActive(true);

		SetHeaderBlock(special);

		// Escape abilities show 5 and all others show 20. The value is only put into the message
		// and is not checked here.
		int level = special.type == AbilityType.Escape ? 5 : 20;
		unlockMessage.text = Language.GetFormatted("Screens:Ability.UnlockLevel", level);
		unlockParameters.text = GetParametersString(special);

		unlockPrice.text = Language.GetFormatted("Screens:Ability.Price.Unlock", AbilityHelper.GetAbilityUnlockPrice(special.type).ToPriceStr());
	}

	private void OnUnlock()
	{
		Funds unlockPrice = AbilityHelper.GetAbilityUnlockPrice(special.type);

		// Runs only if the player confirms. CheckPrice decides whether the request is sent at all,
		// and a failure goes to the shared error handler.
		DelegateButton.ButtonAction okAction = delegate() {
			if (AlertManager.CheckPrice(unlockPrice))
			{
				AlertManager.ShowLoadingAlert(null, 30);
				Operations.UpgradeSkillOp.SendRequest(OnUnlockResponse, new UpgradeSkillRequest((byte)special.type), OnUnlockSkillFail);
			}
		};

		AlertManager.ShowAlertOkCancelLang("Screens:Ability.ConfirmUnlock.Title", "Screens:Ability.ConfirmUnlock.Message", 
		                                   new object[]{special.title, unlockPrice.ToPriceStr()}, okAction, OnClickSound.SoundType.Click);
	}

	/// <summary>
	/// Shared failure callback for unlock and upgrade. It replaces the loading alert with an error
	/// that includes the server return code.
	/// </summary>
	private void OnUnlockSkillFail(short returnCode) {
		AlertManager.HideAlert();
		AlertManager.ShowAlert(Language.Get("Errors:UpgradeSkill.Error.Title"), 
		                       Language.GetFormatted("Errors:UpgradeSkill.Error.Description", returnCode));
	}
	
	private void OnUnlockResponse(UpgradeSkillResponse response)
	{
        Obravel.Logger.Log.i("Received ability unlock: " + response.ToString());
		AlertManager.HideAlert();
		
		// The level changes only locally, so 0 becomes 1 and the SetDetails call below switches to
		// upgrade mode.
		special.level++;
		AccountState.UpdateSkillForHero((byte)special.type);
		UIManager.TheMainUI.RefreshSpecialsLocks();

		SetDetails(special);
        particlesUpgrade.Play();
	}
	
	private void SetUpgradeMode(Special special)
	{
		unlockBlock.SetActive(false);
		upgradeBlock.SetActive(true);
		noUpgradeBlock.SetActive(false);

		lockSprite.gameObject.SetActive(false);

		SetHeaderBlock(special);
		
		// Raises the level for a moment to render next-level stats, then restores it. For example,
		// level 3 shows stats for 3 and 4. The restore matters because the allowed level and the
		// price below must use the current level.
		currentParameters.text = GetParametersString(special);
		special.level++;
		nextParameters.text = GetParametersString(special);
		special.level--;

		int allowedLevel = AbilityHelper.GetAllowedCharacterLevel(special.type, (byte) special.level);

		// If the hero is below the required level, the price label shows that requirement and the
		// button is hidden, so OnUpgrade cannot be reached.
		if(allowedLevel > AccountState.CurrentHeroLevel)
		{
			upgradePrice.text = Language.GetFormatted("Screens:Ability.Upgrade.AllowedLevel", AccountState.CurrentHero.Type.NameColored(), allowedLevel); 
			upgradeButton.SetActive(false);
		}
		else
		{
			Funds price = AbilityHelper.GetFunds((byte) special.level, special.type);
			upgradePrice.text = Language.GetFormatted("Screens:Ability.Price.Upgrade", price.ToPriceStr());
			
			upgradeButton.SetActive(true);
		}
	}

	private void OnUpgrade()
	{
		// The price is worked out at the current level before confirmation, and the same value
		// goes into the message along with special.level.
		Funds price = AbilityHelper.GetFunds((byte)special.level, special.type);

		DelegateButton.ButtonAction okAction = delegate {
			if (AlertManager.CheckPrice(price))
			{
				AlertManager.ShowLoadingAlert(null, 30);
				Operations.UpgradeSkillOp.SendRequest(OnUpgradeResponse, new UpgradeSkillRequest((byte)special.type), OnUnlockSkillFail);

                // Plays as soon as the request is sent, before any response arrives.
                EffectsManager.instance.PlaySFX("UpgradeAbilitySFX");
			}
		};

		AlertManager.ShowAlertOkCancelLang("Screens:Ability.ConfirmUpgrade.Title", "Screens:Ability.ConfirmUpgrade.Message", new object[]{special.title, special.level, price.ToPriceStr()}, okAction, OnClickSound.SoundType.Click);
	}

	private void OnUpgradeResponse(UpgradeSkillResponse response)
	{
        Obravel.Logger.Log.i("Received ability upgrade: " + response.ToString());
		AlertManager.HideAlert();

        Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Upgrade skill {0}.", special.type.ToString());

		// Completes only the first accepted upgrade-skill quest for the current hero, then
		// returns. UpgradeSkill is left to run from Complete's success or failure callback. With
		// no such quest, it runs directly below.
		foreach (UpgradeSkillQuestModel quest in AccountState.FindQuestsOfType<UpgradeSkillQuestModel>(QuestType.UpgradeSkill))
        {
			if (quest.IsAccepted && quest.Hero == AccountState.CurrentHero.Type)  
			{
                Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete local quest {0}.", quest.Type);
				LocalQuestsBase.Complete(quest.LocalId, UpgradeSkill, OnFailLocalQeust);
				return;
			}
        }

        UpgradeSkill();
	}

	void OnFailLocalQeust()
	{
		Obravel.Logger.Log.e("OnFailLocalQeust");
		UpgradeSkill();
	}

	void UpgradeSkill ()
	{
		// Increments first, so the funds reported to statistics are computed for the new level.
		special.level++;
		AccountState.UpdateSkillForHero((byte) special.type);
		
		Funds price = AbilityHelper.GetFunds((byte) special.level, special.type);

		Statistics.AddUpgradeSkillEvent("Upgrade", AccountState.CurrentHero.Type, special.type, special.level, price);
		Statistics.AddFlurryFundsEvent("Upgrade Skill", price, "SpecialType", special.name, "SkillLevel", special.level);

		SetDetails(special);

		UIManager.TheMainUI.SetSpecials(Hero.Unit.specials);
		// Stopped here and played again in FinishUpgradeAnimation once the animation ends or is
		// skipped.
		particlesUpgrade.Stop();

        // Started by name so that OnSkipClick can stop it with StopCoroutine of the same string.
        StartCoroutine("UpgradeAnimation");
	}

	private void SetNoUpdateMode(Special special)
	{
		unlockBlock.SetActive(false);
		upgradeBlock.SetActive(false);
		noUpgradeBlock.SetActive(true);

		lockSprite.gameObject.SetActive(false);

		SetHeaderBlock(special);

		noupgradeParameters.text = GetParametersString(special);
	}

	/// <summary>
	/// Shared by all three modes. The shown level is level minus 1, over a scale of 10. For
	/// example, level 4 shows "3", a bar at 0.3 and "3/10". At levels 0 and 1 the label, its
	/// backing and the bar are hidden.
	/// </summary>
	private void SetHeaderBlock(Special special)
	{
		iconSprite.spriteName = special.spriteNamePrefix;
		// Locked abilities get a dimmed grey icon.
		iconSprite.color = special.level == 0 ? new Color(0.4f,0.4f,0.4f) : Color.white;

		lockSprite.spriteName = "ability_lock";

		levelLabel.text = (special.level-1).ToString();
		nameLabel.text = special.title;
		descriptionLabel.text = special.description;
		progressBar.sliderValue = Mathf.Max(0, special.level - 1) / 10f;
		progressLabel.text = Mathf.Max(0, special.level - 1) + "/" + 10;
		
		levelLabel.enabled = special.level > 1;
		levelBack.enabled = special.level > 1;
		progressBar.gameObject.SetActive(special.level > 1);
	}

	/// <summary>
	/// Builds four lines: effect text, duration (or the instant text when there is no duration
	/// parameter), cooldown, and mana cost with one decimal (12 gives "12.0").
	/// </summary>
	private string GetParametersString(Special special)
	{
		string effectString = special.effectFormat;

		foreach (Special.Param param in special.parameters)
		{
			// The doubled braces make the pattern the literal "{name}", so each placeholder in
			// effectFormat is replaced by that parameter's formatted value.
			effectString = effectString.Replace(string.Format ("{{{0}}}", param.name), special.ValueToString(param));
		}

		string duration = special.HasParam(SpecialParameterType.duration) ? Language.GetFormatted("Screens:Ability.Duration.Format", special[SpecialParameterType.duration]) : Language.Get("Screens:Ability.Duration.Instant");

		return string.Format ("{0}\n{1}\n{2}\n{3}", effectString, duration, Language.GetFormatted("Screens:Ability.CooldownFormat", special.cooldown), string.Format("{0:0.0}", special.ManaCost));
	}

    /// <summary>
    /// Fades the plane in over 0.5 s and shows a hero doll, moved 0.2 down with its collider off.
    /// After 0.3 s it plays "shopArmor" and waits for its length. It then destroys the doll, fades
    /// out over 0.2 s and finishes.
    /// </summary>
    IEnumerator UpgradeAnimation()
    {
        fadePlane.gameObject.SetActive(true);
        TweenAlpha.Begin(fadePlane.gameObject, 0.5f, 1.0f);

        yield return new WaitForSeconds(0.5f);

        BaseUnit dollUnit = Inventory.CreateDoll(AccountState.CurrentHero, heroPosition, inventoryCamera, Vector3.zero);
        dollUnit.transform.position += new Vector3(0.0f, -0.2f, 0.0f);
        dollUnit.collider.enabled = false;
        
        GameObject upgradeEffect = Instantiate(upgradeSkillEffectPrefab) as GameObject;
        upgradeEffect.transform.localRotation = Quaternion.identity;
        upgradeEffect.transform.position = dollUnit.transform.position + new Vector3(0.0f, 0.32f, 0.0f);
        // The world position is set before parenting. Unity keeps world position when the parent
        // changes, so the effect stays there and then follows the root bone.
        upgradeEffect.transform.parent = dollUnit.rootBone.transform;

        yield return new WaitForSeconds(0.3f);

		BaseUnitAnimationRunner aniRunner = dollUnit.animationRunner;
        string aniName = "shopArmor";
		aniRunner.Play(aniName);
		
		yield return new WaitForSeconds(aniRunner.AnimationDuration(aniName));
        
        Destroy(dollUnit.gameObject);

        TweenAlpha.Begin(fadePlane.gameObject, 0.2f, 0.0f);
        yield return new WaitForSeconds(0.2f);
        FinishUpgradeAnimation();
    }

    /// <summary>
    /// Common end for a finished or skipped animation. It clears everything under heroPosition,
    /// hides the fade plane, replays the particles and plays a sound only if a SoundEffects
    /// component is present.
    /// </summary>
    void FinishUpgradeAnimation()
    {
        AnimationHelper.ClearChildren(heroPosition);
        fadePlane.gameObject.SetActive(false);
        particlesUpgrade.Play();

        SoundEffects soundEffects = gameObject.GetComponent<SoundEffects>();
        
        if(soundEffects != null)
        {
            soundEffects.PlaySFX("UpgradeSFX");
        }
    }

    void OnSkipClick()
    {
        // The fade plane is only active while the animation runs, so a click at any other time
        // does nothing.
        if (!fadePlane.gameObject.activeSelf)
            return;

        StopCoroutine("UpgradeAnimation");
        FinishUpgradeAnimation();
    }
}
