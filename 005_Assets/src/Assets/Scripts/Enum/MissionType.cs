/// <summary>
/// Missions types
/// </summary>
public enum MissionType
{
	//Do not change order!
	SinglePlayer = 0,
	Raid,
	InfiniteTower,
    DungeonDesert,
    DungeonSwamp,
    SingleArena,
}
