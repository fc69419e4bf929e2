/// <summary>
/// Where player is
/// </summary>
public enum MainMenuState
{
	Normal,
	ChooseLeader,
	ChooseLeaderCastle
}
