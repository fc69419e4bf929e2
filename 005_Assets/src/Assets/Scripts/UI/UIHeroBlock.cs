/*
 * Hero selection button. Awake fills the icon, name and level text from its HeroType. A click
 * stops the model's rotation, reports the pick to SelectHeroSection and selects this block.
 */
using UnityEngine;
using Common.Types;
using Common;

public class UIHeroBlock : MonoBehaviour 
{
	public	UISprite		icon;
	public	UILabel			titleLabel;
	public	UILabel 		additionalLabel;
	public	GameObject		selection;
	public 	HeroType		type;
	public	GameObject		smallLock;
	
	public	SelectHeroSection	selectHeroSection;
	
	private	GameObject		heroObject;
	
	private void Awake()
	{
		InitBlock();
	}
	
	private void InitBlock()
	{
		icon.spriteName		= type.IconSpriteName();
		icon.MakePixelPerfect();
		heroObject			= type.GameObject();
		titleLabel.text		= type.Name();
		UpdateLevel();
	}
	
	private void OnClick()
	{
		heroObject.GetComponent<HeroRotate>().StopRotate(0f);
		selectHeroSection.OnPickHero(type);
		Selected		= true;
	}
	
	public void UpdateShowLock()
	{
		smallLock.SetActive(!type.IsAvailable());
	}
	
	
	public bool Selected
	{
		get
		{
			return selection.activeSelf;
		}
		set
		{
			selection.SetActive(value);
			if(value)
			{
				// Other blocks under the same parent lose their highlight, and their hero models
				// get SetAvailable(false) unless they share this type.
				foreach(var b in transform.parent.GetComponentsInChildren<UIHeroBlock>())
				{
					if(b == this)
						continue;
					b.selection.SetActive(false);
					if(b.heroObject != null && b.type != type)
						b.heroObject.GetComponent<HeroRotate>().SetAvailable(false);
				}
			}
		}
	}
	
	public void UpdateLevel()
	{
		// With a level cap above 1 the label shows the hero's level, and unavailable heroes show
		// level 1. Otherwise it shows the colored element name.
		if(AccountState.MaxCharacterLevel > 1)
		{
			var level			= type.IsAvailable() ? AccountState.GetHeroViewByType(type).Level : 1;
			additionalLabel.text = Language.Get("General.Level") + " " + level;
		}
		else
		{
			additionalLabel.text = type.GetElement().NameColored();
		}
	}
}
