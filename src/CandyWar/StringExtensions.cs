using System;
using System.Globalization;
using UnityEngine;

namespace CandyWar
{
    public static class StringExtensions
    {
        private static readonly string[] s_units = { "K", "M", "B", "T", "P", "E" };

        /// <summary>
        /// Below 1000 the plain number; above, three significant digits (cut, not rounded) and a
        /// unit of thousands: 1234 gives "1.23K", 12345 "12.3K", 2500000 "2.5M".
        /// </summary>
        public static string ToBriefNumber(this long number)
        {
            if (number < 1000)
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            long divisor = 1000;
            int unit = 0;
            while (unit < s_units.Length - 1 && number / divisor >= 1000)
            {
                divisor *= 1000;
                unit++;
            }
            decimal value = (decimal)number / divisor;
            decimal step = value >= 100 ? 1m : value >= 10 ? 0.1m : 0.01m;
            value = Math.Floor(value / step) * step;
            return value.ToString("0.##", CultureInfo.InvariantCulture) + s_units[unit];
        }

        /// <summary>
        /// The width of the text in the font: the sum of its characters' advances.
        /// </summary>
        public static int CalculateTextLength(this string text, Font font, int fontSize, FontStyle fontStyle)
        {
            font.RequestCharactersInTexture(text, fontSize, fontStyle);
            int length = 0;
            foreach (char c in text)
            {
                CharacterInfo info;
                font.GetCharacterInfo(c, out info, fontSize, fontStyle);
                length += info.advance;
            }
            return length;
        }
    }
}
