/*
 * One selectable row in a hero list. SetHero stores the hero, shows its level from experience,
 * picks a type icon, shortens long names and switches between two icon layouts by mercenary type.
 * OnClick highlights the row and reports it through the onclick callback. Deselect restores the
 * normal background.
 */
using System;
using UnityEngine;
using Common.Types;
using Obravel.Logger;
using Common.Helpers;
using Common;

public class HeroListItem : MonoBehaviour
{
	public UILabel heroName;
	public UILabel damageLbl;
	public UISprite heroIcon;
	public WebTexture facebookProfileIcon;
	public UISprite heroIconSmall;
	public UISprite backgroundSprite;
	public UISprite fbSmallIcon;

	/// <summary>
	/// Must be assigned before a click, because OnClick calls it without a null check.
	/// </summary>
	public Action<HeroData, HeroListItem> onclick;
	public HeroData hero;
	
	public void SetHero(HeroData hero, Mercenaries mercType) {
		
		this.hero = hero;
        ExpRange level = ExpHelper.Calc(hero.Exp);
		damageLbl.text = Language.Get("General:General.Level") + " " + level.level;
		
		// AxeMan to Mage map to "char1" to "char4". Any other type keeps plain "char".
		string heroSprite = "char";
		
		switch(hero.Type) {
			case HeroType.AxeMan:
				heroSprite += 1;
				break;
			case HeroType.SwordsMan:
				heroSprite += 2;
				break;
			case HeroType.Archer:
				heroSprite += 3;
				break;
			case HeroType.Mage:
				heroSprite += 4;
				break;
		}

		string name = hero.AccountName;
		// Names over 10 characters are cut to 8 plus "..", so "ABCDEFGHIJK" becomes "ABCDEFGH..".
		// A name of exactly 10 is kept.
		if(name.Length > 10)
			name = name.Substring(0, 8) + "..";

		heroName.text = name;
		
		bool facebookPlayer = mercType == Mercenaries.Friends;
		
		// Friends get a profile picture with a small type icon. All others get only the large type
		// icon, resized to pixel size.
		if(facebookPlayer) {
			fbSmallIcon.gameObject.SetActive(true);
			heroIcon.gameObject.SetActive(false);
			facebookProfileIcon.gameObject.SetActive(true);
			heroIconSmall.gameObject.SetActive(true);
			heroIconSmall.spriteName = heroSprite;
			MakeFacebookMagic(hero);
		}
		else
		{
			fbSmallIcon.gameObject.SetActive(false);
			heroIcon.gameObject.SetActive(true);
			facebookProfileIcon.gameObject.SetActive(false);
			heroIconSmall.gameObject.SetActive(false);
			heroIcon.spriteName = heroSprite;
			heroIcon.MakePixelPerfect();
		}
	}
	
	private void MakeFacebookMagic(HeroData hero) {
	}
	
	public void OnClick() {
		backgroundSprite.spriteName = "act_item_sprite";
		onclick(hero, this);
	}
	
	public void Deselect()
	{
		backgroundSprite.spriteName = "items_grey_bg";
	}
}
