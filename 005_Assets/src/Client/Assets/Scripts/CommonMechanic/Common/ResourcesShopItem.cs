/*
 * One entry in the real-money resources shop, filled either from a store product through
 * SetProduct or as the free-crystals entry through SetFree. SetProduct stores the product and
 * fills the price, title, icon and amount text, using the static type-to-key and type-to-sprite
 * tables and ResourcesShopLoader.ProductInfo. A button click starts a store purchase through
 * PurchasesTool. The success callback shows a confirmation alert, plays a sound and, when
 * purchases are enabled, reports statistics. The free entry shows text only, and its click does
 * nothing here.
 */
using Common.Helpers;
using Obravel.Logger;
using Common;

public class ResourcesShopItem : UnityEngine.MonoBehaviour
{
	public UILabel title;
	public EmoticonsLabel description;
	public UILabel price;
	public UISprite icon;
	public UISprite recomendedIcon;
	public UISprite saleIcon;

	public UILabel buyButtonLabel;
	
	/// <summary>
	/// Assigned only in SetFree; product entries keep the default value.
	/// </summary>
	Common.Types.ResourcesShopItemType itemType;
	/// <summary>
	/// Set by SetProduct and read by the click and success handlers, so a product entry needs
	/// SetProduct called first.
	/// </summary>
	IAPProductInfo iapProduct;
	/// <summary>
	/// Kept for the statistics event sent after a purchase.
	/// </summary>
	string packageTitle = string.Empty;
	
	/// <summary>
	/// Maps each of the twelve package types to a localized title. Any other type logs an error and
	/// yields an empty string.
	/// </summary>
	static string LangTextByType ( Common.Types.ResourcesShopItemType type )
	{
		switch (type)
		{
		case Common.Types.ResourcesShopItemType.StackOfCrystals:
			return Language.Get("ResourcesShop.Package.StackOfCrystals", "Screens");
		case Common.Types.ResourcesShopItemType.BagOfCrystals:
			return Language.Get("ResourcesShop.Package.BagOfCrystals", "Screens");
		case Common.Types.ResourcesShopItemType.ChestOfCrystals:
			return Language.Get("ResourcesShop.Package.ChestOfCrystals", "Screens");
		case Common.Types.ResourcesShopItemType.CartOfCrystals:
			return Language.Get("ResourcesShop.Package.CartOfCrystals", "Screens");
		case Common.Types.ResourcesShopItemType.ShipOfCrystals:
			return Language.Get("ResourcesShop.Package.ShipOfCrystals", "Screens");
		case Common.Types.ResourcesShopItemType.ZeppelinOfCrystals:
			return Language.Get("ResourcesShop.Package.ZeppelinOfCrystals", "Screens");
			
		case Common.Types.ResourcesShopItemType.StackOfGold:
			return Language.Get("ResourcesShop.Package.StackOfGold", "Screens");
		case Common.Types.ResourcesShopItemType.BagOfGold:
			return Language.Get("ResourcesShop.Package.BagOfGold", "Screens");
		case Common.Types.ResourcesShopItemType.ChestOfGold:
			return Language.Get("ResourcesShop.Package.ChestOfGold", "Screens");
		case Common.Types.ResourcesShopItemType.CartOfGold:
			return Language.Get("ResourcesShop.Package.CartOfGold", "Screens");
		case Common.Types.ResourcesShopItemType.ShipOfGold:
			return Language.Get("ResourcesShop.Package.ShipOfGold", "Screens");
		case Common.Types.ResourcesShopItemType.ZeppelinOfGold:
			return Language.Get("ResourcesShop.Package.ZeppelinOfGold", "Screens");
		}
		Log.e("Not identify Lang by type: {0}", type);
		return string.Empty;
	}
	
	/// <summary>
	/// Maps the same twelve types to icon sprite names, numbered 01 to 06 per currency in case
	/// order. Other types log an error and yield an empty string.
	/// </summary>
	static string SpriteNameByType ( Common.Types.ResourcesShopItemType type )
	{
		switch (type)
		{
		case Common.Types.ResourcesShopItemType.StackOfCrystals:
			return "crystals_01";
		case Common.Types.ResourcesShopItemType.BagOfCrystals:
			return "crystals_02";
		case Common.Types.ResourcesShopItemType.ChestOfCrystals:
			return "crystals_03";
		case Common.Types.ResourcesShopItemType.CartOfCrystals:
			return "crystals_04";
		case Common.Types.ResourcesShopItemType.ShipOfCrystals:
			return "crystals_05";
		case Common.Types.ResourcesShopItemType.ZeppelinOfCrystals:
			return "crystals_06";

		case Common.Types.ResourcesShopItemType.StackOfGold:
			return "gold_01";
		case Common.Types.ResourcesShopItemType.BagOfGold:
			return "gold_02";
		case Common.Types.ResourcesShopItemType.ChestOfGold:
			return "gold_03";
		case Common.Types.ResourcesShopItemType.CartOfGold:
			return "gold_04";
		case Common.Types.ResourcesShopItemType.ShipOfGold:
			return "gold_05";
		case Common.Types.ResourcesShopItemType.ZeppelinOfGold:
			return "gold_06";
		}
		Log.e("Not identify spriteName by type: {0}", type);
		return string.Empty;
	}
	
