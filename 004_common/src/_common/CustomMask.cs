/*
 * Sets, clears and tests single bits in 32- and 64-bit integers, and splits or joins integers as
 * big-endian bytes or 16-bit parts; each method is stateless and independent.
 */
namespace Obravel.Common
{
    using System;

    public static class CustomMask
    {
        public static Int64 SetBit(Int64 value, Int32 bitIndex)
        {
            // Shift counts are masked to six bits, so bitIndex 64 acts as 0; casting 1 to Int64
            // first is what reaches bits 32 to 63.
            Int64 bitMask = (Int64)1 << bitIndex;

            return value | bitMask;
        }

        public static Int64 UnsetBit(Int64 value, Int32 bitIndex)
        {
            Int64 bitMask = (Int64)1 << bitIndex;

            return value & ~bitMask;
        }

        public static Int32 SetBit(Int32 value, Int32 bitIndex)
        {
            // The shift count is masked to five bits, so bitIndex 33 sets bit 1.
            Int32 bitMask = 0x0000 + (1 << bitIndex);
            
            return value | bitMask;
        }

        public static Int32 UnsetBit(Int32 value, Int32 bitIndex)
        {
            Int32 bitMask = 1 << bitIndex;

            return value & ~bitMask;
        }

        public static Boolean BitIsSet(Int64 value, Int32 bitIndex)
        {
            return (value & ((Int64)1 << bitIndex)) != 0;
        }

        public static Boolean BitIsSet(Int32 value, Int32 bitIndex)
        {
            return (value & (1 << bitIndex)) != 0;
        }

        public static Int16 ByteByteToShort(Byte b, Byte b1)
        {
            // b is the high byte: 0x12, 0x34 gives 0x1234; a b of 0x80 or more yields a negative
            // Int16.
            return (Int16)((b << 8) | b1);
        }

        public static Int32 ByteByteByteByteToInt(Byte b, Byte b1, Byte b2, Byte b3)
        {
            return (b << 24) | (b1 << 16) | (b2 << 8) | b3;
        }

        public static void ShortToByteByte(Int16 value, out Byte b1, out Byte b2)
        {
            b2 = (Byte)(value);
            // The cast keeps only the low eight bits, so sign bits from shifting a negative value
            // are dropped.
            b1 = (Byte)(value >> (8));
        }

        public static void IntToByteByteByteByte(Int32 value, out Byte b, out Byte b1, out Byte b2, out Byte b3)
        {
            b3 = (Byte)(value & 0xFF);
            b2 = (Byte)((value >> 8) & 0xFF);
            b1 = (Byte)((value >> 16) & 0xFF);
            b = (Byte)((value >> 24) & 0xFF);
        }

        public static void LongToShortShortShortShort(Int64 value, out Int16 b, out Int16 b1, out Int16 b2, out Int16 b3)
        {
            b3 = (Int16)(value & 0xFFFF);
            b2 = (Int16)((value >> 16) & 0xFFFF);
            b1 = (Int16)((value >> 32) & 0xFFFF);
            b = (Int16)((value >> 48) & 0xFFFF);
        }

        public static Int64 ShortShortShortShortToLong(Int16 s, Int16 s1, Int16 s2, Int16 s3)
        {
            // Casting each part to UInt16 first stops a negative part from sign-extending over the
            // higher parts.
            return ((Int64)(UInt16)s << 48) | ((Int64)(UInt16)s1 << 32) | ((Int64)(UInt16)s2 << 16) | (Int64)(UInt16)s3;
        }
    }
}
