/*
 * Base for a chest shop slot. OnBuyClick checks pocket space and price, then asks for
 * confirmation. Confirm sends the buy request, and the reply is passed back to the owning Shop.
 */
using UnityEngine;
using System;
using Common;

public class ChestSlot : MonoBehaviour
{
	public Shop shop;
	public EmoticonsLabel priceLabel;
	protected InvGameItem item;

	protected virtual void Awake()
	{}

	protected virtual void OnViewClick(){}

	protected virtual void OnBuyClick()
	{
		var cofirmText = Language.Get("Screens:Shop.BuyConfirm.Text");
		
		bool checkPocketForDrop = item.baseItem.slot != Common.Types.SlotType.Gem && item.baseItem.slot != Common.Types.SlotType.GemChest;
		
		// Gem and gem-chest purchases skip this check. For other items, a count above 50 opens the
		// full-inventory popup instead: 53 items gives a text built from 50 and 3, and no purchase
		// is offered.
		if (checkPocketForDrop && (Inventory.PocketItemsCount > 50))
		{
			var fullInvPopup = PopUpController.OpenPopUp(Popups.InventoryFull, false, "Alert", false).GetComponent<FullInventory>();
			fullInvPopup.itemsConunLabel.text = 
				Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", 50, Inventory.PocketItemsCount - 50);
			return;
		}
		
		// The confirmation alert appears only when CheckPrice returns true; otherwise nothing
		// further happens here.
		if (AlertManager.CheckPrice(item.baseItem.BuyPrice))
		{
			var sound = EnumExtensions.IsGold(item.baseItem.BuyPrice) ? OnClickSound.SoundType.Gold :
					EnumExtensions.IsCrystal(item.baseItem.BuyPrice) ? OnClickSound.SoundType.Crystal : OnClickSound.SoundType.Gold;
			
			AlertManager.ShowAlert(Language.Get("Screens:Shop.BuyConfirm.Title"), 
									String.Format(cofirmText, item.name, item.baseItem.BuyPrice.ToPriceStr()),
								    new DelegateButton.ButtonAction[] { new DelegateButton.ButtonAction(Confirm), null },
								   new string[] { Language.Get("Screens:Alert.Buy"), Language.Get("General.Cancel") }, sound);
			
		}
	}

	protected void Confirm()
	{
		AccountState.CurrentHero.HeroInventory.BuyItem(item.baseItem, OnBuyItem);
	}

	protected void OnBuyItem(System.Collections.Generic.List<InvGameItem> items)
	{
        shop.OnBuyItem(item, items);
	}
}
