/*
 * Decides whether a magic box can be taken. It requires at least Pending (2·60·60 in
 * CustomDate.Now units) since the stored last time, and a current count under 12.
 */
using System;
using Common.Helpers;
using Common.Types;
using Obravel.Common;

namespace Common.Helpers
{
    public class MagicBoxHelper
    {
        public const int Pending = 2 * 60 * 60;
        public const byte MagicBoxMaxCount = 12;

        public static bool IsAvailable(int magicBoxLastTime)
        {
            var timeAfterLastRalratia = CustomDate.Now - magicBoxLastTime;
            return timeAfterLastRalratia >= Pending;
        }
        
        /// <summary>
        /// levelProgressType does not affect the result: Crystals give 1, every other type gives 0.
        /// </summary>
        public static Int16 GetCount(BaseItemType baseItemType, LevelProgressType levelProgressType)
        {
            return (Int16)(baseItemType == BaseItemType.Crystals ? 1 : 0);
        }

        public static bool IsAvailableByCount(int currentBoxCount)
        {
            // A count of 11 still allows a box; 12 or more does not.
            return MagicBoxMaxCount>currentBoxCount;
        }
    }
}
