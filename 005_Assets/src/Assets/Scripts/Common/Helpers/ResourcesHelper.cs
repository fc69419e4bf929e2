/*
 * Maps store product ids to shop item types and builds promotion data for resource packages from
 * two catalogs held in Storage. An id is normalised by stripping a platform-specific prefix and
 * lowercasing it. It is then matched against fixed crystal and gold names, or failing that against
 * the keys of the smart-shop catalog. Crystal and gold packages take their price and contents from
 * the resources-shop catalog, while types at or above EarthGear come from the smart-shop catalog.
 * Both catalogs are fetched through Storage.Get on every property access.
 */
using System;
using System.Collections.Generic;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Obravel.Extentions;
using Obravel.Logger;
using Obravel.Storage;
using AmountType = Common.Types.AmountType;

namespace Common.Helpers
{
    public partial class ResourcesHelper
    {
        public const string productPrefix = "com.ralratia.elements.";
        public const string productPrefixPelvimex = "com.pelvimex.elements.";
        public const string productPrefixUnityEditor = "ResourcesShop.Package.";

        /// <summary>
        /// With fullId false the id is only lowercased. Otherwise every occurrence of the platform
        /// prefix is removed first, so prefix plus "BagOfCrystals" becomes "bagofcrystals" and maps
        /// to BagOfCrystals.
        /// </summary>
        public static ResourcesShopItemType GetTypeFromId(DevicePlatformType devicePlatformType, string idString, bool fullId = true)
        {
            var productPrefix = GetProductPrefix(devicePlatformType);
            // Replace matches the prefix case-sensitively before lowercasing, so a prefix written
            // in a different case stays in the string and the lookup falls to the default branch.
            var normalS = fullId ? idString.Replace(productPrefix, string.Empty).ToLower() : idString.ToLower();
            switch (normalS)
            {
                case "stackofcrystal":
                case "stackofcrystals":
                case "test_crystal_01":
                    return ResourcesShopItemType.StackOfCrystals;
                case "bagofcrystal":
                case "bagofcrystals":
                case "test_crystal_02":
                    return ResourcesShopItemType.BagOfCrystals;
                case "chestofcrystal":
                case "chestofcrystals":
                    return ResourcesShopItemType.ChestOfCrystals;
                case "cartofcrystal":
                case "cartofcrystals":
                    return ResourcesShopItemType.CartOfCrystals;
                case "shipofcrystal":
                case "shipofcrystals":
                    return ResourcesShopItemType.ShipOfCrystals;
                case "zeppelinofcrystal":
                case "zeppelinofcrystals":
                    return ResourcesShopItemType.ZeppelinOfCrystals;

                case "stackofgold":
                    return ResourcesShopItemType.StackOfGold;
                case "bagofgold":
                    return ResourcesShopItemType.BagOfGold;
                case "chestofgold":
                    return ResourcesShopItemType.ChestOfGold;
                case "cartofgold":
                    return ResourcesShopItemType.CartOfGold;
                case "shipofgold":
                    return ResourcesShopItemType.ShipOfGold;
                case "zeppelinofgold":
                    return ResourcesShopItemType.ZeppelinOfGold;
                default:
                    // This fallback compares the lowercased id with each smart-shop entry's Key
                    // and returns the first match. A Key containing capitals can never match.
                    if (SmartShopingSI != null && SmartShopingSI.Values != null)
                    {
                        foreach (var kv in SmartShopingSI.Values)
                        {
                            if (normalS == kv.Value.Key)
                                return kv.Key;
                        }
                    }
                    // An unknown id is logged and reported as Invalid rather than throwing.
                    Log.e("Not found {0} {1}", normalS, idString);
                    return ResourcesShopItemType.Invalid;
            }
        }

        /// <summary>
        /// Unity gets the editor prefix and WP8 its own prefix. Every other platform, None
        /// included, uses the default prefix.
        /// </summary>
        public static string GetProductPrefix(DevicePlatformType devicePlatformType)
        {
            switch (devicePlatformType)
            {
                case DevicePlatformType.Unity:
                    return productPrefixUnityEditor;
                case DevicePlatformType.WP8:
                    return productPrefixPelvimex;
                default: 
                    return productPrefix;
            }
        }

        public static PromotionData GetPackageFundsPromotion(ResourcesShopItemType shopItemType)
        {
            var funds = GetPackageFunds(shopItemType);
            // The non-short-circuit | evaluates both properties and throws when the funds are
            // invalid or empty.
            if (!funds.Valid | !funds.NotEmpty)
            {
                throw new Exception(string.Format("Error GetPackageFundsPromotion funds not valid shopItemType: {0}", shopItemType));
            }

            var list = new List<BaseItemIdLevel>();
            // Only amount types with a positive count become items, each converted to its base
            // item type id.
            foreach (var amountType in EnumExt.Elements<AmountType>())
            {
                var count = funds.Get(amountType);
                if (count > 0)
                    list.Add(new BaseItemIdLevel((int) GameParams.GetBaseItemTypeByAmountType(amountType), count));
            }

            return new PromotionData(shopItemType, list.ToArray(), GetResourcesPrice(shopItemType).ToString());
        }

