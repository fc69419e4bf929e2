/*
 * Copies an IAPProduct's fields and adds two derived values: the item type, resolved from the
 * product id for Android, and the price parsed into a float.
 */
using Common.Types;

public class IAPProductInfo : IAPProduct {
    public IAPProductInfo (IAPProduct prod) {
        productId = prod.productId;
        title = prod.title;
        price = prod.price;
        description = prod.description;
        currencyCode = prod.currencyCode;

        ItemType = Common.Helpers.ResourcesHelper.GetTypeFromId(DevicePlatformType.Android, productId, true);
        // The raw price string stays available through PriceText for display, while priceFloat
        // holds the parsed number.
        priceFloat = price.GetFloatFromCustomString();
    }

    public ResourcesShopItemType ItemType { get; private set; }
    public float priceFloat { get; private set; }

    public string PriceText {
        get {
            return price;
        }
    }

	public override string ToString () {
        return string.Format("[IAPProduct[: productId: {0}, title: {1}, price: {2}, description: {3}, priceCurrencyCode: {4}]",
            productId, title, price, description, currencyCode);
    }
}
