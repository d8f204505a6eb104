/*
 * An amount of money as the Chinese words PlayVoice announces clip by clip, one clip a character:
 * the yuan in words, then "圆整" for a whole amount, or "." and the jiao and fen digits (a trailing
 * zero dropped). 10 gives 十圆整, 12.5 gives 十二.五, 0.05 gives 零.零五, 1005 gives 一千零五圆整.
 */
using System;
using System.Text;

namespace SeviceLayer.ServiceHelper
{
    public class NumberConvertHelper
    {
        private static readonly string[] Digits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        private static readonly string[] Units = { "", "十", "百", "千" };
        private static readonly string[] Sections = { "", "万", "亿", "万亿" };

        private readonly decimal amount;

        public NumberConvertHelper(decimal amount)
        {
            this.amount = Math.Round(Math.Abs(amount), 2, MidpointRounding.AwayFromZero);
        }

        public override string ToString()
        {
            long yuan = (long)Math.Truncate(amount);
            int cents = (int)((amount - yuan) * 100);
            string yuanWords = Words(yuan);
            if (cents == 0)
            {
                return yuanWords + "圆整";
            }
            string fraction = Digits[cents / 10] + (cents % 10 == 0 ? "" : Digits[cents % 10]);
            return yuanWords + "." + fraction;
        }

        private static string Words(long value)
        {
            if (value == 0)
            {
                return Digits[0];
            }
            var sb = new StringBuilder();
            int section = 0;
            bool zeroBefore = false;
            while (value > 0)
            {
                int part = (int)(value % 10000);
                value /= 10000;
                if (part > 0)
                {
                    string words = SectionWords(part) + Sections[section];
                    if (zeroBefore && sb.Length > 0)
                    {
                        words += Digits[0];
                    }
                    sb.Insert(0, words);
                }
                // a section under 1000 that has a higher section before it reads with a 零 between
                zeroBefore = part < 1000;
                section++;
            }
            string result = sb.ToString();
            // 10 to 19 read 十, 十一 … rather than 一十
            return result.StartsWith("一十") ? result.Substring(1) : result;
        }

        private static string SectionWords(int part)
        {
            var sb = new StringBuilder();
            bool zero = false;
            for (int unit = 3; unit >= 0; unit--)
            {
                int divisor = (int)Math.Pow(10, unit);
                int digit = part / divisor % 10;
                if (digit == 0)
                {
                    zero = sb.Length > 0;
                    continue;
                }
                if (zero)
                {
                    sb.Append(Digits[0]);
                    zero = false;
                }
                sb.Append(Digits[digit]).Append(Units[unit]);
            }
            return sb.ToString();
        }
    }
}
