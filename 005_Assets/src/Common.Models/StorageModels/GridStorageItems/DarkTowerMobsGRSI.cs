/*
 * Settings row for one mob type on one dark tower floor. It holds a minimum and maximum level, a
 * signed delta and a byte array with one count per wave, each read by column position.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class DarkTowerMobsGRSI : GridRowStorageItem
	{
	    public DarkTowerMobsGRSI() : base()
		{
		}
		#region GridRowStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					baseDataTypesSource.Add(BaseLibrary.Byte);
					baseDataTypesSource.Add(BaseLibrary.Byte);
					// Delta is signed, so it can be negative, in the range -128 to 127.
					baseDataTypesSource.Add(BaseLibrary.SByte);
					baseDataTypesSource.Add(BaseLibrary.ByteArray);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Min level",   "Max level",   "Delta",   "Waves"
				};
			}
		}
		#endregion

		#region Properties

		public byte MinLevel { get { return Get<byte>(0); } } 
		public byte MaxLevel { get { return Get<byte>(1); } } 
		public sbyte Delta { get { return Get<sbyte>(2); } } 
		/// <summary>
		/// This reads the "Waves" column, one byte per wave, so each count is at most 255.
		/// </summary>
		public byte[] CountPerWave { get { return Get<byte[]>(3); } } 
		

		#endregion
    }
}