        /// <summary>
        /// A missing catalog entry is logged and priced at 0.
        /// </summary>
        public static float GetResourcesPrice(ResourcesShopItemType type)
        {
            var result = GetStorageItem(type);
            if (result != null)
                return result.Usd;
            Log.e("GetResourcesPrice error: wrong resource type " + type);
            return 0;
        }

        /// <summary>
        /// The entry is used without a null check, so a type missing from the catalog throws here.
        /// For BagOfCrystals with Value 100 and Bonus 20, the result is Funds(0, 120, 0).
        /// </summary>
        public static Funds GetPackageFunds(ResourcesShopItemType shopItemType)
        {
            var result = GetStorageItem(shopItemType);

            int funds = result.Value + result.Bonus;

            // This relies on enum order: every crystal pack is declared up to ZeppelinOfCrystals,
            // and the later gold packs fill the first Funds slot instead.
            if (shopItemType <= ResourcesShopItemType.ZeppelinOfCrystals)
            {
                return new Funds(0, funds, 0);
            }

            else
            {
                return new Funds(funds, 0, 0);
            }
        }

        public static bool IsSale()
        {
            // This walks the contiguous enum range of all twelve crystal and gold packs. It
            // returns true at the first entry whose Status has the Promotonal flag set.
            for (var i = ResourcesShopItemType.StackOfCrystals; i <= ResourcesShopItemType.ZeppelinOfGold; i++)
            {
                var statusCode = GetStorageItem(i).Status;

                if ((statusCode & ResourcesStatusType.Promotonal) == ResourcesStatusType.Promotonal)
                {
                    return true;
                }
            }

            return false;
        }

        public static PromotionData GetPromotion(ResourcesShopItemType resourcePackage)
        {
            // A smart-shop type with no catalog entry falls through to the exception below. So
            // does any value below StackOfCrystals.
            if (resourcePackage >= ResourcesShopItemType.EarthGear)
            {
                var result = GetSmartShopingRSI(resourcePackage);
                if (result != null)
                    return GetPromotionData(resourcePackage, result);
            }
            else if (resourcePackage >= ResourcesShopItemType.StackOfCrystals)
            {
                return GetPackageFundsPromotion(resourcePackage);
            }

            throw new Exception(string.Format("Unknown resource package {0}", resourcePackage));
        }

        /// <summary>
        /// This is a lazy iterator, so the catalog is fetched only when enumeration starts. It
        /// yields one promotion per smart-shop entry.
        /// </summary>
        public static IEnumerable<PromotionData> GetAllPromotions()
        {
            foreach (var pair in SmartShopingSI.Values)
            {
                yield return GetPromotionData(pair.Key, pair.Value);
            }
        }


        public static PromotionData GetPromotionData(ResourcesShopItemType key, ResourcesSmartShopGRSI grsi)
        {
            // Only MagePackage carries a regeneration Funds of 50. Every other key passes null.
            Funds regenerationCrystals = key == ResourcesShopItemType.MagePackage ? new Funds(50) : null;
            // Level, duration and regeneration values are cast to int, which truncates any
            // fraction. The platform is always None here.
            return new PromotionData(key, grsi.Items, (int)grsi.MinLevel, (int)grsi.MaxLevel, grsi.Hero, grsi.Type, grsi.Usd.ToString(), (int)grsi.DurationInMinutes, (int)grsi.RegenerationInHours,
                DevicePlatformType.None, regenerationCrystals);
        }

        public static ResourcesShopGRSI GetStorageItem(ResourcesShopItemType key)
        {
            return StorageItem.Get(key);
        }
        /// <summary>
        /// Each access builds a new storage key and calls Storage.Get again. Callers that loop,
        /// like IsSale, repeat the lookup per item.
        /// </summary>
        public static ResourcesShopGSI StorageItem
        {
            get { return Storage.Get<ResourcesShopGSI>(new ResourcesShopStorageKey()); }
        }

        public static ResourcesSmartShopGRSI GetSmartShopingRSI(ResourcesShopItemType key)
        {
            return SmartShopingSI.Get(key);
        }
        /// <summary>
        /// This mirrors StorageItem for the smart-shop catalog, with a new key on every access.
        /// </summary>
        public static ResourcesSmartShopGSI SmartShopingSI
        {
            get { return Storage.Get<ResourcesSmartShopGSI>(new ResourcesSmartShopSK()); }
        }

    }
}
