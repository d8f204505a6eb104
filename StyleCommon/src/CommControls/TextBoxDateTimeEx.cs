/*
 * Defines a TextBox subclass that holds date-time settings, labels, a watermark, a search-button
 * switch and a flag as dependency properties, for a style looked up by its own type. The class
 * never parses or picks a date itself. It stores these values for bindings and the template, gives
 * the picker width a starting value when constructed, and selects all text on focus when allowed.
 * Each value lives in WPF's property system, so a binding, a style or the instance can set it.
 */
using System.Windows;
using System.Windows.Controls;
using StringTable;

namespace StyleCommon.CommControls
{
    public class TextBoxDateTimeEx : TextBox
    {
        /// <summary>
        /// Each registration takes the property's name from Strings.Decode when the type is
        /// initialized, so the name is fixed once per type. This one defaults to false.
        /// </summary>
        public static readonly DependencyProperty NotEmptyFlagProperty =
            DependencyProperty.Register(Strings.Decode(unchecked(1928929754 - 2058441276) ^ -129515326), typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(false));
        public bool NotEmptyFlag
        {
            get { return (bool)GetValue(NotEmptyFlagProperty); }
            set { SetValue(NotEmptyFlagProperty, value); }
        }


        /// <summary>
        /// Empty-string default rather than null, so a template or binding reading it always gets a
        /// string.
        /// </summary>
        public static readonly DependencyProperty EndLabelProperty =
            DependencyProperty.Register(Strings.Decode(484895596 << 5 ^ -1663207944), typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
        public string EndLabel
        {
            get { return (string)GetValue(EndLabelProperty); }
            set { SetValue(EndLabelProperty, value); }
        }

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(Strings.Decode(-1357343667 ^ -1357341899), typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register(Strings.Decode(-1750640364 ^ -1750641006), typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }

        public static readonly DependencyProperty ShowSearchButtonProperty =
            DependencyProperty.Register(Strings.Decode(-1679635360 ^ -1679633172), typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(false));
        public bool ShowSearchButton
        {
            get { return (bool)GetValue(ShowSearchButtonProperty); }
            set { SetValue(ShowSearchButtonProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so focusing the box selects its text unless a consumer turns this off.
        /// </summary>
        public static readonly DependencyProperty SelectAllWhenFocusProperty =
            DependencyProperty.Register(Strings.Decode(1829400480 ^ 1829402384), typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(true));
        public bool SelectAllWhenFocus
        {
            get { return (bool)GetValue(SelectAllWhenFocusProperty); }
            set { SetValue(SelectAllWhenFocusProperty, value); }
        }

        /// <summary>
        /// Registered without metadata, so its default is null. No date-time counts as chosen until
        /// a binding or the template sets one.
        /// </summary>
        public static readonly DependencyProperty SelectDateTimeProperty =
            DependencyProperty.Register(Strings.Decode(-1138079237 ^ -1138081693), typeof(System.DateTime?), typeof(TextBoxDateTimeEx));
        public System.DateTime? SelectDateTime
        {
            get { return (System.DateTime?)GetValue(SelectDateTimeProperty); }
            set { SetValue(SelectDateTimeProperty, value); }
        }


        /// <summary>
        /// With no metadata the property default is 0. The constructor's 200 is what each instance
        /// actually starts with.
        /// </summary>
        public static readonly DependencyProperty DatePickerWidthProperty =
            DependencyProperty.Register(Strings.Decode(unchecked(-1370113077 + -637739011) ^ -2007858416), typeof(int), typeof(TextBoxDateTimeEx));
        public int DatePickerWidth
        {
            get { return (int)GetValue(DatePickerWidthProperty); }
            set { SetValue(DatePickerWidthProperty, value); }
        }


        /// <summary>
        /// Defaults to true. The shown code only stores it for the template to read.
        /// </summary>
        public static readonly DependencyProperty ShowTimesFlagProperty =
           DependencyProperty.Register(Strings.Decode(1592297173 ^ 1592299277), typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(true));
        public bool ShowTimesFlag
        {
            get { return (bool)GetValue(ShowTimesFlagProperty); }
            set { SetValue(ShowTimesFlagProperty, value); }
        }

        /// <summary>
        /// Overriding the default style key makes WPF look for a style keyed by TextBoxDateTimeEx
        /// instead of the plain TextBox style.
        /// </summary>
        static TextBoxDateTimeEx()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                    typeof(TextBoxDateTimeEx), new System.Windows.FrameworkPropertyMetadata(typeof(TextBoxDateTimeEx)));
        }

        public TextBoxDateTimeEx()
        {
            // The handler is attached to the instance itself, so it lives exactly as long as the
            // control and needs no removal.
            this.GotFocus += TextBoxSearchTextEx_GotFocus;
            // As a local value, 200 outranks style setters, so a style cannot change the width.
            // Assigning or binding on the instance can.
            DatePickerWidth = 200;
        }

        /// <summary>
        /// GotFocus bubbles, so this also runs when an element inside the template takes focus.
        /// SelectAllWhenFocus is read on every call, so a change applies from the next focus.
        /// </summary>
        private void TextBoxSearchTextEx_GotFocus(object sender, RoutedEventArgs e)
        {
            if (SelectAllWhenFocus)
            {
                this.SelectAll();
            }
        }
    }
}
