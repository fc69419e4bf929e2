/*
 * Names five quality levels, numbered 0 to 4, stored as a byte.
 */
namespace Common.Types
{
	public enum QualityType: byte
	{
		Normal = 0,
		Crystal = 1,
		Exclusive = 2,
		Legendary = 3,
		Dungeon = 4
	}
}
