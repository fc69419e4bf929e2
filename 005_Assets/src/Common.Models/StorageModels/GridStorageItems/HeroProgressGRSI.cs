/*
 * Row for one hero level. It holds the experience as an int and an increase coefficient as a
 * float, read by column position 0 and 1.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class HeroProgressGRSI : GridRowStorageItem
	{
	    public HeroProgressGRSI() : base()
		{
		}
		#region GridRowStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Int);
					baseDataTypesSource.Add(BaseLibrary.Float);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Experience",   "Increase coof"
				};
			}
		}
		#endregion

		#region Properties

		public int Experience { get { return Get<int>(0); } } 
		public float IncreaseCoof { get { return Get<float>(1); } }


		#endregion
    }
}
