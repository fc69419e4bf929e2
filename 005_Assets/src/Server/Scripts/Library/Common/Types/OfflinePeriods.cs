/*
 * Bytes 0 to 2; JobSubType's DayOfflineBonus, WeekOfflineBonus and RegularOfflineBonus are these
 * values plus 5.
 */
namespace Common.Types
{
    public enum OfflinePeriods : byte
    {
        Day = 0,

        Week = 1,

        Regular = 2
    }
}
