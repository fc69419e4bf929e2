namespace Common.Types
{
    public enum LocationType : byte
    {
        Forest = 0,
        Desert = 1,
        Swamp = 2,
        Winter = 3,
        InFuture = 4,

        Dungeon = 253, //special for dungeon
        InfiniteTower = 254, //special for InfiniteTower
        Raid = 255
    }
}
