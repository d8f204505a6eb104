/*
 * An on/off switch for a view's setting (print the ticket, take orders automatically, ...).
 * Init puts it in the given starting state and returns that state for the view model's flag;
 * Reset turns it off.
 */
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
    public class UCSwitchBox : CheckBox
    {
        public bool Init(bool isChecked = true)
        {
            IsChecked = isChecked;
            return isChecked;
        }

        public void Reset()
        {
            IsChecked = false;
        }
    }
}
