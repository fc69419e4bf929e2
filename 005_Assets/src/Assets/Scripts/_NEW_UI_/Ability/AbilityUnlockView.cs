/*
 * Popup that shows an ability's icon, name, description and parameters, either as a purchase offer
 * or as an "unlocked" notice. SetSpecial fills the view and stores the ability and its unlock
 * price. UnlockAbility then asks for confirmation, checks the price and sends an upgrade request.
 * The response callback raises the ability's level, updates the account and closes the popup
 * through OnOk. While the popup exists, the game manager is marked as requiring a connection.
 */
using UnityEngine;
using static CustomNetwork;
using Obravel.Operations.CustomOperations;
using Common.Types;
using Obravel.Logger;
using Common.Operations.RequestAndResponse;
using Com.Ericmagnuson.Unity;
using Common;

public class AbilityUnlockView : MonoBehaviour
{
	public UILabel titleLabel;
	public GameObject buyBlock;
	public GameObject okBlock;

	public UISprite abilityIcon;
	public UILabel abilityName;
	public UILabel abilityDescription;
	public UILabel[] abilityParameters;
	public UILabel unlockMessage;
	public EmoticonsLabel price;


	public ParticleSystem updateParticles;

	private Special special;
	private Funds unlockPrice;

	public void SetSpecial(Special special, bool buyProposal)
	{
		// Set for the popup's lifetime; OnDestroy clears it.
		InfoGameManager.current.connectionRequired = true;

		titleLabel.text = buyProposal ? Language.Get("Screens:AbilityPopup.LockedTitle") : Language.Get("Screens:AbilityPopup.UnlockedTitle");

		this.special = special;

		abilityIcon.spriteName = special.spriteNamePrefix;
		abilityName.text = special.title;
		abilityDescription.text = special.description;

		// For a purchase offer the level is raised by one while the parameter texts are built and
		// lowered again at the end, so values read from the ability in between see the next level.
		if(buyProposal)
		{
			special.level++;
		}

		string effectFormat = special.effectFormat;
		foreach(Special.Param param in special.parameters)
		{
			// Replaces each "{name}" placeholder with the parameter value rounded to an integer,
			// e.g. "{damage}" with 12.6 becomes "13".
			effectFormat = effectFormat.Replace(string.Format("{{{0}}}", param.name), Mathf.RoundToInt(param.value).ToString());
		}

		string durationFormat = special.HasParam(SpecialParameterType.duration)
			? Language.GetFormatted("Screens:Ability.Duration.Format", special[SpecialParameterType.duration]) 
				: Language.Get("Screens:Ability.Duration.Instant");

		// The four parameter labels are filled by position: effect, duration, cooldown and mana
		// cost, with mana cost shown to one decimal place.
		abilityParameters[0].text = effectFormat;
		abilityParameters[1].text = durationFormat;
		abilityParameters[2].text = Language.GetFormatted("Screens:Ability.CooldownFormat", special.cooldown);
		abilityParameters[3].text = string.Format("{0:0.0}", special.ManaCost);

		buyBlock.SetActive(buyProposal);
		okBlock.SetActive(!buyProposal);

		if (buyProposal)
		{
			// The level named in the unlock message is 5 for Escape and 20 for every other ability
			// type.
			int level = special.type == AbilityType.Escape ? 5 : 20;
			unlockPrice = Common.Helpers.AbilityHelper.GetAbilityUnlockPrice(special.type);
			unlockMessage.text = Language.GetFormatted("Screens:Ability.UnlockLevel", level);
			price.text = Language.GetFormatted("Screens:Ability.Price.Unlock", unlockPrice.ToPriceStr());
			// Restores the level raised above; without it the stored ability would stay one level
			// too high.
			special.level--;
		}
	}

	public void UnlockAbility()
	{
		// Runs only when the player confirms; the price check comes first, and the request is sent
		// only if it passes.
		DelegateButton.ButtonAction action = delegate
		{
			if(AlertManager.CheckPrice(unlockPrice, null))
			{
				AlertManager.ShowLoadingAlert(null, 30);
				Operations.UpgradeSkillOp.SendRequest(OnUnlockSkillResponse, new UpgradeSkillRequest((byte)special.type), OnUnlockSkillFail);
			}
		};

		AlertManager.ShowAlertOkCancelLang(
			"Screens:Ability.ConfirmUnlock.Title",
			"Screens:Ability.ConfirmUnlock.Message",
			new object[] { special.title, unlockPrice.ToPriceStr() },
			action,
			OnClickSound.SoundType.Click);
	}

	/// <summary>
	/// Hides the loading alert shown before the request, then reports the server's return code.
	/// </summary>
	private void OnUnlockSkillFail(short returnCode)
	{
		AlertManager.HideAlert();
		AlertManager.ShowAlert(
			Language.Get("Errors:UpgradeSkill.Error.Title"),
			Language.GetFormatted("Errors:UpgradeSkill.Error.Description", returnCode));
	}

	private void OnUnlockSkillResponse(UpgradeSkillResponse response)
	{
		Log.i("Received ability unlock: " + response);

		updateParticles.Play();
		AlertManager.HideAlert();
		// Mirrors the successful unlock locally before the account is updated and the main UI is
		// refreshed in OnOk.
		special.level++;

		AccountState.UpdateSkillForHero((byte)special.type);

		AlertManager.ShowAlertLang("Screens:Ability.Unlocked", OnOk);
	}

	private void OnOk()
	{
		PopUpController.ClosePopUp(false);
		UIManager.TheMainUI.RefreshSpecialLock(special.Id);
	}

	private void OnCloseClick()
	{
		PopUpController.ClosePopUp(false);
	}

	void OnDestroy()
	{
		InfoGameManager.current.connectionRequired = false;
	}
}
