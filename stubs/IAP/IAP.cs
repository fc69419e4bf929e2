// Stand-in for prime31's IAP Combo plug-in (IAP, IAPProduct): a store without payments. A product request
// answers at once with the products asked for; a purchase answers unpaid (see purchaseConsumableProduct).
using System;
using System.Collections.Generic;

public class IAPProduct
{
    public string productId;
    public string title;
    public string price;
    public string description;
    public string currencyCode;

    public override string ToString()
    {
        return string.Format("<IAPProduct> ID: {0}, title: {1}, price: {2}, description: {3}, currencyCode: {4}",
            productId, title, price, description, currencyCode);
    }
}

public static class IAP
{
    // A purchase of a consumable product (purchaseConsumableProduct): the stand-in store charges nobody, so it
    // answers unpaid; only a test's own call may set PaidAnswer (the receipt) to make the next purchase answer paid.
    public static string PaidAnswer;

    // Receipts the store has issued for paid purchases (the game server accepts only these, each once).
    static readonly HashSet<string> issuedReceipts = new HashSet<string>();
    public static bool RedeemReceipt(string receipt) { return receipt != null && issuedReceipts.Remove(receipt); }

    public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
    {
        string answer = PaidAnswer;
        PaidAnswer = null;
        if (answer != null) issuedReceipts.Add(answer);
        if (completionHandler != null) completionHandler(answer != null, answer ?? "billing is not available");
    }

    // The store lists each product asked for, at the one price the stand-in store sets for every product.
    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        var products = new List<IAPProduct>();
        foreach (string id in androidSkus ?? iosProductIdentifiers ?? new string[0])
            products.Add(new IAPProduct { productId = id, title = id, price = "0.99 $", description = id, currencyCode = "USD" });
        if (completionHandler != null) completionHandler(products);
    }
}
