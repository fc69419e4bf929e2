/*
 * Holds name constants for locations and scenes and maps level progress types to scene names. A
 * static constructor fills a dictionary of Config records for six progress types: home, castle,
 * guild, tower and two dungeons. ConfigForScene looks those records up by scene name, IsRaid
 * checks a loaded scene name against the raid scene constants, and LevelNameByProgressType turns a
 * progress type into a scene name. Everything is static, so the table is built once, on first use
 * of the class, and shared by all callers.
 */
using System;
using Common.Types;
using System.Collections.Generic;

/// <summary>
/// Special localations in same scenes and different instances (home, guild, tower)
/// </summary>
public class SpecialLocations
{
	// Locations
	public const string LOC_HOME  = "Home";
	
	// Scenes
	public const string SCENE_MAIN_MENU = "MainMenu";
	public const string SCENE_MAP = "MapScene";
	
	public const string SCENE_HOME = "HomeScene";
	public const string SCENE_CASTLE = "Castle";
	public const string SCENE_GUILD = "GuildScene";
	public const string SCENE_TOWER = "LevelInfiniteTower";
	
	public const string SCENE_DRAGON = "SyncArena";
	public const string SCENE_NAZGUL = "BrokenCastle";
	
	public const string SCENE_BOSS_RAID_FOREST = "BossRaid.Forest";
	public const string SCENE_BOSS_RAID_DESERT = "BossRaid.Desert";
	public const string SCENE_BOSS_RAID_SWAMP = "BossRaid.Swamp";
	public const string SCENE_BOSS_RAID_WINTER = "BossRaid.Winter";
	
	public const string SCENE_DUNGEON_DESERT = "LevelDungeon1";
	public const string SCENE_DUNGEON_SWAMP = "LevelDungeon2";
	
	public const string SCENE_DARK_TOWER_RAID = "DarkTowerRaid";
	
	public const string SCENE_SINGLE_ARENA = "SingleArena";
	
	/// <summary>
	/// RequiredLevel stays 0 and EnableOnLevelOpen stays false unless the table below sets them.
	/// </summary>
	public class Config
	{
		public LevelProgressType Type;
		public string StringId;
		public string SceneName;
		public int RequiredLevel;
		public bool EnableOnLevelOpen;
	}
	
	public const string LOC_CASTLE = "Castle";
	public const string LOC_GUILD = "Guild";
	public const string LOC_TOWER = "Tower";
	
	/// <summary>
	/// Keyed by progress type, so each type has at most one record; assigning the same key again
	/// would replace the earlier record.
	/// </summary>
	static Dictionary<LevelProgressType, Config> configs = new Dictionary<LevelProgressType, Config>();
	
	static SpecialLocations() 
	{
		// Home is the only record with EnableOnLevelOpen set, and it leaves RequiredLevel at 0.
		configs[LevelProgressType.Home] = new Config()
		{
			Type = LevelProgressType.Home,
			StringId = LOC_HOME,
			SceneName = SCENE_HOME,
			EnableOnLevelOpen = true
		};
		
		configs[LevelProgressType.Castle] = new Config()
		{
			Type = LevelProgressType.Castle,
			StringId = LOC_CASTLE,
			SceneName = SCENE_CASTLE,
			RequiredLevel = 1
		};
		
		configs[LevelProgressType.Guild] = new Config()
		{
			Type = LevelProgressType.Guild,
			StringId = LOC_GUILD,
			SceneName = SCENE_GUILD,
			RequiredLevel = 6
		};
		
		configs[LevelProgressType.Tower] = new Config()
		{
			Type = LevelProgressType.Tower,
			StringId = LOC_TOWER,
			SceneName = SCENE_TOWER,
			RequiredLevel = 10
		};
		
		configs[LevelProgressType.DungeonDesert] = new Config()
		{
			Type = LevelProgressType.DungeonDesert,
			StringId = "DungeonDesert",
			SceneName = SCENE_DUNGEON_DESERT,
			RequiredLevel = 6
		};
		
		configs[LevelProgressType.DungeonSwamp] = new Config()
		{
			Type = LevelProgressType.DungeonSwamp,
			StringId = "DungeonSwamp",
			SceneName = SCENE_DUNGEON_SWAMP,
			RequiredLevel = 15
		};
		
	}
	
	/// <summary>
	/// Scans the records in turn and returns the first whose SceneName equals sceneName under
	/// case-sensitive ordinal comparison. Any scene not in the table, such as the map or a raid
	/// scene, gives null, so callers must check for null.
	/// </summary>
	public static Config ConfigForScene(string sceneName) 
	{
		foreach(Config config in configs.Values) 
		{
			if (config.SceneName.Equals(sceneName))
				return config;
		}
		
		return null;
	}
	
	/// <summary>
	/// True only for the seven raid scene names; the comparison is exact, so a name with different
	/// case returns false.
	/// </summary>
	public static bool IsRaid(string loadedLevelName)
	{
		return (  loadedLevelName == SCENE_DRAGON 
			   || loadedLevelName == SCENE_NAZGUL
			   || loadedLevelName == SCENE_BOSS_RAID_FOREST 
			   || loadedLevelName == SCENE_BOSS_RAID_DESERT
			   || loadedLevelName == SCENE_BOSS_RAID_SWAMP
			   || loadedLevelName == SCENE_BOSS_RAID_WINTER
			   || loadedLevelName == SCENE_DARK_TOWER_RAID
			   );
	}
	
	public static string LevelNameByProgressType(LevelProgressType type)
	{
	    // Forest1 through Forest7 map to fixed scene names; every other type falls through to the
	    // default.
	    switch (type)
		{
            case LevelProgressType.Forest1:
            {
                return "LevelForest1";
            }
            case LevelProgressType.Forest2:
            {
                return "BossArena";
            }
            case LevelProgressType.Forest3:
            {
                return "FightingArena";
            }
            case LevelProgressType.Forest4:
            {
                return "LevelSurvival2";
            }
            case LevelProgressType.Forest5:
            {
                return "LevelSurvival3";
            }
            case LevelProgressType.Forest6:
            {
                return "LevelSurvival4";
            }
            case LevelProgressType.Forest7:
            {
                return "BossArena2";
            }
            default:
            {
                // Builds the name from the enum member's name, so a member named X gives "LevelX".
                return string.Format("Level{0}", type.ToString());
            }
		}
	}
}
