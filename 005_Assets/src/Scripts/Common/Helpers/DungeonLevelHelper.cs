/*
 * Holds per-dungeon rules: restart cooldowns and their price, teeth drops, bag limits, and the
 * storage constants each dungeon uses. It also converts the players' progress in every dungeon to
 * and from a flat byte layout. The static constructor fixes the order of DungeonTypes, and the
 * serialized layout repeats the two-int pair (cleared, time start) once per type in that order.
 * GetDungeonInfo and DungeonInfoToBytes both depend on that order.
 */
#region

using System;
using System.Collections.Generic;
using Common.Models.StorageModels;
using Common.Types;
using Obravel.ByteParser.DataTypes;
using Obravel.Common;
using Obravel.Extentions;
using Obravel.Storage;
using static Obravel.ByteParser.BaseLibrary;
using static Obravel.ByteParser.Methods;

#endregion

namespace Common.Helpers
{
    public class DungeonLevelHelper
    {
        /// <summary>
        /// The two ints stored for each dungeon: the cleared count and the start time.
        /// </summary>
        private static readonly IList<BaseDataType> DungeonInfoSubDescription = new List<BaseDataType>
        {
            Int, // cleared
            Int // time start
        };

        private static readonly List<BaseDataType> DungeonInfoDescription;

        public static IList<DungeonType> DungeonTypes { get; set; }

        /// <summary>
        /// Every DungeonType value except Invalid, in EnumExt.Elements order. Changing the enum
        /// changes the byte layout.
        /// </summary>
        static DungeonLevelHelper()
        {
            DungeonType[] elementsDungeonType = EnumExt.Elements<DungeonType>();

            DungeonTypes = new List<DungeonType>();
            foreach (DungeonType item in elementsDungeonType)
                if (item != DungeonType.Invalid)
                    DungeonTypes.Add(item);

            DungeonInfoDescription =
                new List<BaseDataType>(DungeonTypes.Count * DungeonInfoSubDescription.Count);
            for (int i = 0; i < DungeonTypes.Count; i++)
                DungeonInfoDescription.AddRange(DungeonInfoSubDescription);
        }

        /// <summary>
        /// Builds a new array of default progress entries on each access, one per dungeon type.
        /// </summary>
        public static DungeonProgress[] DefaultDungeonProgresses
        {
            get
            {
                var dungeonProgresses = new DungeonProgress[DungeonTypes.Count];
                for (int i = 0; i < DungeonTypes.Count; i++)
                    dungeonProgresses[i] = new DungeonProgress();
                return dungeonProgresses;
            }
        }

        /// <summary>
        /// The cooldown in minutes doubles with each level after the second, is capped at TimeMax,
        /// and is returned in seconds. Example: with KoefTime 10 and TimeMax 60, level 4 gives 4*10
        /// = 40 minutes, or 2400 seconds. Level 6 gives 160, which is capped to 3600 seconds.
        /// </summary>
        public static int TimeNextStart(int lvlNumber, DungeonType dungeonType)
        {
            DungeonConstStorageItem storage = GetDungeonStorage(dungeonType);
            return Math.Min((1 << (lvlNumber - 2)) * storage.KoefTime, storage.TimeMax) * 60;
        }

        /// <summary>
        /// t is the time remaining, divided by 60. The price grows a little slower than t/10 and is
        /// truncated. At least 1 is always charged, even when t is zero or negative. Example: t =
        /// 60 gives 6/1.088 = 5.5, so 5.
        /// </summary>
        public static Funds GetRestartPrice(int timeStart)
        {
            float t = (timeStart - CustomDate.Now) / 60f;
            int val = Math.Max((int) ((t * 0.1f) / (1f + (t - 5f) * 0.0016f)), 1);
            return new Funds(0, val, 0);
        }

        /// <summary>
        /// Teeth grow linearly with the level number up to MaxTeeth and are returned in the third
        /// Funds component.
        /// </summary>
        public static Funds GetTeethDrop(DungeonType dungeonType, int levelNumber)
        {
            DungeonConstStorageItem storage = GetDungeonStorage(dungeonType);
            return new Funds(0, 0, Math.Min(levelNumber * storage.KoefTeeth, storage.MaxTeeth));
        }

        /// <summary>
        /// A null buffer means no saved progress, so the defaults are returned. Otherwise
        /// consecutive pairs of decoded values become one DungeonProgress each.
        /// </summary>
        public static DungeonProgress[] GetDungeonInfo(byte[] bytes)
        {
            if (bytes == null) return DefaultDungeonProgresses;

            object[] dungeonsInfo = DungeonInfoDescription.ToObjects(bytes);
            var dungeonProgresses = new DungeonProgress[dungeonsInfo.Length/2];
            int i = 0;
            int j = 0;
            while (i < dungeonsInfo.Length)
            {
                int cleared = (int) dungeonsInfo[i];
                int timeStart = (int) dungeonsInfo[i + 1];
                dungeonProgresses[j] = new DungeonProgress(cleared, timeStart);
                i += 2;
                j++;
            }

            return dungeonProgresses;
        }

        public static byte GetMaxBagsCount(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert:
                    return 3;
                case DungeonType.Swamp:
                    return 4;
                default:
                    return 0;
            }
        }

        public static byte GetMaxSilverBagsCount(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert:
                case DungeonType.Swamp:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Types other than Desert and Swamp throw.
        /// </summary>
        public static LevelProgressType FromLevelProgress(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert:
                    return LevelProgressType.Forest7;
                case DungeonType.Swamp:
                    return LevelProgressType.Desert8;
                default:
                    throw new NotFiniteNumberException();
            }
        }

        /// <summary>
        /// Expects a flat array of cleared and time-start values in the same order as DungeonTypes.
        /// </summary>
        public static byte[] DungeonInfoToBytes(object[] dungeonProgresses)
        {
            return DungeonInfoDescription.ToByteArray(dungeonProgresses);
        }

        public static int GetMaxGold(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                default:
                    return 1000;
            }
        }

        /// <summary>
        /// Only Desert and Swamp have stored constants. Any other type throws KeyNotFoundException.
        /// </summary>
        public static DungeonConstStorageItem GetDungeonStorage(DungeonType type)
        {
            switch (type)
            {
                case DungeonType.Desert:
                    return Storage.Get<DungeonConstStorageItem>(
                        new SimpleStorageKey(StorageKeyType.DungeonDesertConst));
                case DungeonType.Swamp:
                    return Storage.Get<DungeonConstStorageItem>(
                        new SimpleStorageKey(StorageKeyType.DungeonSwampConst));
                default:
                    throw new KeyNotFoundException(string.Format("StorageKey not support type {0} of the dungeon", type));
            }
        }
    }
}
