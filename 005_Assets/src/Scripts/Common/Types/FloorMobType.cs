/*
 * Keys a mob type by floor number; the string form is "floor, mobType", split on commas and
 * spaces.
 */
using System;

namespace Common.Types
{
    public struct FloorMobType
    {
        public FloorMobType(byte floor, MobType mobType) : this()
        {
            Floor    = floor;
            MobType = mobType;
        }

        public FloorMobType(string key) : this()
        {
            string[] items = key.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            // byte.Parse throws for floors outside 0 to 255.
            Floor    = byte.Parse(items[0]);
            // Enum.Parse accepts either the member name or its numeric value here.
            MobType = (MobType)Enum.Parse(typeof(MobType), items[1]);
        }

        public byte Floor { get; private set; }

        public MobType MobType { get; private set; }

        public override string ToString()
        {
            return $"{Floor}, [{(byte)MobType}] {MobType}";
        }
    }
}
