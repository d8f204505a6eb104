/*
 * Maps a number to a Visibility for bindings, with the converter parameter choosing the rule:
 * parameter 0 shows only on zero, any other parameter shows only on values above zero.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{
    /// <summary>
    /// 类型可见。0是，<br/>
    /// 1否
    /// </summary>
    public class TypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           
            Visibility visibleStatus = Visibility.Collapsed;
            // Both parameter and value must be set and print as integers, or int.Parse throws.
            // With parameter 0, value 0 gives Visible and 3 gives Collapsed.
            if (int.Parse(parameter.ToString()) == 0)
            {
                if (int.Parse(value.ToString()) == 0)
                {
                    visibleStatus = Visibility.Visible;
                }
                else
                {
                    visibleStatus = Visibility.Collapsed;
                }
                
                return visibleStatus;
            }

            // Any other parameter: value 3 gives Visible, while 0 or -1 gives Collapsed.
            if (int.Parse(value.ToString()) > 0)
            {
                visibleStatus = Visibility.Visible;
            }
            else
            {
                visibleStatus = Visibility.Collapsed;
            }
            return visibleStatus;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value == null || parameter == null || value == DependencyProperty.UnsetValue)
                return null;
            Visibility visibleStatus = (Visibility)value;
            // Returns the parameter text for Visible and null for Collapsed or Hidden, not the
            // original number.
            if (visibleStatus == Visibility.Visible)
            {
                return parameter.ToString();
            }
            else
            {
                return null;
            }


        }
    }
}
