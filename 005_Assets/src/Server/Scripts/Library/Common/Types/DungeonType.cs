namespace Common.Types
{
    // never change the ending values because they is used in a LevelProgressType class
    public enum DungeonType : byte
    {
        Invalid = 255,
        Desert = 0,
        Swamp = 1
    }
}
