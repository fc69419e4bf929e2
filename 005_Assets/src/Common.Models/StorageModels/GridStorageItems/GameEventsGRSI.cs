/*
 * Settings row for one game event type. It holds the required level, the duration and the pending
 * time, all stored as ints; the column descriptions give the last two in seconds. Each value is
 * read by column position.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class GameEventsGRSI : GridRowStorageItem
	{
	    public GameEventsGRSI() : base()
		{
		}
		#region GridRowStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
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
				"Required level",   "Duration in seconds",   "Pending in seconds"
				};
			}
		}
		#endregion

		#region Properties

		public int RequiredLevel { get { return Get<int>(0); } } 
		public int Duration { get { return Get<int>(1); } } 
		public int Pending { get { return Get<int>(2); } }


		#endregion
    }
}
