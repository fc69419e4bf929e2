/*
 * Dark tower grid with one DarkTowerGRSI row per floor. Floors run from FirstFloor (1) up to the
 * FloorsCount value held in the grid's own single byte column. Floor numbers are wrapped in
 * DarkTowerSK, or parsed from decimal text first.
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
    public class DarkTowerGSI : GridStorageItem<byte, DarkTowerGRSI, DarkTowerSK>
	{
	    public DarkTowerGSI() : base()
		{
		}

		/// <summary>
		/// Floors are numbered from 1, not 0, and both InnerKeys and Count depend on that.
		/// </summary>
		public const byte FirstFloor = 1;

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
				"Floors count"
				};
			}
		}
		#endregion

		#region Properties

		public byte FloorsCount { get { return Get<byte>(0); } }


		#endregion
		#region GridStorageItem
		protected override System.Collections.Generic.IEnumerable<byte> InnerKeys
		{
			get
			{
				// The range is inclusive. FloorsCount 3 yields floors 1, 2 and 3, and FloorsCount
				// 0 yields none.
				for (var i = FirstFloor; i <= FloorsCount; i++)
				{
					yield return i;
				}
			}
		}

		protected override DarkTowerSK GetStorageKey(byte key)
		{
		    return new DarkTowerSK(key);
		}

		protected override DarkTowerSK GetStorageKey(String key)
		{
			// byte.Parse throws on text that is not a number from 0 to 255.
			return GetStorageKey(byte.Parse(key));
		}

		protected override int Count
		{
			// This equals the number of keys from InnerKeys only because floors start at 1. For
			// example, FloorsCount 3 gives 3 keys.
			get { return FloorsCount; }
		}

		#endregion
    }
}
