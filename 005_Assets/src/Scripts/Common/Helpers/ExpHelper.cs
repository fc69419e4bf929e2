/*
 * Turns total experience into hero levels and back, using the per-level experience rows from
 * Storage. NextDeltaExp gives the experience needed to go from one level to the next. Calc, GetExp
 * and DeltaExp each walk the levels upward and add up those steps.
 */
#region

using System;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Obravel.Logger;
using Obravel.Storage;

#endregion

namespace Common.Helpers
{
    /// <summary>
    /// previous is the total experience at which level starts, and next is the total at which the
    /// following level starts.
    /// </summary>
    public class ExpRange
    {
        public int previous, next, level;

        public override string ToString()
        {
            return string.Format("Level {0}({1}; {2})", level, previous, next);
        }
    }

    public class ExpHelper
    {
        public static HeroProgressGSI StorageItem => Storage.Get<HeroProgressGSI>(new HeroProgressStorageKey());

        /// <summary>
        /// The level is capped at MaxHeroLevel. If a row is missing, the error is logged and a row
        /// built from an empty 8-byte buffer is returned instead.
        /// </summary>
        public static HeroProgressGRSI GetRowStorageItem(byte level)
        {
            if (StorageItem != null)
            {
                level = Math.Min(level, StorageItem.MaxHeroLevel);
                HeroProgressGRSI value;
                if (StorageItem.Values.TryGetValue(level, out value)) return value;
            }

            Log.e("[ExpHelper] GetRowStorageItem failed by level: {0}", level);

            var temp = new HeroProgressGRSI();
            temp.Init(new byte[8]);
            return temp;
        }

        /// <summary>
        /// Returns the Experience of row level+1. At or above the max level, the max level's row is
        /// repeated. Without storage it returns int.MaxValue, so Calc stops at level 1.
        /// </summary>
        public static int NextDeltaExp(int level)
        {
            if (StorageItem == null) return int.MaxValue;
            return level < StorageItem.MaxHeroLevel
                ? GetRowStorageItem((byte) (level + 1)).Experience
                : GetRowStorageItem(StorageItem.MaxHeroLevel).Experience;
        }

        /// <summary>
        /// Example: if row 2 holds 100 and row 3 holds 200, then exp 150 steps past 100 to level 2,
        /// with next = 300, and gives Level 2(100; 300).
        /// </summary>
        public static ExpRange Calc(int exp)
        {
            var expRange = new ExpRange {level = 1, next = NextDeltaExp(1)};
            while (expRange.next <= exp)
            {
                expRange.level++;
                expRange.previous = expRange.next;
                expRange.next += NextDeltaExp(expRange.level);
            }

            return expRange;
        }

        /// <summary>
        /// Returns the total experience at which the given level starts. Level 1 or lower returns
        /// 0.
        /// </summary>
        public static int GetExp(int level)
        {
            var expRange = new ExpRange {level = 1, next = NextDeltaExp(1)};
            while (expRange.level < level)
            {
                expRange.level++;
                expRange.previous = expRange.next;
                expRange.next += NextDeltaExp(expRange.level);
            }

            return expRange.previous;
        }

        /// <summary>
        /// Adds the full span of each level crossed, up to deltaLevel levels and never past
        /// MaxHeroLevel. It does not subtract how far currExp already is into its current level.
        /// </summary>
        public static int DeltaExp(int currExp, int deltaLevel)
        {
            int res = 0;
            ExpRange expRange = Calc(currExp);
            int toLevel = Math.Min(expRange.level + deltaLevel, StorageItem.MaxHeroLevel);
            while (expRange.level < toLevel)
            {
                expRange.level++;
                int deltaExp = expRange.next - expRange.previous;
                expRange.previous = expRange.next;
                expRange.next += NextDeltaExp(expRange.level);

                res += deltaExp;
            }

            return res;
        }
    }
}
