/*
 * Chest grid with one ChestGRSI row for each ChestItemType value. The grid has no columns of its
 * own, so both source lists are empty. Keys come straight from the enum and are wrapped in
 * ChestStorageKey. They can also be rebuilt from an enum member name.
 */
using System.Collections.Generic;
using Obravel.Extentions;
using System.Linq;
using System;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Obravel.ByteParser.DataTypes.KeyTypes;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ChestGSI : GridStorageItem<ChestItemType, ChestGRSI, ChestStorageKey>
	{
	    public ChestGSI() : base()
		{
		}
		#region BaseStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new string[]{
				}
				;
			}
		}
		#endregion
		#region GridStorageItem
		protected override System.Collections.Generic.IEnumerable<ChestItemType> InnerKeys
		{
			get
			{
				return EnumExt.Elements<ChestItemType>();
			}
		}

		protected override ChestStorageKey GetStorageKey(ChestItemType key)
		{
		    return new ChestStorageKey(key);
		}

		protected override ChestStorageKey GetStorageKey(String key)
		{
			// Enum.Parse throws on a name that is not a ChestItemType member. The result goes
			// through byte before being cast back to the enum.
			return GetStorageKey((ChestItemType)(byte)Enum.Parse(typeof(ChestItemType), key));
		}

		protected override int Count
		{
			// The enum is enumerated again on each call, so Count always equals the number of enum
			// values.
			get { return InnerKeys.Count(); }
		}

		#endregion
    }
}
