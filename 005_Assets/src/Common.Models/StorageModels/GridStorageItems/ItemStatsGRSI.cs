/*
 * Stats row shared by the weapon, ring and armor grids. It holds ten columns: hero class, quality,
 * four float bonuses (damage, armor, health, mana), required level, gold and crystal prices, and
 * the shops that sell the item. Each property reads its column by position, and Price combines the
 * two prices into Funds.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class ItemStatsGRSI : GridRowStorageItem
	{
	    public ItemStatsGRSI() : base()
		{
		}
		#region GridRowStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(CustomLibrary.Hero);
					baseDataTypesSource.Add(CustomLibrary.Quality);
					baseDataTypesSource.Add(BaseLibrary.Float);
					baseDataTypesSource.Add(BaseLibrary.Float);
					baseDataTypesSource.Add(BaseLibrary.Float);
					baseDataTypesSource.Add(BaseLibrary.Float);
					// Required level is a single byte, so 0-255, while the two prices that follow
					// are ints.
					baseDataTypesSource.Add(BaseLibrary.Byte);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(CustomLibrary.ItemShop);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Class",   "Type",   "Damage bonus",   "Armor bonus",   "Health bonus",   "Mana bonus",   "Required level",   "Gold price",   "Crystal price",   "Item shops"
				};
			}
		}
		#endregion

		#region Properties

		public HeroType Class { get { return Get<HeroType>(0); } } 
		public QualityType Quality { get { return Get<QualityType>(1); } } 
		public float DamageBonus { get { return Get<float>(2); } } 
		public float ArmorBonus { get { return Get<float>(3); } } 
		public float HealthBonus { get { return Get<float>(4); } } 
		public float ManaBonus { get { return Get<float>(5); } } 
		public byte RequiredLevel { get { return Get<byte>(6); } } 
		public int GoldPrice { get { return Get<int>(7); } } 
		public int CrystalPrice { get { return Get<int>(8); } } 
		/// <summary>
		/// The shop value is decoded by the custom ItemShop column type at position 9.
		/// </summary>
		public ItemShopType ItemShops { get { return Get<ItemShopType>(9); } }


		#endregion
		#region Properties

		public Funds Price
		{
			get
			{
                // Items carry no teeth price, so that slot is always 0. For example, gold 250 and
                // crystal 3 give Funds(250, 3, 0).
                return new Funds(GoldPrice, CrystalPrice, 0);
			}
		}

		#endregion
    }
}
