/*
 * Holds a dungeon level number and the next start time; a new progress starts at level 1 with
 * start time 0.
 */
using Obravel.ByteParser;

namespace Common.Types
{
    public class DungeonProgress
    {
        public int LevelNumber;
        public int NextStartTime;

        public DungeonProgress() : this(1, 0)
        { }

        public DungeonProgress(int levelNumber, int nextStartTime)
        {
            LevelNumber = levelNumber;
            NextStartTime = nextStartTime;
        }
    }
}
