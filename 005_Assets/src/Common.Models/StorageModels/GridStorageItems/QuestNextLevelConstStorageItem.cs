using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class QuestNextLevelConstStorageItem : BaseStorageItem
	{
	    public QuestNextLevelConstStorageItem() : base()
		{
		}
		#region BaseStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"GoldCoeffForest",   "GoldCoeffDesert",   "GoldCoeffSwamp",   "GoldCoeffWinter"
				};
			}
		}
		#endregion

		#region Properties

		public int GoldCoeffForest { get { return Get<int>(0); } }
		public int GoldCoeffDesert { get { return Get<int>(1); } }
		public int GoldCoeffSwamp { get { return Get<int>(2); } }
		public int GoldCoeffWinter { get { return Get<int>(3); } }

		#endregion
		#region Methods

		/// <summary>
		///     Gold for each level of the next-level quest: the hero's level falls in the level band of a location
		///     (the same bands as the daily missions: 1-7 forest, 8-15 desert, 16-24 swamp, then winter).
		/// </summary>
		public int GetGoldCoeffByHeroLevel(int heroLevel)
		{
			if (heroLevel <= 7)
				return GoldCoeffForest;
			if (heroLevel <= 15)
				return GoldCoeffDesert;
			if (heroLevel <= 24)
				return GoldCoeffSwamp;
			return GoldCoeffWinter;
		}

		#endregion
    }
}
