/*
 * Values differ from GameEventType: casting GameEventType.Dragon (0) to this type gives None, not
 * Dragon.
 */
namespace Common.Types
{
    public enum JobSubType : short
    {
        None = 0,

        Dragon = 1,

        Mob = 2,

        Nazgul = 3,

        Tower = 4,

        DayOfflineBonus = 5,

        WeekOfflineBonus = 6,

        RegularOfflineBonus = 7,

        RaidBoss = 8,

        DarkTower = 9,

        SingleArena = 10
    }
}
