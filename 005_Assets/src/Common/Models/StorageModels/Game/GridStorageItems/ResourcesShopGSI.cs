/*
 * Describes the resources shop, where each item row holds a value, a bonus, a status label and a
 * dollar price. The grid itself holds one byte, read as ResourcesStatus. Item keys run over a
 * contiguous range of ResourcesShopItemType, and each key maps to a ResourcesShopStorageKey that
 * stores the enum byte without any offset.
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
    public class ResourcesShopGRSI : GridRowStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						BaseLibrary.Int,
						BaseLibrary.Int,
						BaseLibrary.Byte,
						BaseLibrary.Float
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "value", "bonus", "status", "usd" }; }
        }

		public int Value { get { return Get<int>(0); } }
		public int Bonus { get { return Get<int>(1); } }
        /// <summary>
        /// The byte column is cast straight to ItemStatusLabel, so any byte value passes through,
        /// even one that names no label.
        /// </summary>
        public ItemStatusLabel Status { get { return (ItemStatusLabel)Get<byte>(2); } }
		public float Usd { get { return Get<float>(3); } }
    }

    public class ResourcesShopGSI :  GridStorageItem<ResourcesShopItemType, ResourcesShopGRSI, ResourcesShopStorageKey>
	{
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						BaseLibrary.Byte
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "Free config" }; }
        }

        public ResourcesStatus Status { get { return (ResourcesStatus)Get<byte>(0); } }

        protected override IEnumerable<ResourcesShopItemType> InnerKeys
        {
            get
            {
                // Steps by the enum's byte value from StackOfCrystals to ZeppelinOfGold inclusive,
                // so it depends on the numeric order of that range.
                for (var i = ResourcesShopItemType.StackOfCrystals; i <= ResourcesShopItemType.ZeppelinOfGold; i = (ResourcesShopItemType)(byte)((byte)i + 1))
                    yield return i;
            }
        }

        protected override ResourcesShopStorageKey GetStorageKey(ResourcesShopItemType key)
        {
            return new ResourcesShopStorageKey(key);
        }

        protected override ResourcesShopStorageKey GetStorageKey(string key)
        {
            // Enum.Parse accepts a member name or a numeric string and throws on text that matches
            // neither.
            return GetStorageKey((ResourcesShopItemType)(byte)Enum.Parse(typeof(ResourcesShopItemType), key));
        }

        protected override int Count
        {
            // Fixed at 12; nothing in the code ties it to the number of keys InnerKeys yields.
            get { return 12; }
        }
    }
}
