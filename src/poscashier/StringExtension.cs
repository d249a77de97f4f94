/*
 * Formats text, amounts and dates for receipts, with widths counted in printer columns. CharWidth
 * counts every char above 127 as two columns and every other char as one, and ByteLength sums that
 * over a string. The truncating and padding methods all measure through ByteLength, so mixed
 * Chinese and ASCII text lines up on a fixed-width printer. The date helpers return their input
 * unchanged when it doesn't parse, so a bad field prints as it came.
 */
using System;
using System.Globalization;
using System.Text;

namespace poscashier
{
    /// <summary>
    /// 字符串、金额、时间的格式化扩展（小票打印用）。
    /// 宽度按打印机的列数计：ASCII 字符占 1 列，中文等全角字符占 2 列。
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 字符占的列数
        /// </summary>
        private static int CharWidth(char c)
        {
            // Any char above 127 counts double, including accented Latin letters and symbols such
            // as '¥', not only Chinese.
            return c > 127 ? 2 : 1;
        }

        /// <summary>
        /// 字符串占的列数
        /// </summary>
        private static int ByteLength(string value)
        {
            int len = 0;
            foreach (char c in value)
            {
                len += CharWidth(c);
            }
            return len;
        }

        /// <summary>
        /// 按列数截取：超过 byteLen 列时截短并以 suffix 结尾；结尾的换行保留
        /// </summary>
        /// <param name="value">文本</param>
        /// <param name="byteLen">一行的列数</param>
        /// <param name="suffix">截短后的结尾，如"..."</param>
        public static string SubStringByByte(this string value, int byteLen, string suffix)
        {
            // A trailing "\n" is set aside so that it neither counts toward the width nor gets
            // cut, and it is put back after the suffix.
            string newLine = value.EndsWith("\n") ? "\n" : "";
            string text = value.Substring(0, value.Length - newLine.Length);
            if (ByteLength(text) <= byteLen)
            {
                return value;
            }
            // Example: byteLen 10 and suffix "..." leave 7 columns, so "收银台小票打印机" (16 columns)
            // becomes "收银台..." (9 columns), because adding 小 would make 8. If the suffix is wider
            // than byteLen, max is negative and only the suffix comes back.
            int max = byteLen - ByteLength(suffix);
            StringBuilder sb = new StringBuilder();
            int len = 0;
            foreach (char c in text)
            {
                // The loop stops at the first char that would overflow rather than skipping it, so
                // a wide char at the edge leaves a column blank and no later narrow char slips in.
                if (len + CharWidth(c) > max)
                {
                    break;
                }
                sb.Append(c);
                len += CharWidth(c);
            }
            return sb.ToString() + suffix + newLine;
        }

        /// <summary>
        /// 去掉小数末尾的0，如 12.50 → "12.5"，12.00 → "12"
        /// </summary>
        public static string RemoveZero(this decimal value)
        {
            // The 28 '#' digits keep every significant decimal digit that decimal's scale allows
            // while dropping trailing zeros. The decimal separator follows the current culture.
            return value.ToString("0.############################");
        }

        /// <summary>
        /// 去掉小数末尾的0，返回数值
        /// </summary>
        public static decimal RemoveZeroNum(this decimal value)
        {
            // Parsing RemoveZero's text gives the smallest scale, e.g. 12.50m becomes 12.5m.
            // Parsing and formatting use the same current culture.
            return decimal.Parse(value.RemoveZero());
        }

        /// <summary>
        /// 毫秒时间戳（如 1700000000000）转为"yyyy-MM-dd HH:mm:ss"；不是数字时原样返回
        /// </summary>
        public static string NumberToDate(this string value)
        {
            long milliseconds;
            if (!long.TryParse(value, out milliseconds))
            {
                return value;
            }
            // The number is taken as UTC milliseconds since the Unix epoch and shown in the
            // machine's time zone, so 0 prints with 08:00:00 on a UTC+8 machine. A number outside
            // DateTimeOffset's range throws ArgumentOutOfRangeException instead of coming back
            // unchanged.
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// "yyyyMMddHHmmss"（如 20240102030405）转为"yyyy-MM-dd HH:mm:ss"；不是这种格式时原样返回
        /// </summary>
        public static string ToDate(this string value)
        {
            DateTime date;
            // The format is exact and the culture invariant, so text with separators or with only
            // 12 digits is returned as it came.
            if (!DateTime.TryParseExact(value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return value;
            }
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 以"yyyyMMdd"开头的数字（如 20240102 或 20240102030405）转为"yyyy-MM-dd"；不是这种格式时原样返回
        /// </summary>
        public static string ToShortDate(this string value)
        {
            DateTime date;
            // Only the first 8 chars are parsed and any time part after them is dropped. The
            // length check keeps Substring from throwing on shorter input.
            if (value.Length < 8 || !DateTime.TryParseExact(value.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return value;
            }
            return date.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// 转为时间，不能转换时返回 defaultValue
        /// </summary>
        public static DateTime ToDateTime(string value, DateTime defaultValue)
        {
            DateTime date;
            // This is not an extension method, and it parses with the current culture's formats,
            // so how a value is read can depend on the machine's settings.
            return DateTime.TryParse(value, out date) ? date : defaultValue;
        }

        /// <summary>
        /// 右边补 pad 到 len 列（左对齐）；已够长时原样返回
        /// </summary>
        public static string PadRightChar(this string value, int len, char pad = ' ')
        {
            int count = (len - ByteLength(value)) / CharWidth(pad);
            return count > 0 ? value + new string(pad, count) : value;
        }

        /// <summary>
        /// 左边补 pad 到 len 列（右对齐）；已够长时原样返回
        /// </summary>
        public static string PadLeftChar(this string value, int len, char pad = ' ')
        {
            int count = (len - ByteLength(value)) / CharWidth(pad);
            return count > 0 ? new string(pad, count) + value : value;
        }

        /// <summary>
        /// 两边补空格到 len 列（居中）；已够长时原样返回
        /// </summary>
        public static string PadCenterChar(this string value, int len)
        {
            // An odd gap puts the extra space on the right: "abc" centred in 8 columns gets 2
            // spaces on the left and 3 on the right.
            int count = len - ByteLength(value);
            if (count <= 0)
            {
                return value;
            }
            return new string(' ', count / 2) + value + new string(' ', count - count / 2);
        }
    }
}
