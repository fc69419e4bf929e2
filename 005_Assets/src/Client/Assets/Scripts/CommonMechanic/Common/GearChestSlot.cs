/*
 * Chest slot that toggles between a crystal and a gold gear chest, swapping the visuals, title,
 * price text, sale icon and the item that ChestSlot buys. The chosen side is kept in a static
 * flag, so every instance starts on the side last shown. The gold chest requires hero level 10
 * before buying.
 */
using Common;
using Common.Helpers;
using Common.ServerQueries;
using Common.Types;
using Obravel.Extentions.Unity3d;
using Obravel.Logger;
using Obravel.Operations.RequestAndResponse;

public class GearChestSlot : ChestSlot
{
	const int goldChestLevelRestrict = 10;
	
	public UnityEngine.GameObject crystalChest;
	public UnityEngine.GameObject goldChest;
	public UnityEngine.GameObject saleIcon;
	public UILabel titleLabel;
	static public bool crystalChestShows = true;
	InvGameItem crystalItem;
	InvGameItem goldItem;

	protected override void Awake()
	{
		item = InvGameItem.Create(231, 1);
		crystalItem = InvGameItem.Create(232, 1);
		goldItem = InvGameItem.Create(231, 1);
		ShowCrystalChest(crystalChestShows);
	}

	public void ArrowClick ()
	{
		ShowCrystalChest(!crystalChestShows);
	}

	void ShowCrystalChest (bool show)
	{
		crystalChestShows = show;
		
		crystalChest.SetActive(crystalChestShows);
		goldChest.SetActive(!crystalChestShows);
		bool saleStatus;
		// item is reassigned on each toggle, so the base class's buy flow and price prompt follow
		// the visible chest.
		if (crystalChestShows)
		{
			item = crystalItem;
			titleLabel.text = Language.Get("Screens:Shop.GearChest.Title");
			priceLabel.text = Language.GetFormatted("Screens:Shop.GearChest.Description", item.baseItem.BuyPrice.ToPriceStr());
			saleStatus = ItemHelper.GetStorageItem(ChestItemType.GearChestCrystal).IsSale;
		}
		else
		{
			item = goldItem;
			titleLabel.text = (Language.Get("Screens:Shop.GoldGearChest.Title"));
			priceLabel.text = (Language.GetFormatted("Screens:Shop.GoldGearChest.Description", item.baseItem.BuyPrice.ToPriceStr()));
			saleStatus = ItemHelper.GetStorageItem(ChestItemType.GearChestRegular).IsSale;
		}
		
		saleIcon.SetActive(saleStatus);
	}

	protected override void OnViewClick()
	{
		// The list screen opens with Gear when the crystal chest shows, and with Regear otherwise.
		ScreenController.LoadScreen(NPC.ScreenNames.ChestItemsList, crystalChestShows ? MysteryChestType.Gear : MysteryChestType.Regear);
	}

	protected override void OnBuyClick()
	{
		// The crystal chest has no level gate. The gold chest needs level 10 or more, so a level 9
		// hero gets the level-required alert instead.
		var canBeUnlocked =  crystalChestShows || AccountState.CurrentHeroLevel >= (byte)goldChestLevelRestrict;
		
		if (canBeUnlocked)
		{
			base.OnBuyClick();
		}
		else
		{
			AlertManager.ShowAlert(Language.Get("Errors:GoldChest.LvlRequire.Title"), Language.Get("Errors:GoldChest.LvlRequire.Description"));
		}
	}
}