	void SetProductInfo ( Common.Types.ResourcesShopItemType type )
	{
		title.text = LangTextByType(type);
		buyButtonLabel.text = Language.Get("General:General.Buy");
		
		// Copies the title already resolved above, so statistics report the same localized name.
		packageTitle = title.text;
		icon.spriteName = SpriteNameByType(type);
		// MarkAsChanged makes NGUI rebuild the sprite after its name changes.
		icon.MarkAsChanged();
		
		string amountString;
		bool recomended, sale;
		// The amount text and the recommended and sale flags come from the storage item for this
		// type.
		ResourcesShopLoader.ProductInfo(type, out amountString, out recomended, out sale);
		
		description.text = amountString;
		recomendedIcon.gameObject.SetActive(recomended);
		saleIcon.gameObject.SetActive(sale);
	}
	
	public void SetProduct ( IAPProductInfo iapProductInfo )
	{
		iapProduct = iapProductInfo;
		price.text = iapProductInfo.PriceText;
		// The price text comes from the store product; everything else comes from the storage data
		// for its type.
		SetProductInfo(iapProductInfo.ItemType);
	}

	public void SetFree ()
	{
		itemType = Common.Types.ResourcesShopItemType.FreeCrystals;
		
		title.text = Language.Get("Resources.FreeCrystalsTitle", "Screens");
		packageTitle = Language.Get("Resources.FreeCrystalsTitle", "Screens");
		description.text = Language.Get("Resources.FreeCrystalsText", "Screens");
		buyButtonLabel.text = Language.Get("General:General.Get");
		
		icon.spriteName = "crystals_free";
		icon.MarkAsChanged();
	}

	/// <summary>
	/// A UIPanel is optional on this object; HardRefresh runs only when one is present.
	/// </summary>
	void UpdatePanel() 
	{
		var dragPanel = GetComponent<UIPanel>();
		if (dragPanel != null)
		{
			dragPanel.HardRefresh();
		}
	}
	
	void ButtonClicked ()
	{
		// The free-crystals entry starts no purchase here.
		if (itemType == Common.Types.ResourcesShopItemType.FreeCrystals)
			return;
		
		Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Buy package {0}.", (byte)iapProduct.ItemType);
		
		PurchasesTool.BuyProduct(iapProduct.ItemType, iapProduct.productId, iapProduct.priceFloat, OnSuccessBuyResources);
		
	}
	
	void OnSuccessBuyResources ( Common.Operations.RequestAndResponse.BuyResourcesResponse response )
	{
		// The funds granted are looked up by package type, not read from the response.
		Common.Types.Funds funds = Common.Helpers.ResourcesHelper.GetPackageFunds(iapProduct.ItemType);
		
		AlertManager.ShowAlert(Language.Get("Screens:ResourcesShop.PurchaseCompleted"),
		                       Language.GetFormatted("Screens:ResourcesShop.SuccessfullyPurchased", EnumExtensions.ToPriceStr(funds)));
		
		// Any gold in the package selects the coin sound; otherwise the crystal sound plays.
		EffectsManager.instance.PlaySFX(funds.Gold > 0 ? "CoinsSFX" : "CrystalSFX" );
		
		if (AccountState.PurchasesEnabled)
		{
			string priceCurrency = iapProduct.currencyCode;
			float price = Common.Helpers.ResourcesHelper.GetResourcesPrice(iapProduct.ItemType);
			// The price is converted to whole cents, so 4.99 becomes 499; RoundToInt absorbs float
			// error such as 498.99997.
			int priceInCents = UnityEngine.Mathf.RoundToInt(price * 100);
			// The purchase type uses the same gold test as the sound.
			RealMoneyPurchase purchaseType = (funds.Gold > 0) ? RealMoneyPurchase.Gold : RealMoneyPurchase.Crystals;

			Statistics.AddRealPurchaseEvent(purchaseType, iapProduct.ItemType, priceCurrency, priceInCents, iapProduct.productId);
			Statistics.AddFlurryEvent("Real money purchase", "PurchaseType", purchaseType, "PackageID", iapProduct.ItemType, "PackageTitle", packageTitle, "Currency", priceCurrency, "Price", price);
			Statistics.AddFundsReceiveEvent(RewardSource.ResourcePackage, (byte)iapProduct.ItemType, funds);
		}
		
		Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Buy package {0}.", (int)(byte)iapProduct.ItemType);
	}
	
}
