/*
 * Turns a dictionary into flat "key=value;" text and back, with both methods sharing the two
 * delimiter constants and To doing the type conversion.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#endregion

namespace Common.Helpers
{
    public class DictionaryVsString
    {
        public const char KeyValueDelimiter = '=';
        public const char PairDelimiter = ';';

        public static string DictionaryToString<T, TR>(IDictionary<T, TR> dictionary)
        {
            var sb = new StringBuilder();
            foreach (KeyValuePair<T, TR> pair in dictionary)
            {
                // Enum keys are written as their numeric value, so a key with value 1 and value 5
                // gives "1=5;"; Enum.Parse reads "1" back because it accepts numeric strings.
                string key = pair.Key is Enum
                    ? To<int>(pair.Key).ToString(System.Globalization.CultureInfo.InvariantCulture)
                    : pair.Key.ToString();
                sb.AppendFormat("{0}{1}{2}{3}", key, KeyValueDelimiter, pair.Value, PairDelimiter);
            }

            return sb.ToString();
        }

        public static Dictionary<T, TR> StringToDictionary<T, TR>(string s)
        {
            // RemoveEmptyEntries drops the empty piece after the trailing ';'. A key that appears
            // twice makes ToDictionary throw.
            return s
                .Split(new[] {PairDelimiter}, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split(KeyValueDelimiter))
                .ToDictionary(split => typeof(T).IsEnum ? (T) Enum.Parse(typeof(T), split[0]) : To<T>(split[0]), split => To<TR>(split[1]));
        }

        public static T To<T>(object obj)
        {
            return (T) Convert.ChangeType(obj, typeof(T));
        }
    }
}
