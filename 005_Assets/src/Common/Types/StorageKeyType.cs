/*
 * Gives storage keys explicit short values that are neither contiguous nor in ascending order.
 */
namespace Common.Types
{
	public enum StorageKeyType : short
	{
		PlatformInfo = 83,
		DarkTower = 84,
		DarkTowerMobs = 85,
		GameEvents = 86,
		GameEventRewards = 87,
		Locations = 88,
		LocationsMobs = 89,
		ArmorStats = 90,
		RingStats = 91,
		WeaponStats = 92,
		Chests = 93,
		MobStats = 94,
		RaidMobStats = 95,
		HeroStats = 96,
		ResourcesShop = 97,
		ResourcesSmartShop = 98,
		HeroProgress = 99,
		SingleArena = 100,
		/// <summary>
		/// The dungeon constants jump to 241 and 242, while the entries below go back to lower
		/// values from 41 to 52.
		/// </summary>
		DungeonDesertConst = 241,
		DungeonSwampConst = 242,
		RaidBossConst = 41,
		QuestNextLevelConst = 45,
		QuestDailyMissionGoldConst = 51,
		QuestDailyMissionCrystalConst = 52,
		CrystalShop = 50
	}
}
