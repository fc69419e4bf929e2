/*
 * Byte event kinds 0 to 6; Dragon is zero, the default.
 */
namespace Common.Types
{
    public enum GameEventType : byte
    {
        Dragon = 0,

        Nazgul = 1,

        Mob = 2,

        Tower = 3,

        RaidBoss = 4,

        DarkTower = 5,

        SingleArena = 6
    }
}
