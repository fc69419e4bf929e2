/*
 * Numbers achievement tiers in one unbroken int sequence from 0 to 44, grouped by kind of feat.
 * Group sizes differ: seven KillMob, five Quests, six Level, five Upgrade, five Buddies, three
 * Ability, seven Dragons and seven Nazgulz tiers. A tier's position in its group is its value
 * minus the group's first value plus one. For example, Level4 = 15 gives 15 − 12 + 1 = 4.
 */
namespace Common.Types
{
    public enum AchievementType
    {
        // monster killer
        KillMob1 = 0, 
        KillMob2 = 1,
        KillMob3 = 2,
        KillMob4 = 3,
        KillMob5 = 4,
        KillMob6 = 5,
        KillMob7 = 6,

        // quest
        Quests1 = 7, 
        Quests2 = 8,
        Quests3 = 9,
        Quests4 = 10,
        Quests5 = 11,
        // Hero Level
        Level1 =  12, 
        Level2 = 13,
        Level3 = 14,
        Level4 = 15,
        Level5 =  16,
        Level6 = 17,

        // upgrade axe\sword\bow
        Upgrade1 = 18,
        Upgrade2 = 19,
        Upgrade3 = 20,
        Upgrade4 = 21,
        Upgrade5 = 22,

        // Buddies
        Buddies1 = 23,
        Buddies2 = 24,
        Buddies3 = 25,
        Buddies4 = 26,
        Buddies5 = 27,

        // Ability
        Ability1 = 28,
        Ability2 = 29,
        Ability3 = 30,

        // Dragon
        Dragons1 = 31,
        Dragons2 = 32,
        Dragons3 = 33,
        Dragons4 = 34,
        Dragons5 = 35,
        Dragons6 = 36,
        Dragons7 = 37,

        // Nazgulz
        Nazgulz1 = 38,
        Nazgulz2 = 39,
        Nazgulz3 = 40,
        Nazgulz4 = 41,
        Nazgulz5 = 42,
        Nazgulz6 = 43,
        Nazgulz7 = 44,

    }
}
