/*
 * Numbers rating categories 0 to 11, and each value is the bit position of the RatingFlagType
 * member with the same name.
 */
namespace Common.Types
{
	public enum RatingType 
	{
		Reputations = 0,
		MobKillers = 1,
		BossKillers = 2,
		DragonKillers = 3,
		NazgulKillers = 4,
        GoldMiners = 5,
        CrystalMiners = 6,
		Tower = 7,
		RaidBossKillers = 8,
        TeethMiners = 9,
        DarkTowerRaid = 10,
        SingleArena = 11
	}
	
}
