using System;
using Common.Operations.RequestAndResponse;
using Common.Types;
using Obravel.Logger;

/// <summary>
/// Real-money purchases: the store (IAPManager / prime31 IAP) takes the payment, then the game server
/// is told (BuyResources) and gives the goods. A purchase paid in the store and not yet taken by the
/// server stays in UnfinishedPurchase (the game then keeps the connection) and is sent again. A purchase the
/// store did not take is shown as failed.
/// </summary>
public static class PurchasesTool
{
    public class Purchase
    {
        public ResourcesShopItemType type;
        public string productId;
        public float price;
        public string receipt;
        public Action<BuyResourcesResponse> onSuccess;
    }

    public static Purchase UnfinishedPurchase { get; private set; }

    public static void Initialize()
    {
        IAPManager.Instance.Init();
        if (UnfinishedPurchase != null && PhotonNetwork.connected)
        {
            SendToServer(UnfinishedPurchase);
        }
    }

    public static string FullProductID(string productName, DevicePlatformType platform)
    {
        return "com.ralratia.elements." + productName;
    }

    public static void BuyProduct(ResourcesShopItemType type, string productId, float price, Action<BuyResourcesResponse> onSuccess)
    {
        if (string.IsNullOrEmpty(productId))
        {
            productId = FullProductID(type.ToString().ToLower(), AccountState.CurrentPlatform);
        }
        Log.i("[Purchases] buy {0} ({1}) for {2}", type, productId, price);
        AlertManager.ShowLoadingAlert(null);
        IAP.purchaseConsumableProduct(productId, (paid, receipt) =>
        {
            if (!paid)
            {
                AlertManager.HideAlert();
                Log.i("[Purchases] {0} not bought: {1}", productId, receipt);
                AlertManager.ShowAlertLang("Screens:ResourcesShop.PurchaseFailed");
                return;
            }
            UnfinishedPurchase = new Purchase { type = type, productId = productId, price = price, receipt = receipt, onSuccess = onSuccess };
            StartOnServer(UnfinishedPurchase);
        });
    }

    // The server is told a paid purchase is coming (StartBuyResources), then it is sent (BuyResources).
    private static void StartOnServer(Purchase purchase)
    {
        CustomNetwork.Operations.StartBuyResourcesOp.SendRequest(
            response => SendToServer(purchase),
            new StartBuyResourcesRequest((byte)purchase.type, StorageClient.Version),
            code =>
            {
                AlertManager.HideAlert();
                Log.w("[Purchases] server did not start purchase {0}: {1}", purchase.productId, code);
            });
    }

    private static void SendToServer(Purchase purchase)
    {
        CustomNetwork.Operations.BuyResourcesOp.SendRequest(
            response =>
            {
                AlertManager.HideAlert();
                if (UnfinishedPurchase == purchase)
                {
                    UnfinishedPurchase = null;
                }
                if (purchase.onSuccess != null)
                {
                    purchase.onSuccess(response);
                }
            },
            new BuyResourcesRequest((byte)purchase.type, purchase.price, purchase.price.ToString(), purchase.receipt,
                                    purchase.productId, string.Empty, StorageClient.Version),
            code =>
            {
                AlertManager.HideAlert();
                Log.w("[Purchases] server did not take purchase {0}: {1}", purchase.productId, code);
            });
    }
}
