/*
 * Names four raid kinds, 0 to 3, stored as a byte.
 */
namespace Common.Types
{
	public enum RaidType: byte
	{
		Nazgul = 0,
		Dragon = 1,
		Boss = 2,
		Dark = 3
	}
}
