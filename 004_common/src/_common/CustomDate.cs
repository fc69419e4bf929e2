/*
 * Expresses times as whole seconds counted from the fixed UTC reference StartDateTime, which every
 * conversion here shares. Now and the day-boundary properties add timeShift to their result, while
 * RealNow, Days and the conversion helpers do not.
 */
namespace Obravel.Common
{
    using System;

    public static class CustomDate
    {
        private static readonly DateTime StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Offset in seconds added to Now, BeginOfDay and BeginOfNextDay (and through it EndOfDay);
        /// being static and public, any caller that changes it affects every other caller.
        /// </summary>
        public static int timeShift = 0;

        public static int Now
        {
            get
            {
                return SecondsSinceReferenceDate(DateTime.UtcNow) + timeShift;
            }
        }

        public static double RealNow
        {
            get
            {
                // Returns fractional seconds and ignores timeShift, unlike Now.
                return (DateTime.UtcNow - StartDateTime).TotalSeconds;
            }
        }

        public static int BeginOfNextDay
        {
            get
            {
                DateTime now = DateTime.UtcNow;
                return SecondsSinceReferenceTicks(now.Date.AddDays(1).Ticks) + timeShift;
            }
        }

        public static int BeginOfDay
        {
            get
            {
                DateTime now = DateTime.UtcNow;
                return SecondsSinceReferenceTicks(now.Date.Ticks) + timeShift;
            }
        }


        public static int EndOfDay
        {
            get
            {
                // Last whole second of the current UTC day: if the next day begins at 86400, this
                // gives 86399.
                return BeginOfNextDay - 1;
            }
        }

        public static int Days
        {
            get
            {
                DateTime now = DateTime.UtcNow;
                // Counts days since DateTime.MinValue, not since StartDateTime.
                return new TimeSpan(now.Date.Ticks).Days;
            }
        }

        public static int SecondsSinceReferenceDate(DateTime date)
        {
            return SecondsSinceReferenceTicks(date.Ticks);
        }

        public static int SecondsSinceReferenceTicks(long ticks)
        {
            TimeSpan timeSpan = new TimeSpan(ticks - StartDateTime.Ticks);

            // The cast to int drops the fraction, so 90.9 seconds becomes 90.
            return (int)timeSpan.TotalSeconds;
        }

        public static DateTime DateTimeFromSeconds(int seconds)
        {
            // Reverses SecondsSinceReferenceDate for whole seconds, and the result keeps
            // DateTimeKind.Utc.
            return StartDateTime.AddSeconds(seconds);
        }
    }
}
