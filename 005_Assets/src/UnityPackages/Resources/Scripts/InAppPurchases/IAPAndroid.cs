/*
 * Requests store data for a fixed set of product ids and sorts the replies into resource packs and
 * promotions. Init sends one request through IAP.requestProductData and ignores further calls
 * while it is pending. OnRequestProduct rebuilds both lists, hands them to ResourcesShopLoader and
 * PromotionManager, and only then reports Inited.
 */
using Obravel.Logger;
using System.Collections.Generic;
using Common.Types;
using Common.Helpers;


public class IAPAndroid : IIAP
{
    /// <summary>
    /// Both lists start empty and are replaced on every callback, so callers see empty lists until
    /// the first reply arrives.
    /// </summary>
    List<IAPProductInfo> resourcesProducts = new List<IAPProductInfo>();
    List<IAPProductInfo> promotionsProducts = new List<IAPProductInfo>();
    /// <summary>
    /// This is true while a request is pending, so repeated Init calls return early. The callback
    /// clears it.
    /// </summary>
    bool inInited = false;
    /// <summary>
    /// This becomes true only after a non-null product list has been processed. A null reply leaves
    /// it false.
    /// </summary>
    bool iapInited = false;

    public List<IAPProductInfo> ResourcesProducts {
        get {
            return resourcesProducts;
        }
    }

    public List<IAPProductInfo> PromotionsProducts {
        get {
            return promotionsProducts;
        }
    }

    /// <summary>
    /// Reports whether product data has arrived, not whether Init has been called.
    /// </summary>
    public bool Inited {
        get {
            return iapInited;
        }
    }

    public void Init ()
    {
        if (inInited) {
            return;
        }

        string crystalType = "Resources";
        string promotionType = "Promotions";

        // Every product id that gets requested is listed here. An id missing from this table is
        // never fetched.
        Dictionary<string, string> keysMatcher =
            new Dictionary<string, string>() {
            { "com.ralratia.elements.stackofcrystal", crystalType },
            { "com.ralratia.elements.bagofcrystal", crystalType },
            { "com.ralratia.elements.chestofcrystal", crystalType },
            { "com.ralratia.elements.cartofcrystal", crystalType },
            { "com.ralratia.elements.shipofcrystal", crystalType },
            { "com.ralratia.elements.zeppelinofcrystal", crystalType },
            { "com.ralratia.elements.stackofgold", crystalType },
            { "com.ralratia.elements.bagofgold", crystalType },
            { "com.ralratia.elements.chestofgold", crystalType },
            { "com.ralratia.elements.cartofgold", crystalType },
            { "com.ralratia.elements.shipofgold", crystalType },
            { "com.ralratia.elements.zeppelinofgold", crystalType },
            { "com.ralratia.elements.airforce", promotionType },
            { "com.ralratia.elements.alchemistswonder", promotionType },
            { "com.ralratia.elements.archersfervor", promotionType },
            { "com.ralratia.elements.archersguidance", promotionType },
            { "com.ralratia.elements.crystaldesire", promotionType },
            { "com.ralratia.elements.crystalmadness", promotionType },
            { "com.ralratia.elements.crystalmess", promotionType },
            { "com.ralratia.elements.crystalpower", promotionType },
            { "com.ralratia.elements.earthgear", promotionType },
            { "com.ralratia.elements.fieryset", promotionType },
            { "com.ralratia.elements.goldfever", promotionType },
            { "com.ralratia.elements.goldmountains", promotionType },
            { "com.ralratia.elements.goldrush", promotionType },
            { "com.ralratia.elements.knightsascension", promotionType },
            { "com.ralratia.elements.knightsvigilance", promotionType },
            { "com.ralratia.elements.knightsembrace", promotionType },
            { "com.ralratia.elements.potionmaster", promotionType },
            { "com.ralratia.elements.potionsthirst", promotionType },
            { "com.ralratia.elements.riversofgold", promotionType },
            { "com.ralratia.elements.warriorstenacity", promotionType },
            { "com.ralratia.elements.warriorswrath", promotionType },
            { "com.ralratia.elements.warriorscalling", promotionType },
            { "com.ralratia.elements.wellbrewedelixirs", promotionType },
            { "com.ralratia.elements.archerswish", promotionType },
            { "com.ralratia.elements.magicset", promotionType },
            { "com.ralratia.elements.wizardsmind", promotionType },
            { "com.ralratia.elements.wizardspower", promotionType },
            { "com.ralratia.elements.wizardsmiracles", promotionType }
        };

        Log.i("IAP.requestProductData");

        string[] keys =
            new List<string>(keysMatcher.Keys).ToArray();
        // The pending flag is set before the request. That way a callback that runs during the
        // call still clears it, instead of being overwritten afterwards.
        inInited = true;
        // OnRequestProduct receives the reply.
        IAP.requestProductData(keys, keys, OnRequestProduct);
    }

    private void OnRequestProduct(List<IAPProduct> products)
    {
        // This is cleared first, so even a failed, null reply allows Init to request again.
        inInited = false;
        // The lists are replaced rather than cleared, so lists handed out earlier through the
        // properties keep their old contents.
        resourcesProducts = new List<IAPProductInfo>();
        promotionsProducts = new List<IAPProductInfo>();

        // On a null reply both lists stay empty, nothing reaches the shop or promotions, and
        // Inited stays false.
        if (products == null) {
            Log.i("OnRequestProduct failed products null");
            return;
        }

        foreach (var prod in products) {
            if (prod == null) {
                Log.i("productListReceived key == null");
                continue;
            }

            IAPProductInfo product = new IAPProductInfo(prod);
            // Crystal and gold packs go to the resources list, and every other item type goes to
            // promotions.
            if (product.ItemType.IsCrystalPack() || product.ItemType.IsGoldPack()) {
                resourcesProducts.Add(product);
            }
            else {
                promotionsProducts.Add(product);
            }
        }

        ResourcesShopLoader.SetProductList(resourcesProducts);
        PromotionManager.SetPromotions(promotionsProducts);
        // This is set last, after both consumers have their lists.
        iapInited = true;
    }
}
