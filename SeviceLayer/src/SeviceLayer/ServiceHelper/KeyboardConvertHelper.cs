/*
 * The character a key press types, for input read key by key (a barcode scanner acting as a
 * keyboard): digits from the main row and the number pad, letters (upper case with Shift or Caps
 * Lock), and the punctuation a code can hold. Other keys give an empty string.
 */
using System.Windows.Input;

namespace SeviceLayer.ServiceHelper
{
    public static class KeyboardConvertHelper
    {
        public static string GetKeyText(KeyEventArgs e)
        {
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            var shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
            if (key >= Key.D0 && key <= Key.D9 && !shift)
            {
                return ((char)('0' + (key - Key.D0))).ToString();
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return ((char)('0' + (key - Key.NumPad0))).ToString();
            }
            if (key >= Key.A && key <= Key.Z)
            {
                var upper = shift ^ Keyboard.IsKeyToggled(Key.CapsLock);
                return ((char)((upper ? 'A' : 'a') + (key - Key.A))).ToString();
            }
            switch (key)
            {
                case Key.OemMinus: return shift ? "_" : "-";
                case Key.Subtract: return "-";
                case Key.OemPlus: return shift ? "+" : "=";
                case Key.Add: return "+";
                case Key.OemPeriod: return ".";
                case Key.Decimal: return ".";
                case Key.Divide: return "/";
                case Key.Multiply: return "*";
                case Key.Space: return " ";
                default: return string.Empty;
            }
        }
    }
}
