/*
 * One row of the chest grid with five typed columns: three integer prices (gold, crystal, teeth),
 * a sale flag and an integer array of items. Each property reads its column by position, and
 * GetFunds bundles the three prices into one Funds value.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ChestGRSI : GridRowStorageItem
	{
	    public ChestGRSI() : base()
		{
		}
		#region GridRowStorageItem

		/// <summary>
		/// Each entry's position here is the column index the properties below pass to Get.
		/// Inserting or reordering an entry means updating the matching description and every later
		/// index.
		/// </summary>
		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Boolean);
					baseDataTypesSource.Add(BaseLibrary.IntArray);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"price in gold",   "price in crystal",   "price in teeth",   "sale",   "items"
				};
			}
		}
		#endregion

		#region Properties

		public int PriceInGold { get { return Get<int>(0); } } 
		public int PriceInCrystal { get { return Get<int>(1); } } 
		public int PriceInTeeth { get { return Get<int>(2); } } 
		public bool IsSale { get { return Get<bool>(3); } } 
		public int[] Items { get { return Get<int[]>(4); } }


		#endregion
		#region Properties

		public Funds GetFunds
		{
			get
			{
                // The argument order is gold, crystal, teeth. For example, prices 100, 5 and 0
                // give Funds(100, 5, 0).
                return new Funds(PriceInGold, PriceInCrystal, PriceInTeeth);
			}
		}

		#endregion
    }
}
