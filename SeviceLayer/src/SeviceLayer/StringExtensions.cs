/*
 * Fixed-width text for tickets, the customer display and the fixed-width files, measured in
 * printer columns: a Chinese (double-byte) character takes two columns, an ASCII character one.
 * SubStringByCharLeft keeps the left part of a text up to the width and fills it up on the right;
 * SubStringByCharRight keeps the right part and fills it up on the left; SubStringByCharCenter
 * keeps the left part and centres it between fills. The fill is repeated character by character
 * until the width is reached (an empty fill only cuts).
 */
using System.Text;

namespace SeviceLayer
{
    public static class StringExtensions
    {
        // string.Format as an extension of the format text (GenSNBusiness builds its query and log with it)
        public static string FormatStr(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static string SubStringByCharLeft(this string str, int len, string fill = " ")
        {
            var part = Cut(str, len, false);
            return part + Fill(fill, len - Width(part));
        }

        public static string SubStringByCharRight(this string str, int len, string fill = " ")
        {
            var part = Cut(str, len, true);
            return Fill(fill, len - Width(part)) + part;
        }

        /// <summary>
        /// type 1, the only form the callers use, splits the fill evenly on both sides (the odd
        /// column goes to the right).
        /// </summary>
        public static string SubStringByCharCenter(this string str, int len, string fill = " ", int type = 1)
        {
            var part = Cut(str, len, false);
            var free = len - Width(part);
            return Fill(fill, free / 2) + part + Fill(fill, free - free / 2);
        }

        private static int Width(char c)
        {
            return c < 0x80 ? 1 : 2;
        }

        private static int Width(string str)
        {
            var width = 0;
            foreach (var c in str)
            {
                width += Width(c);
            }
            return width;
        }

        /// <summary>
        /// The longest left (or right) part of str that fits in len columns.
        /// </summary>
        private static string Cut(string str, int len, bool fromRight)
        {
            str = str ?? string.Empty;
            var width = 0;
            var count = 0;
            while (count < str.Length)
            {
                var c = fromRight ? str[str.Length - 1 - count] : str[count];
                if (width + Width(c) > len)
                {
                    break;
                }
                width += Width(c);
                count++;
            }
            return fromRight ? str.Substring(str.Length - count) : str.Substring(0, count);
        }

        private static string Fill(string fill, int columns)
        {
            var builder = new StringBuilder();
            if (string.IsNullOrEmpty(fill))
            {
                return string.Empty;
            }
            var width = 0;
            for (int i = 0; width < columns; i++)
            {
                var c = fill[i % fill.Length];
                if (width + Width(c) > columns)
                {
                    builder.Append(' ');
                    width++;
                    continue;
                }
                builder.Append(c);
                width += Width(c);
            }
            return builder.ToString();
        }
    }
}
