/*
 * Holds the starting equipment tables and the buy and sell price rules for items. BuyPrice and
 * SellFunds both unpack an item level count through CraftHelper into a level, a count and a chance
 * level. Buy prices of chest items are taken from the chest storage entry, crystal armor and
 * weapons get a shop multiplier, and every buy price grows by 20% per level. Sell prices add the
 * summed per-level cost to a quality-scaled base and keep a tenth of it. Each stat and chest
 * lookup calls Storage.Get again rather than holding a reference.
 */
using System.Collections.Generic;

using System.Linq;

using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Items = Common.Types.Items;
using Obravel.Extentions;
using Obravel.Storage;

namespace Common.Helpers
{
    public class ItemHelper
    {
		/// <summary>
		/// Fraction of the buy-based total that a sale returns; the crystal branch of SellFunds
		/// also applies it to the gold part.
		/// </summary>
		public const float SellFactor = 0.1f;

        /// <summary>
        /// These are the same two slots that each inner dictionary of DefaultHeroItemsDictionary
        /// fills.
        /// </summary>
        public static readonly EquippedSlotType[] DefaultEquippedSlotTypes = new[]
        {
            EquippedSlotType.Weapon, 
            EquippedSlotType.Armor
        };

        /// <summary>
        /// Each listed hero maps Weapon and Armor to its starting item; indexing with an unlisted
        /// hero type throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<HeroType, Dictionary<EquippedSlotType, BaseItemType>> DefaultHeroItemsDictionary = new Dictionary<HeroType, Dictionary<EquippedSlotType, BaseItemType>>
        {
            {
                HeroType.SwordsMan,
                new Dictionary<EquippedSlotType, BaseItemType>()
                {
                    { EquippedSlotType.Weapon, BaseItemType.RustySword },
                    { EquippedSlotType.Armor, BaseItemType.FullArmor }
                }
            },
            {
                HeroType.Archer,
                new Dictionary<EquippedSlotType, BaseItemType>()
                {
                    { EquippedSlotType.Weapon, BaseItemType.BrokenBow },
                    { EquippedSlotType.Armor, BaseItemType.LightArmor }
                }
            },
            {
                HeroType.AxeMan,
                new Dictionary<EquippedSlotType, BaseItemType>()
                {
                    { EquippedSlotType.Weapon, BaseItemType.BluntAxe },
                    { EquippedSlotType.Armor, BaseItemType.HeavyArmor }
                }
            },
            {
                HeroType.Mage,
                new Dictionary<EquippedSlotType, BaseItemType>()
                {
                    { EquippedSlotType.Weapon, BaseItemType.OnlyDamage1 },
                    { EquippedSlotType.Armor, BaseItemType.LightArmor }
                }
            }
        };

        public static readonly BaseItemType[] DefaultUserItems = new[]
        {
            BaseItemType.GemTutorial,
            BaseItemType.DefenseX10,
        };


        private static CrystalShopStorageItem CrystalShopStorageItem
        {
            get { return Storage.Get<CrystalShopStorageItem>(new SimpleStorageKey(StorageKeyType.CrystalShop)); }
        }

        public static Funds BuyPrice(Funds basePrice, int itemLevelCount, int id, SlotType slot, QualityType quality)
        {
            int level, count, chanceLevel;
			// Only level is used here; count and chanceLevel are unpacked but ignored.
			CraftHelper.CraftParamsFromItemLevel(itemLevelCount, out level, out count, out chanceLevel);

            // id goes through short into BaseItemType; only the five chest types convert,
            // everything else keeps the passed basePrice.
            var key = Convert((BaseItemType)(short)id);
            if (key != null)
            {
                var gem = GetStorageItem((ChestItemType) key);
                // The chest's stored price replaces the incoming basePrice entirely before the
                // later multipliers apply.
                basePrice = gem.GetFunds;
            }

            if (quality == QualityType.Crystal)
            {
                if (slot == SlotType.Armor || slot == SlotType.Weapon)
                {
                    // Only crystal-quality armor and weapons get the shop multiplier; other slots
                    // of crystal quality do not.
                    basePrice *= (float)CrystalShopStorageItem.PriceMultiplier;
                }
            }

            // The level factor is 1 + 0.2·level, so level 3 scales the price by 1.6.
            return basePrice * (1f + (level * 0.2f));
        }

        /// <summary>
        /// Maps the chest base item types to their matching ChestItemType and returns null for
        /// anything else, which BuyPrice treats as "not a chest".
        /// </summary>
        private static ChestItemType? Convert(BaseItemType baseItemType)
        {
            switch (baseItemType)
            {
                case BaseItemType.GemChestRegular:
                    return ChestItemType.GemChestRegular;
                case BaseItemType.GemChestCrystal:
                    return ChestItemType.GemChestCrystal;
                case BaseItemType.GearChestRegular:
                    return ChestItemType.GearChestRegular;
                case BaseItemType.GearChestCrystal:
                    return ChestItemType.GearChestCrystal;
                case BaseItemType.GearChestLegendary:
                    return ChestItemType.GearChestLegendary;
            }
            return null;
        }

