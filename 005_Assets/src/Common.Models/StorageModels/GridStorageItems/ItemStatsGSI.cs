/*
 * Abstract base for item stat grids. It is an enum-keyed grid whose rows are all ItemStatsGRSI,
 * parameterised by the item key type T and its storage key T1. It stores no columns of its own, so
 * a subclass only picks T and T1.
 */
using System.Collections.Generic;
using Obravel.Extentions;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Obravel.ByteParser.DataTypes.KeyTypes;
using Common.Types;

namespace Common.Models.StorageModels.GridStorageItems
{
	public abstract class ItemStatsGSI<T, T1> : EnumKeyGSI<T, ItemStatsGRSI, T1>
        where T : struct
		where T1 : GridStorageKey, new()
	{
	    protected ItemStatsGSI() : base()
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
    }
}
