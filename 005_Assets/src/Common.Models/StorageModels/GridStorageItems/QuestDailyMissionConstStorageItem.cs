/*
 * Sixteen int constants for daily mission rewards: a default and a per-level coefficient for
 * amount, and the same for experience, in each of four locations. GetAmountAndExp turns a location
 * and a reward level into an amount and an experience value.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class QuestDailyMissionConstStorageItem : BaseStorageItem
	{
	    public QuestDailyMissionConstStorageItem() : base()
		{
		}
		#region BaseStorageItem

		/// <summary>
		/// The order of the sixteen ints fixes indices 0-15. Amount default and coefficient for
		/// forest, desert, swamp and winter come first, then the same eight for experience.
		/// </summary>
		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Int);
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
				"DefaultAmountForest",   "AmountCoeffForest",   "DefaultAmountDesert",   "AmountCoeffDesert",   "DefaultAmountSwamp",   "AmountCoeffSwamp",   "DefaultAmountWinter",   "AmountCoeffWinter",   "DefaultExpForest",   "ExpCoeffForest",   "DefaultExpDesert",   "ExpCoeffDesert",   "DefaultExpSwamp",   "ExpCoeffSwamp",   "DefaultExpWinter",   "ExpCoeffWinter"
				};
			}
		}
		#endregion

		#region Properties

		public int DefaultAmountForest { get { return Get<int>(0); } } 
		public int AmountCoeffForest { get { return Get<int>(1); } } 
		public int DefaultAmountDesert { get { return Get<int>(2); } } 
		public int AmountCoeffDesert { get { return Get<int>(3); } } 
		public int DefaultAmountSwamp { get { return Get<int>(4); } } 
		public int AmountCoeffSwamp { get { return Get<int>(5); } } 
		public int DefaultAmountWinter { get { return Get<int>(6); } } 
		public int AmountCoeffWinter { get { return Get<int>(7); } } 
		public int DefaultExpForest { get { return Get<int>(8); } } 
		public int ExpCoeffForest { get { return Get<int>(9); } } 
		public int DefaultExpDesert { get { return Get<int>(10); } } 
		public int ExpCoeffDesert { get { return Get<int>(11); } } 
		public int DefaultExpSwamp { get { return Get<int>(12); } } 
		public int ExpCoeffSwamp { get { return Get<int>(13); } } 
		public int DefaultExpWinter { get { return Get<int>(14); } } 
		public int ExpCoeffWinter { get { return Get<int>(15); } }


		#endregion
		#region Methods

		/// <summary>
		/// Each location computes value = default + (rewardLevel - offset) × coefficient. The
		/// offsets are 0, 7, 15 and 24 for forest, desert, swamp and winter. For example, in the
		/// desert with default 10, coefficient 2 and reward level 9, the result is 10 + 2 × 2 = 14.
		/// </summary>
		public void GetAmountAndExp(LocationType locationType, int rewardLevel, out int amount, out int expAmount)
		{
			switch (locationType)
			{
				case LocationType.Forest:
					amount = DefaultAmountForest + rewardLevel * AmountCoeffForest;
					expAmount = DefaultExpForest + rewardLevel * ExpCoeffForest;
					break;
				case LocationType.Desert:
					// A reward level below the location's offset makes the step negative, so the
					// result drops below the default. Level 7 gives the default exactly.
					amount = DefaultAmountDesert + (rewardLevel - 7) * AmountCoeffDesert;
					expAmount = DefaultExpDesert + (rewardLevel - 7) * ExpCoeffDesert;
					break;
				case LocationType.Swamp:
					amount = DefaultAmountSwamp + (rewardLevel - 15) * AmountCoeffSwamp;
					expAmount = DefaultExpSwamp + (rewardLevel - 15) * ExpCoeffSwamp;
					break;
				case LocationType.Winter:
					amount = DefaultAmountWinter + (rewardLevel - 24) * AmountCoeffWinter;
					expAmount = DefaultExpWinter + (rewardLevel - 24) * ExpCoeffWinter;
					break;
				// Any other location sets both outputs to zero instead of throwing. Both out
				// parameters are assigned on every path.
				default:
					amount = 0;
					expAmount = 0;
					break;
			}
		}

		#endregion
    }
}
