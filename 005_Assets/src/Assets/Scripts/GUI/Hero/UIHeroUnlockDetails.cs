/*
 * Shows how a locked hero can be unlocked: a free-unlock message when the hero qualifies at the
 * account's minimum default-heroes level, or otherwise a formatted unlock price. The two blocks
 * are toggled so only one is visible. For an unlocked hero nothing is changed, so both blocks keep
 * whatever state they had.
 */
using UnityEngine;
using Obravel.Storage;
using Common.Types;
using Obravel.Logger;
using Common.Models.StorageModels.GridStorageItems;
using Common.Helpers;
using Obravel.Common.Unity3d;
using Common;

public class UIHeroUnlockDetails : MonoBehaviour
{

	public EmoticonsLabel labelCostUnlock;
	public UILabel labelFreeUnlock;

	public GameObject blockFree;
	public GameObject blockBuy;

	public UIHeroUnlockDetails()
	{
	}
	

	public void UpdateValues(HeroType heroType)
	{
		if (AccountState.HeroIsLocked(heroType))
		{
			bool freeUnlock = HeroHelper.CanBeUnlockedForFree(heroType, AccountState.MinDefaultHeroesLevel);
			blockFree.SetActive(freeUnlock);
			blockBuy.SetActive(!freeUnlock);
			if (freeUnlock)
			{
				// The free message is formatted with the hero's game type; the price path formats
				// the unlock price as a price string.
				labelFreeUnlock.text = Language.GetFormatted("Screens:Hero.Unlock.Free", heroType.GameType());
			}
			else
			{
				labelCostUnlock.text = Language.GetFormatted("Screens:Hero.Price.Unlock",
				                                             HeroHelper.GetHeroPriceUnlock(heroType).ToPriceStr());
			}
		}
	}
}
