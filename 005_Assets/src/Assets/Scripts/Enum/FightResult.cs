/// <summary>
/// Fight outcome; None, the default value, comes before Win and Lost.
/// </summary>
public enum FightResult 
{
	None,
	Win,
	Lost
}
