/*
 * Restricts typing in the attached TextBox to text that still parses as a decimal: each input
 * builds the would-be text by replacing the selection, and the input is cancelled when parsing
 * fails.
 */
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Input;

namespace StyleCommon.CommConvert
{
    public class DecimalInputBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewTextInput += PreviewTextInput;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewTextInput -= PreviewTextInput;
        }

        void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var tb = AssociatedObject;
            // The selected range is removed and the typed text inserted at the caret, e.g. "12"
            // with "1" selected and "5" typed gives "52".
            string newText = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength).Insert(tb.SelectionStart, e.Text);
            if (!BindPropChanged(newText))
            {
                e.Handled = true;
            }
        }

        bool BindPropChanged(string s)
        {
            decimal d;
            // Appending "0" lets unfinished input pass, so "-" and "3." parse as "-0" and "3.0",
            // while "3.1." becomes "3.1.0" and is rejected.
            return decimal.TryParse(s + "0", out d);
        }
    }
}
