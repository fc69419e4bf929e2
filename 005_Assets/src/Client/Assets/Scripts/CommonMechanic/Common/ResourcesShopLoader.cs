/*
 * Resources shop screen that builds one list entry per store product and switches the grid between
 * gold and crystal packs. SetProductList must be called before Open to supply the products. Open
 * builds the entries, shows the crystal list and checks the tab chosen by its first parameter.
 * Entries are split into two lists when created; LoadGold and LoadCrystals toggle their active
 * state, then reposition the grid and reset scrolling.
 */
using Common.Helpers;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using System.Collections.Generic;
using Common;

public class ResourcesShopLoader : UIScreen
{
	public UnityEngine.GameObject shopItemPrefab;

	public UIGrid shopContent;
	public UIDraggablePanel dragPanel;

	public UICheckbox goldCheckbox;
	public UICheckbox crystalsCheckbox;

	List<UnityEngine.GameObject> goldItemList = new List<UnityEngine.GameObject>();
	List<UnityEngine.GameObject> crystalItemList = new List<UnityEngine.GameObject>();

	public static readonly string[] packagesNames = new string[]{
		"ResourcesShop.Package.StackOfCrystals",
		"ResourcesShop.Package.BagOfCrystals",
		"ResourcesShop.Package.ChestOfCrystals",
		"ResourcesShop.Package.CartOfCrystals",
		"ResourcesShop.Package.ShipOfCrystals",
		"ResourcesShop.Package.ZeppelinOfCrystals",

		"ResourcesShop.Package.StackOfGold",
		"ResourcesShop.Package.BagOfGold",
		"ResourcesShop.Package.ChestOfGold",
		"ResourcesShop.Package.CartOfGold",
		"ResourcesShop.Package.ShipOfGold",
		"ResourcesShop.Package.ZeppelinOfGold"};

	static readonly string[] prices = new string[]{"1.99 €","4.99 £","9.99 ¥","19.99 ₴","49.99 $","99.99 $"};
	
	/// <summary>
	/// Shared static list, sorted by package type, read by every screen instance in InitItems.
	/// </summary>
	static List<IAPProductInfo> products = null;
	
	public static void SetProductList ( List<IAPProductInfo> prods )
	{
		// A null list is ignored, so any earlier list stays in place.
		if (prods == null)
			return;
		products = prods;
		// Sorts the caller's list in place.
		products.Sort(CompareProducts);
	}
	
	/// <summary>
	/// Orders products by the byte value of ItemType, ascending.
	/// </summary>
	static int CompareProducts ( IAPProductInfo p1, IAPProductInfo p2 )
	{
		if ((byte)p1.ItemType > (byte)p2.ItemType)
			return 1;
		if (p1.ItemType == p2.ItemType)
			return 0;
		return -1;
	}
	
	void InitItems ()
	{
		// The free entry is created only when the FreeCrystalsOn flag is set, and it goes into the
		// crystal list.
		if ((ResourcesHelper.StorageItem.Status & Common.Types.ResourcesStatus.FreeCrystalsOn) == Common.Types.ResourcesStatus.FreeCrystalsOn)
		{
			var freeItem = NewResourceItem(false);
			freeItem.GetComponent<ResourcesShopItem>().SetFree();
			// Entry names are ordinals: the free entry is "0" and product i is i+1.
			freeItem.name = "0";
		}
		
		title = Language.Get("Screens:ResourcesShop.Title");
		if (AccountState.PurchasesEnabled && products != null)
		{
			for (int i = 0; i < products.Count; i++)
			{
				IAPProductInfo product = products[i];
				bool isCrystalPack = EnumExtensions.IsCrystalPack(product.ItemType);
				bool isGoldPack = EnumExtensions.IsGoldPack(product.ItemType);
				
				// Products that are neither crystal nor gold packs get no entry.
				if (isCrystalPack || isGoldPack)
				{					
					UnityEngine.GameObject gr = NewResourceItem(isGoldPack);

					gr.name = (i + 1).ToString();
					gr.GetComponent<ResourcesShopItem>().SetProduct(product); 
					// Entries are created hidden; LoadGold or LoadCrystals decides which ones
					// show.
					gr.SetActive(false);
				}
			}
		}
	}

	public static void ProductInfo(ResourcesShopItemType keyItem, out string amountString, out bool showRecommended, out bool showSale)
	{
		var Storage = ResourcesHelper.GetStorageItem(keyItem);
		var credit = Storage.Value;
		var prolongation = Storage.Bonus;
		var currency = EnumExtensions.IsGoldPack(keyItem) ? "$" : "€";
		
		// Amounts use the current culture's group separator. For example, credit 1200 and bonus
		// 300 give the currency sign, then "1,200 + 300"; a zero bonus drops the second part.
		amountString = prolongation > 0 ? string.Format("{0}{1:###,###,###} + {2:###,###,###}", currency, credit, prolongation)
			: string.Format("{0}{1:###,###,###}", currency, credit);
		
		var itemStatus = Storage.Status;
		// Flags are tested as bits, so both can be set at once.
		showRecommended = (itemStatus & Common.Helpers.ItemStatusLabel.Recommended) == Common.Helpers.ItemStatusLabel.Recommended;
		showSale = (itemStatus & Common.Helpers.ItemStatusLabel.Sale) == Common.Helpers.ItemStatusLabel.Sale;
	}
	
	UnityEngine.GameObject NewResourceItem ( bool isGold )
	{
		var item =  NGUITools.AddChild(shopContent.gameObject, shopItemPrefab);
		item.transform.parent = shopContent.transform;
		if (isGold)
		{
			goldItemList.Add(item);
		}
		else
		{
			crystalItemList.Add(item);
		}
		return item;
	}
	
	public override void Open ( params object[] param )
	{
		InitItems();
		LoadCrystals();
		// If a first parameter is present, it must be a bool: false selects the gold tab, while
		// true or no parameter selects crystals.
		if (param.Length > 0 && !(bool)param[0])
		{
			goldCheckbox.isChecked = true;
		}
		else
		{
			crystalsCheckbox.isChecked = true;				
		}
	}
	
	public override void ScreenWillAppear ()
	{
		base.ScreenWillAppear();
	}
	
	public void LoadGold ()
	{
		foreach (var item in crystalItemList)
			item.SetActive(false);
		foreach (var item in goldItemList)
			item.SetActive(true);
		shopContent.Reposition();
		dragPanel.ResetPosition();
	}
	
	public void LoadCrystals ()
	{
		foreach (var item in goldItemList)
			item.SetActive(false);
		foreach (var item in crystalItemList)
			item.SetActive(true);
		shopContent.Reposition();
		dragPanel.ResetPosition();
	}
}
