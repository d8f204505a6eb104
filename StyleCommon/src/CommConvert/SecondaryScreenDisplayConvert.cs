/*
 * Checks a box when the bound value's text equals the parameter, and caches each bound value so
 * that unchecking can restore it.
 */
using System;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{

    /// <summary>
    /// 次屏显示 转换器
    /// </summary>
    public class SecondaryScreenDisplayConvert : IValueConverter
    {
        /// <summary>
        /// 上一次转换时的绑定值
        /// </summary>
        public object Value { get; set; }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cache is per converter instance, so when bindings share one instance, only the
            // value from the most recent Convert call is kept; a null value throws at the ToString
            // call below.
            Value = value;
            if (value.ToString() == parameter.ToString())
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unchecking writes back the cached value (null if Convert never ran), and checking
            // writes the parameter.
            if (!bool.Parse(value.ToString()))
            {
                return Value;
            }
            return parameter;
        }
    }
}
