/*
 * Two byte subtypes; GoldPatrol is zero, so it is the default.
 */
namespace Common.Types
{
    public enum DailyMissionSubType : byte
    {
        GoldPatrol = 0,

        CrystalPatrol = 1
    }
}
