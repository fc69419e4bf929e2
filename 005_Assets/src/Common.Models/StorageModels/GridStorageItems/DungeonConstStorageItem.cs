using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class DungeonConstStorageItem : BaseStorageItem
	{
		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				return new List<BaseDataType> { BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int };
		    }
		}

		protected override string[] DescriptionSource
		{
			get { return new[] { "Koef time", "Time max", "Koef teeth", "Max teeth", "Level value", "Level delta diff", "Max delta" }; }
		}

		public int KoefTime { get { return Get<int>(0); } }
		public int TimeMax { get { return Get<int>(1); } }
		public int KoefTeeth { get { return Get<int>(2); } }
		public int MaxTeeth { get { return Get<int>(3); } }
		// Mob level delta: below LevelValue the delta is LevelNumber - LevelDeltaDiff, from it on MaxDelta.
		public int LevelValue { get { return Get<int>(4); } }
		public int LevelDeltaDiff { get { return Get<int>(5); } }
		public int MaxDelta { get { return Get<int>(6); } }
    }
}
