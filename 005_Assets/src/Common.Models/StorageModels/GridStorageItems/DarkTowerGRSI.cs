/*
 * One floor of the dark tower. The row holds a reward bag type and count, gold, crystal and teeth
 * amounts, a wave count, the mob types that appear and a time value, each read by column position.
 * Reward combines only the three currency columns into Funds.
 */
using System.Collections.Generic;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Storage;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class DarkTowerGRSI : GridRowStorageItem
	{
	    public DarkTowerGRSI() : base()
		{
		}
		#region GridRowStorageItem

		protected override IList<BaseDataType> BaseDataTypesSource
		{
			get
			{
				var baseDataTypesSource = new List<BaseDataType>();
					// Positions 0-7 here are the indices used by the properties below. Bag type
					// and the mob array use custom column types, and the rest are plain numeric
					// types.
					baseDataTypesSource.Add(CustomLibrary.Bag);
					baseDataTypesSource.Add(BaseLibrary.Byte);
					baseDataTypesSource.Add(BaseLibrary.UShort);
					baseDataTypesSource.Add(BaseLibrary.Byte);
					baseDataTypesSource.Add(BaseLibrary.Byte);
					baseDataTypesSource.Add(BaseLibrary.Byte);
					baseDataTypesSource.Add(CustomLibrary.MobArray);
					baseDataTypesSource.Add(BaseLibrary.Byte);
				return baseDataTypesSource;
		    }
		}

		protected override string[] DescriptionSource
		{
			get
			{
				return new[]{
				"Bag type",   "Bag count",   "Gold",   "Crystal",   "Teeth",   "Wave count",   "Mobs",   "Time"
				};
			}
		}
		#endregion

		#region Properties

		public BagType BagType { get { return Get<BagType>(0); } } 
		public byte BagCount { get { return Get<byte>(1); } } 
		/// <summary>
		/// Gold is a ushort (0-65535), while crystal and teeth are single bytes (0-255).
		/// </summary>
		public ushort Gold { get { return Get<ushort>(2); } } 
		public byte Crystal { get { return Get<byte>(3); } } 
		public byte Teeth { get { return Get<byte>(4); } } 
		public byte WaveCount { get { return Get<byte>(5); } } 
		public MobType[] Mobs { get { return Get<MobType[]>(6); } } 
		public byte Time { get { return Get<byte>(7); } }


		#endregion
		#region Properties

		public Funds Reward
		{
			get
			{
                // The bag columns are left out of the reward. For example, gold 300, crystal 2 and
                // teeth 1 give Funds(300, 2, 1).
                return new Funds(Gold, Crystal, Teeth);
			}
		}

		#endregion
    }
}
