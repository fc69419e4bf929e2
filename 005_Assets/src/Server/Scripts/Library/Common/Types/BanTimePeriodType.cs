/*
 * Int codes 0 to 4, with Forever set apart at 100.
 */
namespace Common.Types
{
    public enum BanTimePeriodType
    {
        Hour = 0,

        Day = 1,

        Week = 2,

        Month = 3,

        Year = 4,

        Forever = 100
    }
}
