/*
 * Describes one row of location settings as a fixed list of typed columns. BaseDataTypesSource
 * gives each column's data type in order, and DescriptionSource gives the matching label at the
 * same position. Each read-only property fetches one column by that position through Get<T>.
 */
using System.Collections.Generic;
using Common.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common.Unity3d.Extensions;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class LocationsGRSI : GridRowStorageItem
    {
        /// <summary>
        /// A new list is built on every read. The order here fixes each column's index, so
        /// reordering the list changes what each fixed-index accessor below returns.
        /// </summary>
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						BaseLibrary.Byte,
						BaseLibrary.Byte,
						BaseLibrary.Byte,
						BaseLibrary.UShort,
						BaseLibrary.Byte,
						CustomLibrary.MobArray,
						BaseLibrary.Float,
						BaseLibrary.ShortArray
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "Mobs mystery bags", "Bosses mystery bags", "Solo bronze bags", "Gold found limit", "Crystal found limit", "Mobs", "Exp bonus coof for first time", "Scrolls" }; }
        }

		public byte MobsMysteryBags { get { return Get<byte>(0); } }
		public byte BossesMysteryBags { get { return Get<byte>(1); } }
		public byte SoloBronzeBags { get { return Get<byte>(2); } }
		public ushort GoldFoundLimit { get { return Get<ushort>(3); } }
		public byte CrystalFoundLimit { get { return Get<byte>(4); } }
		public MobType[] Mobs { get { return Get<MobType[]>(5); } }
		public float ExpBonusCoofForFirstTime { get { return Get<float>(6); } }
		public short[] Scrolls { get { return Get<short[]>(7); } }
    }
}
