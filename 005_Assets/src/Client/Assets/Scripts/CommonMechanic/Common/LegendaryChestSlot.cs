/*
 * Chest slot whose item and price text are set in Awake; viewing opens the chest item list for the
 * Legendary type.
 */
using UnityEngine;
using Common;

public class LegendaryChestSlot : ChestSlot
{
	protected override void Awake()
	{
		item = InvGameItem.Create(354, 1);
		priceLabel.text = Language.GetFormatted("Screens:LegendaryChestShop.Description", item.baseItem.BuyPrice.ToPriceStr());
	}
	
	protected override void OnViewClick()
	{
		ScreenController.LoadScreen(NPC.ScreenNames.ChestItemsList, MysteryChestType.Legendary);
	}
}
