/*
 * Names three authentication states for a user, 0 to 2, stored in a byte.
 */
namespace Common.Types
{
	public enum UserAuthStateType : byte
	{
		Normal = 0,
		NewUser = 1,
		NewDevice = 2
	}
}
