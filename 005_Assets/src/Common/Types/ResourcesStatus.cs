/*
 * Byte flag set of five free-resource switches, where Off (0) clears all.
 */
using System;

namespace Common.Types
{
	[Flags]
	public enum ResourcesStatus : byte
	{
		Off = 0,
		FreeCrystalsOn = 1 << 0,
		FreeGoldOn = 1 << 1,
		FreeTeeth = 1 << 2,
		FreeChest = 1 << 3,
		FreeRevive = 1 << 4
	}
}
