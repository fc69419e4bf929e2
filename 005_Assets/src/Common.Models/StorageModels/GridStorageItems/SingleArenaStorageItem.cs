/*
 * Single-arena settings: an int fight price in gold and a byte minimum hero level, read by column
 * position. GetFightPrice turns the price into Funds.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class SingleArenaStorageItem : BaseStorageItem
	{
	    public SingleArenaStorageItem() : base()
		{
		}
		#region BaseStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Byte);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Fight price in gold",   "Min hero level"
				};
			}
		}
		#endregion

		#region Properties

		public int FightPriceInGold { get { return Get<int>(0); } } 
		public byte MinHeroLevel { get { return Get<byte>(1); } }


		#endregion
		#region Methods

		public Funds GetFightPrice()
		{
			// Only gold is charged. For example, a price of 50 gives Funds(50, 0, 0).
			return new Funds(FightPriceInGold, 0, 0);
		}

		#endregion
    }
}
