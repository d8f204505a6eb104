/*
 * Turns a relation-type letter from "A" to "E" into a caption for display. Convert picks a name in
 * the switch, then wraps it in the "关联【…】" frame. ConvertBack is not supported and throws.
 */
using System;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{
    /// <summary>
    /// 关联类型的转换
    /// </summary>
    public class RtypevalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string name = "";
            if (value != null)
            {
                switch (value.ToString())
                {
                    case "E":
                        {
                            name = "资金等级记录";
                            break;
                        }
                    case "D":
                        {
                            name = "资金等级";
                            break;
                        }
                    case "C":
                        {
                            name = "批号、板块";
                            break;
                        }
                    case "B":
                        {
                            name = "年报/季报";
                            break;
                        }
                    case "A":
                        {
                            name = "公文/通知";
                            break;
                        }
                }
            }

            // When value is null or its text matches no case, name stays empty and is returned
            // without the frame, so unknown types show blank rather than an empty bracket pair;
            // e.g. "B" gives the framed caption while "F" gives "".
            if (string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            return "关联【" + name + "】";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
