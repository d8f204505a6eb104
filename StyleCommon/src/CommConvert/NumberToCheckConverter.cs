/*
 * Binds one string-valued setting to several CheckBoxes, each of which carries an option name as
 * its converter parameter. Convert checks a box when the bound value's text equals its parameter.
 * ConvertBack turns a checked box into an option name and an unchecked box into "NumbalClose", so
 * unchecking any box sets that shared value.
 */
using System;
using System.Windows.Data;

namespace StyleCommon.CommConvert
{
    /// <summary>
    /// 绑定值与ChekcBox值之间的转换
    /// </summary>
    public class NumberToCheckConverter : IValueConverter
    {
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value">绑定源</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">参数</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source leaves the box unchecked without touching the parameter.
            if (value == null)
            {
                return false;
            }
            // Matching is by string form, so an int 2 with parameter "2" gives true; parameter
            // must be non-null here, or its ToString call throws.
            if (value.ToString() == parameter.ToString())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 反转换
        /// </summary>
        /// <param name="value">绑定源</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">参数</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Every branch casts value to bool, so a non-bool value throws InvalidCastException;
            // for the listed names, a checked box returns the parameter itself and an unchecked
            // one returns "NumbalClose".
            if (parameter.ToString() == "NumbalClose")
            {
                // For this parameter the result is "NumbalClose" whether the box is checked or
                // not, though the cast still runs and can still throw.
                bool val = (bool)value;
                return "NumbalClose";
            }
            else if (parameter.ToString() == "NumbalOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "NumbalOpen";
                }
                else
                {
                    return "NumbalClose";
                }

            }
            else if (parameter.ToString() == "CsbjSummaryModulenumberalOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "CsbjSummaryModulenumberalOpen";
                }
                else
                {
                    return "NumbalClose";
                }

            }
            else if (parameter.ToString() == "CsbjSummaryModuleForamountNumbalOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "CsbjSummaryModuleForamountNumbalOpen";
                }
                else
                {
                    return "NumbalClose";
                }
            }
            else if (parameter.ToString() == "BankFlowNumbalOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "BankFlowNumbalOpen";
                }
                else
                {
                    return "NumbalClose";
                }
            }
            else if (parameter.ToString() == "InvoiceBillNumBalOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "InvoiceBillNumBalOpen";
                }
                else
                {
                    return "NumbalClose";
                }

            }
            else if (parameter.ToString() == "tterialOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "tterialOpen";
                }
                else
                {
                    return "NumbalClose";
                }
            }
            else if (parameter.ToString() == "BankFlowNumalOpen")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "BankFlowNumalOpen";
                }
                else
                {
                    return "NumbalClose";
                }
            }
            else if (parameter.ToString() == "InvoiceBillNumModulenumber")
            {
                bool val = (bool)value;
                if (val)
                {
                    return "InvoiceBillNumModulenumber";
                }
                else
                {
                    return "NumbalClose";
                }
            }
            else
            {
                // Any parameter not listed above lands here, and a checked box yields
                // "InvoiceBillNumBalOpen" rather than the parameter, so for such a parameter
                // Convert and ConvertBack do not mirror each other: checking writes a value that
                // Convert will not match to this box.
                bool val = (bool)value;
                if (val)
                {
                    return "InvoiceBillNumBalOpen";
                }
                else
                {
                    return "NumbalClose";
                }
            }
        }
    }
}
