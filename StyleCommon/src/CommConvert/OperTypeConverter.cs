/*
 * Maps operation codes to Chinese display labels for one-way bindings. Convert compares the
 * value's string form against each code in turn and returns the first matching label. Null or any
 * unlisted code yields an empty string. ConvertBack throws NotSupportedException, so a binding
 * that writes back fails.
 */
using System;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{
    /// <summary>
    /// 操作类型的转换
    /// </summary>
    public class OperTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is checked before any ToString call, so a missing value shows as blank.
            if (value == null)
            {
                return "";
            }
            // Comparisons are exact and case-sensitive, so "a" or " A" fall through to the empty
            // result, and multi-letter codes such as "CA" or "DBC" are matched whole, never by
            // prefix.
            if (value.ToString() == "A")
            {
                return "新增";
            }
            if (value.ToString() == "B")
            {
                return "修改";
            }
            if (value.ToString() == "C")
            {
                return "删除";
            }
            if (value.ToString() == "CA")
            {
                return "撤销为A";
            }
            if (value.ToString() == "CB")
            {
                return "撤销为B";
            }
            if (value.ToString() == "CC")
            {
                return "撤销为C";
            }
            if (value.ToString() == "D")
            {
                return "复制";
            }
            if (value.ToString() == "DA")
            {
                return "复制为A";
            }
            if (value.ToString() == "DB")
            {
                return "复制修改";
            }
            if (value.ToString() == "DBC")
            {
                return "复制后删除";
            }
            if (value.ToString() == "DC")
            {
                return "复制为C";
            }
            if (value.ToString() == "P")
            {
                return "上移";
            }
            if (value.ToString() == "N")
            {
                return "下移";
            }
            if (value.ToString() == "T")
            {
                return "置顶";
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
