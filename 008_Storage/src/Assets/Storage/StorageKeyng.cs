/*
 * Identifies a stored entry either by a 64-bit number or by a short byte sequence. It converts
 * between the two forms lazily and caches each side on first use. The long constructor fills only
 * the number, the byte constructors fill only the bytes, and a composite key appends extra bytes
 * after a parent key's bytes. Equality and hashing compare Key within the same runtime type, so
 * bytes that differ only by trailing zeros give equal keys.
 */
using System;
using System.Collections.Generic;

namespace Obravel.Storage
{
    public class StorageKey
    {
        private byte[] _b;
        private long? _key;

        public long Key
        {
            get
            {
                return _key ?? (_key = BytesToKey(Bytes)).Value;
            }
            private set
            {
                _key = value;
            }
        }

        private byte[] Bytes
        {
            get
            {
                return _b ?? (_b = KeyToBytes(Key));
            }
            set
            {
                _b = value;
            }
        }

        public StorageKey(long key)
        {
            Key = key;
        }

        protected StorageKey(params byte[] bytes)
        {
            Bytes = bytes;
        }

        public StorageKey(StorageKey key, params byte[] bytes)
        {
            var startPos = key.Bytes.Length;
            // Example on a little-endian machine: parent bytes [3] plus [7] give [3, 7], whose Key
            // is 3 + 7*256 = 1795. More than eight bytes in total makes reading Key throw.
            Bytes = new byte[startPos + bytes.Length];
            for (var i = 0; i < startPos; i++)
            {
                Bytes[i] = key.Bytes[i];
            }
            for (var i = 0; i < bytes.Length; i++)
            {
                Bytes[startPos + i] = bytes[i];
            }
        }

        private static long BytesToKey(byte[] bytes)
        {
            if (bytes.Length > 8) throw new Exception("Length more 8 it is " + bytes.Length);
            byte[] bytes2;

            // Shorter input is padded with zero bytes at the end before conversion, so [1, 2]
            // reads as 513 on little-endian hardware.
            if (bytes.Length < 8)
            {
                bytes2 = new byte[8];

                for (var i = 0; i < 8; i++)
                {
                    bytes2[i] = i < bytes.Length ? bytes[i] : (byte)0;
                }
            } else
            {
                bytes2 = bytes;
            }
            return BitConverter.ToInt64(bytes2, 0);
        }

        private static byte[] KeyToBytes(long key)
        {
            var bytes = BitConverter.GetBytes(key);

            var bb = new List<byte>();
            var haveNotZero = false;
            // The loop walks back from the last byte to skip trailing zeros, then the result is
            // reversed. So 513 becomes [1, 2], 0 becomes an empty array, and a negative number
            // keeps all eight bytes.
            for (var i = bytes.Length - 1; i >= 0; i--)
            {
                if (!haveNotZero && bytes[i] == 0) continue;
                haveNotZero = true;
                bb.Add(bytes[i]);
            }
            bb.Reverse();
            return bb.ToArray();
        }

        protected bool Equals(StorageKey other)
        {
            return Key == other.Key;
        }

        public override int GetHashCode()
        {
            return Key.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime types must match, so a subclass key and a plain key with the same
            // Key are unequal even though their hash codes match.
            if (obj.GetType() != GetType()) return false;
            return Equals((StorageKey)obj);
        }

        public override string ToString()
        {
            return Key.ToString();
        }

        public virtual string ToViewString()
        {
            return ToString();
        }

        public string ToStringFull()
        {
            if (Bytes.Length == 0) return string.Format("Key = {0}, bytes=[]", Key);

            var AllbytesStr = new System.Text.StringBuilder(Bytes[0].ToString());
            for (var i = 1; i < Bytes.Length; i++)
            {
                AllbytesStr.AppendFormat(", {0}", Bytes[i]);
            }
            return string.Format("Key = {0}, bytes=[{1}]", Key, AllbytesStr);
        }
    }
}
