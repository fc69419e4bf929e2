/*
 * Hero progress grid with one HeroProgressGRSI row per hero level. Levels run from MinHeroLevel
 * (1) to the MaxHeroLevel stored in the grid's single byte column. Levels are wrapped in
 * HeroProgressStorageKey, or parsed from decimal text first.
 */
using System.Collections.Generic;
using Obravel.Extentions;
using System;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Obravel.ByteParser.DataTypes.KeyTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class HeroProgressGSI : GridStorageItem<byte, HeroProgressGRSI, HeroProgressStorageKey>
	{
	    public HeroProgressGSI() : base()
		{
		}

		public const byte MinHeroLevel = 1;

		#region BaseStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Byte);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Max hero level"
				};
			}
		}
		#endregion

		#region Properties

		public byte MaxHeroLevel { get { return Get<byte>(0); } }


		#endregion
		#region GridStorageItem
		protected override System.Collections.Generic.IEnumerable<byte> InnerKeys
		{
			get
			{
				// The range is inclusive. MaxHeroLevel 5 yields levels 1 to 5.
				for (var i = MinHeroLevel; i <= MaxHeroLevel; i++)
				{
					yield return i;
				}
			}
		}

		protected override HeroProgressStorageKey GetStorageKey(byte key)
		{
		    return new HeroProgressStorageKey(key);
		}

		protected override HeroProgressStorageKey GetStorageKey(String key)
		{
			// byte.Parse throws on text that is not a number from 0 to 255.
			return GetStorageKey(byte.Parse(key));
		}

		protected override int Count
		{
			// This is computed rather than enumerated: 5 - 1 + 1 = 5. MaxHeroLevel 0 gives 0,
			// which matches the empty InnerKeys.
			get { return MaxHeroLevel - MinHeroLevel + 1; }
		}

		#endregion
    }
}