        public static Funds SellFunds(Funds buyItemFunds, int itemLevelCount, QualityType quality, bool isCraftable)
        {
            int level, count, chanceLevel;
			CraftHelper.CraftParamsFromItemLevel(itemLevelCount, out level, out count, out chanceLevel);

            var itemSellPrice = buyItemFunds;
            if (quality == QualityType.Crystal)
            {
                // For craftable items the bonus is chanceLevel − 4, floored at 1: chanceLevel 7
                // gives 3, chanceLevel 5 gives 1. This branch returns early, combining crystals ×
                // 15 × bonus with a tenth of the summed level gold, rounded, into one value.
                int crystalAdd = isCraftable ? System.Math.Max(chanceLevel - 4, 1) : 1;
                return new Funds(itemSellPrice.Crystal * 15 * crystalAdd + DoubleExt.Round(CraftHelper.GetSumFundsByLevel(buyItemFunds, level).Gold * SellFactor));
            }

            if (quality == QualityType.Legendary)
            {
                // Legendary multiplier: chanceLevel 7 gives (7 − 4) / 1.5 = 2; anything under 5.5
                // is raised to 1.
                float l = isCraftable ? System.Math.Max((chanceLevel - 4) / 1.5f, 1) : 1;
                itemSellPrice *= l;
            }

            if (quality == QualityType.Exclusive)
            {
                // Exclusive uses a divisor of 2, so chanceLevel 10 gives 3.
                float r = isCraftable ? System.Math.Max((chanceLevel - 4) / 2f, 1) : 1;
                itemSellPrice *= r;
            }

            // Non-crystal qualities add the cost summed over all levels, then keep SellFactor of
            // the total.
            itemSellPrice += CraftHelper.GetSumFundsByLevel(buyItemFunds, level);
            return itemSellPrice * SellFactor;
        }

        /// <summary>
        /// Cache for the craftable default packed level, computed on the first craftable call and
        /// reused afterwards.
        /// </summary>
        private static int? _defaultItemCraftLevel;

        public static int DefaultItemCraftLevelOrCount(bool isCraftable)
        {
            if (isCraftable)
            {
                if (!_defaultItemCraftLevel.HasValue)
                {
                    int i;
                    // The packed value for the arguments 0, 0, 5 is stored once; non-craftable
                    // items always get 0.
                    CraftHelper.CraftParamsToItemLevel(0, 0, 5, out i);
                    _defaultItemCraftLevel = i;
                }

                return (int) _defaultItemCraftLevel;
            }
            return 0;
        }



        /// <summary>
        /// The getter runs Storage.Get on every access, so GetWeaponStat reads storage twice: once
        /// for the null check and once for the lookup.
        /// </summary>
        private static WeaponStatsGSI WeaponStats { get { return Storage.Get<WeaponStatsGSI>(new WeaponStatsStorageKey()); } }
        private static ItemStatsGRSI GetWeaponStat(Items.WeaponItem itemType)
        {
            ItemStatsGRSI stat;
            // Returns null both when the weapon table is missing and when the id has no entry.
            if (WeaponStats != null)
            {
                if (WeaponStats.Values.TryGetValue(itemType, out stat))
                    return stat;
            }
            return null;
        }

        private static ArmorStatsGSI ArmorStats { get { return Storage.Get<ArmorStatsGSI>(new ArmorStatsStorageKey()); } }
        private static ItemStatsGRSI GetArmorStat(Items.ArmorItem itemType)
        {
            ItemStatsGRSI stat;
            if (ArmorStats != null)
            {
                if (ArmorStats.Values.TryGetValue(itemType, out stat))
                    return stat;
            }
            return null;
        }

        private static RingStatsGSI RingStats { get { return Storage.Get<RingStatsGSI>(new RingStatsStorageKey()); } }
        private static ItemStatsGRSI GetRingStat(Items.RingItem itemType)
        {
            ItemStatsGRSI stat;
            if (RingStats != null)
            {
                if (RingStats.Values.TryGetValue(itemType, out stat))
                    return stat;
            }
            return null;
        }

        /// <summary>
        /// itemId is cast through short into the slot's item enum; slots other than weapon, armor
        /// and ring yield null.
        /// </summary>
        public static ItemStatsGRSI GetItemStats(SlotType slot, int itemId)
        {
            switch (slot)
            {
                case SlotType.Weapon:
                    return GetWeaponStat((Items.WeaponItem)(short)itemId);
                case SlotType.Armor:
                    return GetArmorStat((Items.ArmorItem)(short)itemId);
				case SlotType.Ring:
                	return GetRingStat((Items.RingItem)(short)itemId);
            }
            return null;
        }

        /// <summary>
        /// BuyPrice reads GetFunds from the entry returned here to price chest items.
        /// </summary>
        public static ChestGRSI GetStorageItem(ChestItemType key)
        {
            return StorageItem.Get(key);
        }
        private static ChestGSI StorageItem
        {
            get { return Storage.Get<ChestGSI>(new ChestStorageKey()); }
        }
    }
}
