/*
 * A TextBox subclass that carries dependency properties for a label, end label, watermark,
 * not-empty flag, search-button toggle, a collection of RadioButtonDto items, a text Visibility
 * and an ICommand. The static constructor registers each property against this owner type and
 * overrides DefaultStyleKey, so WPF resolves a default style keyed by TextBoxRadioboxEx instead of
 * TextBox. Instances only subscribe to GotFocus, which selects all text while SelectAllWhenFocus
 * is true.
 */
using Models.DtoModels;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StyleCommon.CommControls
{
    public class TextBoxRadioboxEx : TextBox
    {
        public static readonly DependencyProperty NotEmptyFlagProperty;
        public static readonly DependencyProperty EndLabelProperty;
        public static readonly DependencyProperty LabelProperty;
        public static readonly DependencyProperty WaterMarkProperty;
        public static readonly DependencyProperty ShowSearchButtonProperty;
        public static readonly DependencyProperty SelectAllWhenFocusProperty;
        public static readonly DependencyProperty RadioButtonSourceProperty;
        public static readonly DependencyProperty TextVisibilityProperty;
        
        /// <summary>
        /// Holds the ClickCommand registration, which the static constructor assigns. It has no
        /// metadata, so the command is null until it is set or bound.
        /// </summary>
        public static DependencyProperty ClickCommandProperty;

        /// <summary>
        /// Runs once, before the first instance or static member use. A duplicate name for the same
        /// owner type makes Register throw, so each property name here must stay unique.
        /// </summary>
        static TextBoxRadioboxEx()
        {
            NotEmptyFlagProperty = DependencyProperty.Register("NotEmptyFlag", typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(false));
            EndLabelProperty = DependencyProperty.Register("EndLabel", typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));
            LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));
            WaterMarkProperty = DependencyProperty.Register("WaterMark", typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));

            ShowSearchButtonProperty = DependencyProperty.Register("ShowSearchButton", typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(false));
            SelectAllWhenFocusProperty = DependencyProperty.Register("SelectAllWhenFocus", typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(true));
            // Registered without metadata, so RadioButtonSource is null until assigned. Changing
            // items inside the collection raises CollectionChanged on the collection itself, not a
            // property change on this control; only replacing the whole collection does that.
            RadioButtonSourceProperty = DependencyProperty.Register("RadioButtonSource", typeof(ObservableCollection<RadioButtonDto>), typeof(TextBoxRadioboxEx));
            // Reads Visibility.Visible until a caller, binding or style sets another value.
            TextVisibilityProperty = DependencyProperty.Register("TextVisibility", typeof(Visibility), typeof(TextBoxRadioboxEx), new PropertyMetadata(Visibility.Visible));

            ClickCommandProperty = DependencyProperty.Register("ClickCommand", typeof(ICommand), typeof(TextBoxRadioboxEx));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxRadioboxEx), new FrameworkPropertyMetadata(typeof(TextBoxRadioboxEx)));
        }

        /// <summary>
        /// The wrapper only forwards to GetValue/SetValue. XAML bindings and style setters bypass
        /// it, so validation or side effects placed here would be skipped for them; use property
        /// metadata callbacks instead.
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
        public ObservableCollection<RadioButtonDto> RadioButtonSource
        {

            get { return (ObservableCollection<RadioButtonDto>)GetValue(RadioButtonSourceProperty); }
            set { SetValue(RadioButtonSourceProperty, value); }

        }
        public Visibility TextVisibility
        {

            get { return (Visibility)GetValue(TextVisibilityProperty); }
            set { SetValue(TextVisibilityProperty, value); }

        }
        public ICommand ClickCommand
        {

            get { return (ICommand)GetValue(ClickCommandProperty); }
            set { SetValue(ClickCommandProperty, value); }

        }
        /// <summary>
        /// Only the focus handler is wired here; no property receives a local value, so style
        /// setters can supply every default.
        /// </summary>
        public TextBoxRadioboxEx() : base()
        {
            GotFocus += TextBoxRadioboxEx_GotFocus;
        }

        /// <summary>
        /// GotFocus bubbles, so focus landing on an element inside the template also triggers this,
        /// and SelectAll then selects this TextBox's own text.
        /// </summary>
        private void TextBoxRadioboxEx_GotFocus(object sender, RoutedEventArgs e)
        {
            if (SelectAllWhenFocus) SelectAll();
        }
    }
}
