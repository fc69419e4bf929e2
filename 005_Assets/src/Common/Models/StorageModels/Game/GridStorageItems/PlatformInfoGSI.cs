/*
 * Describes per-platform settings keyed by DevicePlatformType, where each platform row has a
 * single byte column read as CastlePrefix. PlatformInfoGSI adds no grid-wide columns and overrides
 * no key members, leaving key listing to EnumKeyGSI.
 */
using System.Collections.Generic;
using Common.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common.Unity3d.Extensions;
using Obravel.Extentions;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class PlatformInfoGRSI : GridRowStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						BaseLibrary.Byte
					};
            }
        }

        protected override string[] DescriptionSource
        {
			get { return new[] { "Castle prefix" }; }
        }

		public byte CastlePrefix { get { return Get<byte>(0); } }
    }

    public class PlatformInfoSK : GridStorageKey<DevicePlatformType>
    {
        public PlatformInfoSK() : base((byte)StorageKeyType.PlatformInfo) { }
        /// <summary>
        /// Stores the platform value plus one, and ToViewString subtracts the one back, so platform
        /// 0 is written as 1 and shown as "[0]".
        /// </summary>
        public PlatformInfoSK(DevicePlatformType devicePlatform) : base((byte)StorageKeyType.PlatformInfo, (byte)(devicePlatform + 1)) { }

        public override string ToViewString()
        {
            var value = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", value, (DevicePlatformType)value);
        }
    }

    public class PlatformInfoGSI : EnumKeyGSI<DevicePlatformType, PlatformInfoGRSI, PlatformInfoSK>
	{
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                // The empty list and empty description array mean the grid carries no values
                // beyond its rows.
                return new List<BaseDataType>();
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new string[0]; }
        }
    }
}
