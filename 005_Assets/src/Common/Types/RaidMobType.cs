/*
 * Declares a 64-bit flag set of raid mob kinds, one bit per member, so kinds combine with bitwise
 * OR and None (0) means no kind set.
 */
using System;
namespace Common.Types { 
[Flags]
public enum RaidMobType : long
{
    None = 0,

    RhinoBoss = 1,
    OgreBoss = 2,
    BearBoss = 4,
    ScorpionBoss = 8,
    OgreMongolBoss = 16,
    ArchmageBoss = 32,
    MammothBoss = 64,
    DemonBoss = 128,

    ZombiePurple = 256,
    ZombieGreen = 512,
    Wolf = 1024,
    WolfZombie = 2048,
    Boar = 4096,
    BoarZombie = 8192,
    Skeleton = 16384,
    ArmoredSkeleton = 32768,
    RhinoEnemy = 65536,
    ZombieMummy = 131072,
    ZombieDesert = 262144,
    ZombieSwamp1 = 524288,
    ZombieSwamp2 = 1048576,
    ZombieWinter1 = 2097152,
    ZombieWinter2 = 4194304,
    AcultistPriest = 8388608,

    WolfWinter = 16777216,
	Worgen = 33554432,
	Bat =  67108864,
	BatSpit = 134217728,
	Spider =  268435456,
	Ogre = 536870912,
	Killflower = 1073741824,
	/// <summary>
	/// 2147483648 (bit 31) is past int range, which is why the base type is long.
	/// </summary>
	GolemWinter = 2147483648,
	/// <summary>
	/// The (long) cast makes the shift 64-bit; as an int, 1 &lt;&lt; 32 wraps to 1 and would
	/// collide with RhinoBoss.
	/// </summary>
	Golem = (long)1 << 32,
	Harpy = (long)1 << 33,
	BearWinter = (long)1 << 34,
	TreeWalker = (long)1 << 35
}
}
