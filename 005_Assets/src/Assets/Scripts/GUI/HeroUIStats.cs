/*
 * Shows one character's portrait, name, level, health and mana bars. SetCharacter must run first:
 * it stores the character, subscribes to its HP change event and draws everything. After that the
 * level label follows level-up notifications and the name is redrawn when the language changes.
 * OnDestroy undoes the subscriptions made in Start and SetCharacter.
 */
using UnityEngine;

using Common.Types;
using Obravel.Logger;
using System.Collections.Generic;
using Obravel;
using System;
using System.Collections.Generic;

using System.Collections.Generic;
using Radical.AstarPathfindingProject.GridGraphs;
using Radical.AstarPathfindingProject.Path;
using Com.Ericmagnuson.Unity;
using Common;

public class HeroUIStats : MonoBehaviour
{
	public UISlider healthBar;
	public UISlider manaBar;
	public UISprite icon;
	public TweenColor color;
	public UILabel heroName;
	public UILabel heroLevel;

	private BaseCharacter character;

	void Start()
	{
		Language.onLanguageChange += this.OnLanguageChange;
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnLevelUp, DelegateNotificationCenter.NotificationID.OnLevelUp);
	}

	/// <summary>
	/// Reads the level from the stored character, so this relies on SetCharacter having run before
	/// a level-up notification arrives.
	/// </summary>
	void OnLevelUp(NotificationCenter.Notification notification)
	{
		heroLevel.text = character.unit.level.ToString();
	}

	void OnDestroy()
	{
		// Detaches from the unit's HP event so the destroyed component is not called back.
		character.unit.OnChangeHp -= UpdateUnitStats;
		Language.onLanguageChange -= this.OnLanguageChange;
		DelegateNotificationCenter.DefaultCenter.RemoveObserver(DelegateNotificationCenter.NotificationID.OnLevelUp, OnLevelUp);
	}

	void OnLanguageChange()
	{
		UpdateName();
	}

	public void SetCharacter(BaseCharacter charact)
	{
		character = charact;
		// Each call adds another handler to the unit's HP event; OnDestroy removes one.
		character.unit.OnChangeHp += UpdateUnitStats;
		icon.spriteName = character.unit.spriteName;
		icon.MakePixelPerfect();
		UpdateName();
		UpdateUnitStats();
	}

	private void UpdateName()
	{
		string name = character.heroView.AccountName;
		// The player's own buddy, or any character in the tutorial, shows the hero type's coloured
		// name instead of the account name and skips truncation.
		if ((character is Buddy && character.heroView.AccountId == AccountState.UserInfo.Id)
				|| InfoGameManager.current is TutorialGameManager)
		{
			name = character.heroView.Type.NameColored();
			heroName.text = name;
			return;
		}

		// Compares the visible length (symbols stripped) with how many characters fit; for a plain
		// 12-character name where 9 fit, diff is 4, so 8 characters remain followed by "..".
		int nameLength = NGUITools.StripSymbols(name).Length;
		int symbCount = heroName.font.CalculateCharCount(name, 88, heroName.transform.localScale.x, false, UIFont.SymbolStyle.Colored);
		if (symbCount < nameLength)
		{
			int diff = nameLength - symbCount + 1;
			name = name.Remove(name.Length - diff) + "..";
		}
		heroName.text = name;
	}

	/// <summary>
	/// Mirrors the unit's HP and MP percentages into the bars and refreshes the level; also called
	/// directly on each HP change.
	/// </summary>
	public void UpdateUnitStats()
	{
		healthBar.sliderValue = character.unit.HpPercent;
		manaBar.sliderValue = character.unit.MpPercent;
		heroLevel.text = character.unit.level.ToString();
	}

	void ShowProfile()
	{
		// The profile is opened only when the loaded scene is Castle or HomeScene; elsewhere the
		// call does nothing.
		string name = Application.loadedLevelName;
		if (name.Equals("Castle") || name.Equals("HomeScene"))
		{
			UIManager.Instance.ShowProfile(character.unit);
		} 
	}
}
