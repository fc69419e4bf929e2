/// <summary>
/// Defines, where player can see pesonal messages
/// </summary>
public enum MessagesParentScreen
{
	PersonalMessages,
	Profile,
	Other
}
