/*
 * Names seven relation states, 0 to 6, stored in one byte.
 */
namespace Common.Types
{
	public enum RelationType : byte
	{
        None = 0,
		Friend = 1,
		FbFriend = 2,
		Block = 3,
		Removed = 4,
		LiveRequest = 5,
		LiveRequestReversed = 6,
	}
}
