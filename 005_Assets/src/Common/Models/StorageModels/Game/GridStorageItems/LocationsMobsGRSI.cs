/*
 * Describes per-location mob settings, where each row uses the LocationsMobsGRSI layout and is
 * keyed by a pair of location and mob type. LocationsMobsGSI builds the pair list from
 * FinishLevelHelper.Locations, turns each pair into a LocationMobsSK and keeps no grid-wide
 * columns. The key packs two offset bytes after the storage key type, and ToViewString unpacks
 * them for display.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Types;
using Common.Utils.Parser.DataTypes;
using Obravel.ByteParser;
using Obravel.ByteParser.DataTypes;
using Obravel.Common.Unity3d.Extensions;
using Obravel.Storage;

namespace Common.Models.StorageModels.GridStorageItems
{
    public class LocationsMobsGRSI : GridRowStorageItem
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>
					{
						BaseLibrary.UShort,
						BaseLibrary.UShort,
						BaseLibrary.Float,
						BaseLibrary.Byte,
						BaseLibrary.Byte,
						BaseLibrary.SByte
					};
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new[] { "Count", "Gold loot value", "Gold loot probability", "Min level", "Max level", "Delta" }; }
        }

		public ushort Count { get { return Get<ushort>(0); } }
		public ushort GoldLootValue { get { return Get<ushort>(1); } }
		public float GoldLootProbability { get { return Get<float>(2); } }
		public byte MinLevel { get { return Get<byte>(3); } }
		public byte MaxLevel { get { return Get<byte>(4); } }
		/// <summary>
		/// Signed, so unlike the level bounds it can be negative.
		/// </summary>
		public sbyte Delta { get { return Get<sbyte>(5); } }
    }

    public class LocationMobsSK : GridStorageKey
    {
        public LocationMobsSK() : base((byte)StorageKeyType.LocationsMobs) { }
        /// <summary>
        /// Both values are stored plus one, level first and mob second; GridPrimaryKeyLength
        /// reports these two bytes.
        /// </summary>
        public LocationMobsSK(LevelProgressType levelProgressType, MobType mobType)
            : base((byte)StorageKeyType.LocationsMobs, (byte)(levelProgressType + 1), (byte)(mobType + 1)) { }

        public override byte GridPrimaryKeyLength { get { return sizeof(byte) * 2; } }

        public override string ToViewString()
        {
            // Drops the type byte and keeps the two key bytes. For level 2 and mob 3, the stored
            // bytes 3 and 4 give key 0x0403 (1027), whose high byte yields mob 3 and low byte
            // level 2. The bracket shows the packed 1027, not the decoded pair.
            var key = (short)(Key >> 8);
            var mobType = (MobType)(byte)((key >> 8) - 1);
            var levelProgressType = (LevelProgressType)((byte)key - 1);
            return string.Format("[{0}] - {1}", key, new LevelProgressMobType(levelProgressType, mobType));
        }
    }

    public class LocationsMobsGSI : GridStorageItem<LevelProgressMobType, LocationsMobsGRSI, LocationMobsSK>
    {
        protected override IList<BaseDataType> BaseDataTypesSource
        {
            get
            {
                return new List<BaseDataType>();
            }
        }

        protected override string[] DescriptionSource
        {
            get { return new string[0]; }
        }

        protected override int Count
        {
            // Walks the whole InnerKeys sequence on every read, so the count follows
            // FinishLevelHelper.Locations as it stands at that moment.
            get { return InnerKeys.Count(); }
        }

        protected override IEnumerable<LevelProgressMobType> InnerKeys
        {
            get
            {
                // Yields one key per mob listed for each location; a mob listed twice for the same
                // location yields the same pair twice.
                foreach (var kv in FinishLevelHelper.Locations.Values)
                    foreach (var mobType in kv.Value.Mobs)
                        yield return new LevelProgressMobType(kv.Key, mobType);
            }
        }

        protected override LocationMobsSK GetStorageKey(LevelProgressMobType key)
        {
            return new LocationMobsSK(key.ProgressType, key.MobType);
        }

        protected override LocationMobsSK GetStorageKey(string key)
        {
            var levelProgressMobType = new LevelProgressMobType(key);
            return GetStorageKey(levelProgressMobType);
        }
    }
}
