/*
 * Int NPC codes use 0 to 11 for the first group and 50 to 64 after CastleNpcStart = 49, which
 * leaves 12 to 48 unused. Boss and Boss2 alias 56 and 57, so ToString on those values may return
 * either name. None is zero, the default.
 */
namespace Common.Types
{
    public enum NpcType
    {
        None = 0,
        Mage = 1,
        ChangeLeader = 2,
        Tavern = 3,
        ScrollTrader = 4,
        WeaponTrader = 5,
        ResourceTrader = 6,
        SkillUpgrade = 7,
        WeaponUpgrade = 8,
        Father = 9,
        Wife = 10,
        Kid = 11,

        CastleNpcStart = 49,
        Angel = 50,
        Elrond = 51,
        Griffon = 52,
        Lifter = 53,
        CastleScrollTrader = 54,
        RatingManager = 55,
        DragonValkyrieManager = 56,
        NazgulValkyrieManager = 57,
        ElevatorPlace = 58,
        LegendaryVendor = 59,
        Message = 60,
        BossRaidValkyrieManager = 61,
        CastleWeaponSmith = 62,
        CastleWeaponShop = 63,
        DarkTowerValkyieManager = 64,
        Boss = DragonValkyrieManager,
        Boss2 = NazgulValkyrieManager
    }
}
