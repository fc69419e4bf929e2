using System;
using System.Globalization;
using System.Text;

namespace Common.Types
{
    // Parsing of the strings the server and the stores send: numbers of news lines, store prices
    // ("$4.99", "4,99 €", "1 299,00 р.") and hex colours ("ff8800").
    public static class StringHelper
    {
        public static long GetLong(string s)
        {
            long value;
            return long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        public static int GetInt(string s)
        {
            int value;
            return int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        // The number in a price: digits, and the last '.' or ',' as the decimal point when 1 or 2 digits follow it.
        public static float GetFloatFromCustomString(this string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return 0f;
            }
            StringBuilder digits = new StringBuilder();
            int decimals = -1;
            char prev = '\0';
            foreach (char c in s)
            {
                if (char.IsDigit(c))
                {
                    digits.Append(c);
                    if (decimals >= 0) decimals++;
                }
                else if ((c == '.' || c == ',') && digits.Length > 0 && char.IsDigit(prev))
                {
                    decimals = 0;
                }
                prev = c;
            }
            if (digits.Length == 0)
            {
                return 0f;
            }
            double value = double.Parse(digits.ToString(), CultureInfo.InvariantCulture);
            if (decimals > 0 && decimals <= 2)
            {
                value /= Math.Pow(10, decimals);
            }
            return (float)value;
        }

        public static UnityEngine.Color HexToColor(string hex)
        {
            hex = hex.Trim().TrimStart('#');
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
            return new UnityEngine.Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }
    }
}
