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
            if (!BindPropChanged(e.Text))
            {
                e.Handled = true;
            }
        }

        bool BindPropChanged(string s)
        {
            decimal d;
            bool result = decimal.TryParse(s, out d);
            return result;
        }
    }
}
