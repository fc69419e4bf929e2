/*
 * Int codes in blocks: Day at 0 to 3, Week at 20 to 26, Regular at 40 to 42, and the rest at 60 to
 * 65. WeekN = 19 + N, so Week5 = 24.
 */
namespace Common.Types
{
    public enum PushNotificationType
    {
        Day1 = 0,

        Day2 = 1,

        Day3 = 2,

        Day4 = 3,

        Week1 = 20,

        Week2 = 21,

        Week3 = 22,

        Week4 = 23,

        Week5 = 24,

        Week6 = 25,

        Week7 = 26,

        Regular1 = 40,

        Regular2 = 41,

        Regular3 = 42,

        GameEventStart = 60,

        GameEventEnd = 61,

        Daily = 62,

        Custom = 63,

        StartGift = 64,

        FreeGift = 65
    }
}
