/*
 * Passes a bound value's text to one of two CommBusiness formatting methods, chosen by the
 * converter parameter, for one-way bindings only.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using System.Windows;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{
    /// <summary>
    /// 参数是2,使用GetFormatString格式化车牌号。其他参数或者为空，使用GetMiddleFormatString
    /// </summary>
    public class VIPFormatConvert : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            int paramter = 0;
            // No parameter counts as 0, and a parameter that isn't an integer makes int.Parse
            // throw. Only "2" selects GetFormatString; every other number selects
            // GetMiddleFormatString.
            if (parameter != null)
            {
                paramter = int.Parse(parameter.ToString());
            }

            if (value != null)
            {
                if (paramter == 2)
                {
                    return CommBusiness.GetFormatString(value.ToString());
                }
                else
                {
                    return CommBusiness.GetMiddleFormatString(value.ToString());
                }
            }

            // A null value is passed through unformatted.
            return value;


        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
