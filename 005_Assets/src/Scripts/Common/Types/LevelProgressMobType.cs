/*
 * Pairs a level progress type with a mob type as a composite key. The string form is
 * "progressType, mobType", split on commas and spaces, and both parts go through Enum.Parse.
 */
using System;

namespace Common.Types
{
    public struct LevelProgressMobType
    {
        public LevelProgressMobType(LevelProgressType progressType, MobType mobType) : this()
        {
            ProgressType = progressType;
            MobType      = mobType;
        }

        public LevelProgressMobType(string key) : this()
        {
            string[] items = key.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            ProgressType   = (LevelProgressType)Enum.Parse(typeof(LevelProgressType), items[0]);
            MobType        = (MobType)Enum.Parse(typeof(MobType), items[1]);
        }

        public LevelProgressType ProgressType { get; private set; }

        public MobType MobType { get; private set; }

        public override string ToString()
        {
            // The display form prefixes each enum name with its byte code in brackets.
            return $"[{(byte)ProgressType}] {ProgressType}, [{(byte)MobType}] {MobType}";
        }
    }
}
