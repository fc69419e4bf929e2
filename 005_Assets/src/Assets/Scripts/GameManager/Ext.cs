using Common.Types;

// Where each raid boss lives: the boss raid scene (BossRaid.<Location>) and the Location sent in FinishRaid.
public static class Ext
{
	public static LocationType? GetLocation(RaidMobType bossType)
	{
		switch (bossType)
		{
			case RaidMobType.OgreBoss:
			case RaidMobType.BearBoss:
				return LocationType.Forest;
			case RaidMobType.ScorpionBoss:
			case RaidMobType.OgreMongolBoss:
				return LocationType.Desert;
			case RaidMobType.RhinoBoss:
			case RaidMobType.ArchmageBoss:
				return LocationType.Swamp;
			case RaidMobType.MammothBoss:
			case RaidMobType.DemonBoss:
				return LocationType.Winter;
		}
		return null;
	}
}
