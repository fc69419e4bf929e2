/*
 * Treats a byte as a set of eight bit flags and lets callers test or add a flag by its position
 * number instead of its bit value.
 */
namespace Obravel.ClientServerAPI.Enums
{
    using System;

    [Flags]
    public enum ByteIndex : byte
    {
        First = 1,
        Second = 2,
        Third = 4,
        Fourth = 8,
        Fifth = 16,
        Sixth = 32,
        Seventh = 64,
        Eighth = 128,
        None = 0
    }

    public static class ByteIndexExt
    {
        public static bool ContainsIndex(this ByteIndex from, byte index)
        {
            // GetValues sorts members by value, so None sits at position 0, index 1 maps to First
            // (1) and index 8 to Eighth (128); a larger index throws IndexOutOfRangeException.
            ByteIndex s = (ByteIndex) ByteIndex.GetValues(typeof (ByteIndex)).GetValue(index);

            return (from & s) == s;
        }

        public static ByteIndex AddIndex(this ByteIndex from, byte index)
        {
            ByteIndex s = (ByteIndex) ByteIndex.GetValues(typeof (ByteIndex)).GetValue(index);

            from |= s;

            return from;
        }
    }
}
