using System.Collections.Generic;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;

namespace Common.Models.StorageModels
{
    public class CrystalShopStorageItem : BaseStorageItem
	{
		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				return new List<BaseDataType> { BaseLibrary.Float, BaseLibrary.Boolean };
		    }
		}

		protected override string[] DescriptionSource
		{
			get { return new[] { "Price multiplier", "Enabled" }; }
		}

		public float PriceMultiplier { get { return Get<float>(0); } }
		public bool Enabled { get { return Get<bool>(1); } }
    }
}
