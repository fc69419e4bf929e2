/*
 * Defines storage for per-location settings keyed by LevelProgressType. LocationSK builds the key,
 * and LocationsGSI holds one grid-wide column and lists the location keys. Each location's row
 * uses the LocationsGRSI layout.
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
    public class LocationSK : GridStorageKey<LevelProgressType>
    {
        public LocationSK() : base((byte)StorageKeyType.Locations) { }
        /// <summary>
        /// The enum value is stored plus one, so a value of 0 is written as byte 1.
        /// </summary>
        public LocationSK(LevelProgressType levelProgressType) : base((byte)StorageKeyType.Locations, (byte)(levelProgressType + 1)) { }

        public override string ToViewString()
        {
            // Undoes the constructor's +1: a stored byte of 5 is shown as "[4]" followed by the
            // enum name for 4.
            var value = (Key >> 8) - 1;
            return string.Format("[{0}] {1}", value, (LevelProgressType)value);
        }
    }

    public class LocationsGSI : EnumKeyGSI<LevelProgressType, LocationsGRSI, LocationSK>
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
			get { return new[] { "Unlock Castle after Level" }; }
        }

		public byte UnlockCastleAfterLevel { get { return Get<byte>(0); } }

        protected override IEnumerable<LevelProgressType> InnerKeys 
        {
            get
            {
                // Yields Forest1 and each following integer value up to and including 32; values
                // past 32 are never listed.
                for (var i = LevelProgressType.Forest1; (int)i < 33; i = (LevelProgressType)((int)i + 1))
                    yield return i;
            }
        }
    }
}
