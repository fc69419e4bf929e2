// Stand-in for prime31's IAP Combo plug-in (IAP, IAPProduct): there is no store, so a product request
// answers at once with an empty product list.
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

    public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
    {
        if (completionHandler != null) completionHandler(new List<IAPProduct>());
    }
}
