/*
 * Reward row for one game event type and period. It holds an amount type plus a multiplier and a
 * minimum, first for resources and then for reputation, each read by column position.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GameEventRewardsGRSI : GridRowStorageItem
	{
	    public GameEventRewardsGRSI() : base()
		{
		}
		#region GridRowStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(CustomLibrary.Amount);
					// Columns 1-4 alternate between a float multiplier and an int minimum. The
					// resources pair comes first, then the reputation pair, so reordering them
					// breaks the indices below.
					baseDataTypesSource.Add(BaseLibrary.Float);
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Float);
					baseDataTypesSource.Add(BaseLibrary.Int);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Amount type",   "Multiply resources",   "Min resources",   "Multiply reputation",   "Min reputation"
				};
			}
		}
		#endregion

		#region Properties

		public AmountType Type { get { return Get<AmountType>(0); } } 
		public float MultResources { get { return Get<float>(1); } } 
		public int MinResources { get { return Get<int>(2); } } 
		public float MultReputation { get { return Get<float>(3); } } 
		public int MinReputation { get { return Get<int>(4); } }


		#endregion
    }
}
