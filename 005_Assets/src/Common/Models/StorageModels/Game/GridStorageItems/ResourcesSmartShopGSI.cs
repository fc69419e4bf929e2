/*
 * Describes smart shop offers keyed by a subset of ResourcesShopItemType. Each row holds a hero, a
 * promotion type, an item list, a level range, a dollar price, a key string and two timing values.
 * The plain resources shop shares this enum, but keys here are built under ResourcesSmartShop
 * rather than ResourcesShop. The grid overrides no column sources, so any grid-wide columns come
 * from its base.
 */
using System;
using System.Collections.Generic;
using Common.Helpers;
using Common.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common.Unity3d.Extensions;
using Obravel.Extentions;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ResourcesSmartShopGRSI : GridRowStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						CustomLibrary.Hero,
						CustomLibrary.Promotion,
						CustomLibrary.BaseItemIdLevelArray,
						BaseLibrary.Byte,
						BaseLibrary.Byte,
						BaseLibrary.Float,
						BaseLibrary.String,
						BaseLibrary.UShort,
						BaseLibrary.UShort
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "Hero", "Type","Items ID", "Min lvl", "Max lvl", "Price in USD", "Keys", "Duration in minutes", "Regeneration time in hours" }; }
        }

		public HeroType Hero { get { return Get<HeroType>(0); } }
		public PromotionType Type { get { return Get<PromotionType>(1); } }
		public BaseItemIdLevel[] Items { get { return Get<BaseItemIdLevel[]>(2); } }
		public byte MinLevel { get { return Get<byte>(3); } }
		public byte MaxLevel { get { return Get<byte>(4); } }
		public float Usd { get { return Get<float>(5); } }
		public string Key { get { return Get<string>(6); } }
		public ushort DurationInMinutes { get { return Get<ushort>(7); } }
		public ushort RegenerationInHours { get { return Get<ushort>(8); } }
    }

    public class ResourcesSmartShopSK : GridStorageKey<ResourcesShopItemType>
    {
        public ResourcesSmartShopSK() : base((byte)StorageKeyType.ResourcesSmartShop) { }
        /// <summary>
        /// Stores the item value unchanged, with no +1 offset, and overrides no ToViewString.
        /// </summary>
        public ResourcesSmartShopSK(ResourcesShopItemType resourcesShopItemType) : base((byte)StorageKeyType.ResourcesSmartShop, (byte)resourcesShopItemType) { }
    }

    public class ResourcesSmartShopGSI : GridStorageItem<ResourcesShopItemType, ResourcesSmartShopGRSI, ResourcesSmartShopSK>
	{
        protected override IEnumerable<ResourcesShopItemType> InnerKeys
        {
            get
            {
                // Keeps values whose byte lies from EarthGear to WizardsMaster inclusive,
                // comparing numbers rather than declaration order. It skips MagePackage even
                // inside that range.
                foreach (var resourcesShopItemType in EnumExt.Elements<ResourcesShopItemType>())
                {
                    if ((byte)resourcesShopItemType < (byte)ResourcesShopItemType.EarthGear) continue;
                    if ((byte)resourcesShopItemType > (byte)ResourcesShopItemType.WizardsMaster) continue;
                    if (resourcesShopItemType == ResourcesShopItemType.MagePackage) continue;
                    yield return resourcesShopItemType;
                }
            }
        }

        protected override ResourcesSmartShopSK GetStorageKey(ResourcesShopItemType key)
        {
            return new ResourcesSmartShopSK(key);
        }

        protected override ResourcesSmartShopSK GetStorageKey(string key)
        {
            // Uses the same name-or-number parse as the plain shop; unknown text makes Enum.Parse
            // throw.
            return GetStorageKey((ResourcesShopItemType)(byte)Enum.Parse(typeof(ResourcesShopItemType), key));
        }

        protected override int Count
        {
            // Fixed at 79 rather than counted from InnerKeys, so the two agree only if both are
            // updated together.
            get { return 79; }
        }
    }
}
