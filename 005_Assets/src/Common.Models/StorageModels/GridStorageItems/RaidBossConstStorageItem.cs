using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class RaidBossConstStorageItem : BaseStorageItem
	{
		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				return new List<BaseDataType> { BaseLibrary.Float, BaseLibrary.Float, BaseLibrary.Float, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.Int, BaseLibrary.String };
		    }
		}

		protected override string[] DescriptionSource
		{
			get { return new[] { "Boss level coeff", "Mob level coeff", "Mob count coeff", "Different mob count", "Mob count", "Wave time in seconds", "Raid mobs mask" }; }
		}

		public float BossLvlCoeffValue { get { return Get<float>(0); } }
		public float MobLvlCoeffValue { get { return Get<float>(1); } }
		public float MobCountCoeffValue { get { return Get<float>(2); } }
		public int DifferentMobCount { get { return Get<int>(3); } }
		public int MobCount { get { return Get<int>(4); } }
		public int WaveTimeInSeconds { get { return Get<int>(5); } }
		public string RaidMobsMaskText { get { return Get<string>(6); } }
		public long RaidMobsMask { get { return long.Parse(RaidMobsMaskText); } }
    }
}
