/*
 * The width in device-independent pixels that a text takes when drawn in the given font; the ticket
 * layout uses it to fit item names into their columns.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SeviceLayer.ServiceHelper
{
    public static class GetTextDisplayWidthHelper
    {
        public static double GetTextDisplayWidth(string str, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            var formattedText = new FormattedText(str, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), fontSize, Brushes.Black, 1.0);
            return formattedText.WidthIncludingTrailingWhitespace;
        }
    }
}
