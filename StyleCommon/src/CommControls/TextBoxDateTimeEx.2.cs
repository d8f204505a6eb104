/*
 * A TextBox subclass that adds dependency properties for a label, end label, watermark, not-empty
 * flag, search-button toggle, a selected DateTime and a date picker width. The static constructor
 * registers each property once for this owner type and overrides DefaultStyleKey, so WPF looks for
 * a default style keyed by TextBoxDateTimeEx rather than TextBox. The instance constructor hooks
 * GotFocus and gives DatePickerWidth a local value of 200. On focus, the whole text is selected
 * while SelectAllWhenFocus is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
    public class TextBoxDateTimeEx : TextBox
    {
        public static readonly DependencyProperty NotEmptyFlagProperty;
        public static readonly DependencyProperty EndLabelProperty;
        public static readonly DependencyProperty LabelProperty;
        public static readonly DependencyProperty WaterMarkProperty;
        public static readonly DependencyProperty ShowSearchButtonProperty;
        public static readonly DependencyProperty SelectAllWhenFocusProperty;
        public static readonly DependencyProperty SelectDateTimeProperty;
        public static readonly DependencyProperty DatePickerWidthProperty;

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. Registering
        /// the same name twice for this owner type throws, so property names must stay unique
        /// within the class.
        /// </summary>
        static TextBoxDateTimeEx()
        {
            NotEmptyFlagProperty = DependencyProperty.Register("NotEmptyFlag", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(false));
            EndLabelProperty = DependencyProperty.Register("EndLabel", typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
            LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
            WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));

            ShowSearchButtonProperty = DependencyProperty.Register("ShowSearchButton", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(false));
            // SelectAllWhenFocus defaults to true, so focus selects all text unless it is turned
            // off. SelectDateTime has no metadata, so until it is set it reads as
            // default(DateTime), which is DateTime.MinValue.
            SelectAllWhenFocusProperty = DependencyProperty.Register("SelectAllWhenFocus", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(true)); SelectDateTimeProperty = DependencyProperty.Register("SelectDateTime", typeof(DateTime), typeof(TextBoxDateTimeEx));
            // With no metadata the property system default would be 0; the instance constructor
            // replaces it with 200.
            DatePickerWidthProperty = DependencyProperty.Register("DatePickerWidth", typeof(int), typeof(TextBoxDateTimeEx));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxDateTimeEx), new FrameworkPropertyMetadata(typeof(TextBoxDateTimeEx)));
        }

        /// <summary>
        /// Each CLR wrapper only forwards to GetValue/SetValue. Bindings and styles set the
        /// dependency property directly, so logic added to these setters would not run for them.
        /// </summary>
        public bool NotEmptyFlag
        {

            get { return (bool)GetValue(NotEmptyFlagProperty); }
            set { SetValue(NotEmptyFlagProperty, value); }

        }
        public string EndLabel
        {

            get { return (string)GetValue(EndLabelProperty); }
            set { SetValue(EndLabelProperty, value); }

        }

        public string Label
        {

            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }

        }
        public string WaterMark
        {

            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }

        }
        public bool ShowSearchButton
        {

            get { return (bool)GetValue(ShowSearchButtonProperty); }
            set { SetValue(ShowSearchButtonProperty, value); }

        }

        public bool SelectAllWhenFocus
        {

            get { return (bool)GetValue(SelectAllWhenFocusProperty); }
            set { SetValue(SelectAllWhenFocusProperty, value); }

        }

        public DateTime SelectDateTime
        {

            get { return (DateTime)GetValue(SelectDateTimeProperty); }
            set { SetValue(SelectDateTimeProperty, value); }

        }

        public int DatePickerWidth
        {

            get { return (int)GetValue(DatePickerWidthProperty); }
            set { SetValue(DatePickerWidthProperty, value); }

        }

        public TextBoxDateTimeEx() : base()
        {
            GotFocus += TextBoxDateTimeEx_GotFocus;
            // This is a local value, so it outranks any style setter for DatePickerWidth; a
            // binding or a later assignment replaces it.
            DatePickerWidth = 200;
        }

        /// <summary>
        /// GotFocus bubbles, so this also runs when an element inside the control's template takes
        /// focus; SelectAll still acts on this TextBox's own text.
        /// </summary>
        private void TextBoxDateTimeEx_GotFocus(object sender, RoutedEventArgs e)
        {
            if (SelectAllWhenFocus) SelectAll();
        }
    }
}
