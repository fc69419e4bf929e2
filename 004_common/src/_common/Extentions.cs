using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obravel.Common;

namespace Obravel.Extentions
{
    public static class EnumExt
    {
        public static T[] Elements<T>()
        {
            return (T[])Enum.GetValues(typeof(T));
        }
    }

    public static class DoubleExt
    {
        public static int Round(this double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        public static int Round(this float value)
        {
            return Round((double)value);
        }
    }

    public static class IntExt
    {
        public const int SecondsInDay = 24 * 60 * 60;

        static readonly int[] RomanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        static readonly string[] RomanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        public static string ToRoman(this int value)
        {
            var sb = new StringBuilder();
            for (var i = 0; i < RomanValues.Length; i++)
            {
                for (; value >= RomanValues[i]; value -= RomanValues[i]) sb.Append(RomanDigits[i]);
            }
            return sb.ToString();
        }
    }

    public static class CollectionExt
    {
        public static T RandomElement<T>(this IList<T> list)
        {
            return list[CustomRandom.RandomRange(0, list.Count)];
        }

        // count distinct elements in random order
        public static IEnumerable<T> RandomElement<T>(this IList<T> list, int count)
        {
            return list.OrderBy(x => CustomRandom.RandomRange()).Take(count);
        }

        public static string ToDebugString(this Dictionary<byte, object> dictionary, string prefix)
        {
            if (dictionary == null) return prefix + "null";
            var sb = new StringBuilder(prefix);
            foreach (var pair in dictionary)
            {
                sb.AppendFormat("[{0}]={1}; ", pair.Key, ValueString(pair.Value));
            }
            return sb.ToString();
        }

        static string ValueString(object value)
        {
            if (value == null || value is string || !(value is IEnumerable)) return value == null ? "null" : value.ToString();
            return "{" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(ValueString)) + "}";
        }
    }
}
