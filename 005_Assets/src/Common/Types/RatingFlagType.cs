using System;

namespace Common.Types
{
	[FlagsAttribute]
	public enum RatingFlagType: Int32
	{
		Reputations = 1 << 0,       //(0x0001)
		MobKillers = 1 << 1,        //(0x0002)
		BossKillers = 1 << 2,       //(0x0004)
		DragonKillers = 1 << 3,     //(0x0008)
		NazgulKillers = 1 << 4,     //(0x0010)
		GoldMiners = 1 << 5,        //(0x0020)
		CrystalMiners = 1 << 6,     //(0x0040)
		Tower = 1 << 7,				//(0x0080)
		RaidBossKillers = 1 << 8,	//(0x0100)
        TeethMiners = 1 << 9,       //(0x0200)
        DarkTowerRaid = 1 << 10,     //(0x0400)
        SingleArena = 1 << 11       //(0x0800)
	}
	
}
