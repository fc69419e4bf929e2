/// <summary>
/// Byte-backed categories with explicit values 0 to 6, APP being the default.
/// </summary>
public enum LevelType : byte
{
	APP = 0,
	NET = 1,
	MONEY = 2,
	AUTH = 3,
	ACTION = 4,
	SOCIAL = 5,
	ERROR = 6
}
