/*
 * Turns a bound DateTime into its full weekday name, for one-way display.
 */
using System;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{
    public class WeekdayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DateTime)
            {
                // "dddd" with the fixed zh-CN culture gives the Chinese name whatever culture the
                // binding passes in; values that are not DateTime pass through unchanged.
                return ((DateTime)value).ToString("dddd", new System.Globalization.CultureInfo("zh-CN"));
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
