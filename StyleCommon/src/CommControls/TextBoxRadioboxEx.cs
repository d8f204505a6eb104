/*
 * Defines a TextBox subclass that carries a collection of RadioButtonDto items, a layout
 * orientation, a visibility value and a command, alongside label, watermark, search-button and
 * flag properties. These are meant for a style found by the control's own type. All state lives in
 * dependency properties. The class adds no behaviour beyond choosing its default style and
 * selecting all text on focus. The shown code never reads RadioButtonSource, Orientation,
 * TextVisibility or ClickCommand itself; whatever binds to them decides how choices are drawn and
 * clicked.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Models.DtoModels;
using StringTable;

namespace StyleCommon.CommControls
{
    public class TextBoxRadioboxEx : TextBox
    {

        #region NotEmptyFlagProperty

        /// <summary>
        /// Defaults to false. Like every property here, its registered name comes from
        /// Strings.Decode when the type is initialized.
        /// </summary>
        public static readonly DependencyProperty NotEmptyFlagProperty =
           DependencyProperty.Register(Strings.Decode(-1860219744 ^ -1860221956), typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(false));

        public bool NotEmptyFlag
        {
            get { return (bool)GetValue(NotEmptyFlagProperty); }
            set { SetValue(NotEmptyFlagProperty, value); }
        }

        #endregion NotEmptyFlagProperty

        #region 末尾Label
        /// <summary>
        /// Empty-string default rather than null, so a template reading it always gets a string.
        /// </summary>
        public static readonly DependencyProperty EndLabelProperty =
            DependencyProperty.Register(Strings.Decode(826880235 ^ 826878099), typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));

        public string EndLabel
        {
            get { return (string)GetValue(EndLabelProperty); }
            set { SetValue(EndLabelProperty, value); }
        }
        #endregion


        #region 开始的Label
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(Strings.Decode(713948520 ^ 713945616), typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        #endregion


        #region WaterMark

        /// <summary>
        /// Also defaults to an empty string, so even an unset watermark is never null.
        /// </summary>
        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register(Strings.Decode(1602672763 ^ 1602672637), typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));

        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }
        #endregion


        #region ShowSearchButton

        //用于设置是否显示SearchButton
        public static readonly DependencyProperty ShowSearchButtonProperty =
            DependencyProperty.Register(Strings.Decode(-1439680075 >> 6 ^ -22488982), typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(false));

        public bool ShowSearchButton
        {
            get { return (bool)GetValue(ShowSearchButtonProperty); }
            set { SetValue(ShowSearchButtonProperty, value); }
        }
        #endregion


        #region SelectAllWhenFocus

        //用于设置获得Foucs的时候是否全选　
        public static readonly DependencyProperty SelectAllWhenFocusProperty =
            DependencyProperty.Register(Strings.Decode(unchecked(-1447572827 + 1977549741) ^ 529979106), typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(true));

        /// <summary>
        /// Defaults to true. The focus handler checks it each time focus arrives.
        /// </summary>
        public bool SelectAllWhenFocus
        {
            get { return (bool)GetValue(SelectAllWhenFocusProperty); }
            set { SetValue(SelectAllWhenFocusProperty, value); }
        }
        #endregion

        /// <summary>
        /// Registered without metadata, so the value stays null until a consumer assigns a
        /// collection; the control never creates one. As an ObservableCollection, it reports added
        /// and removed items to whatever displays it.
        /// </summary>
        public static readonly DependencyProperty RadioButtonSourceProperty =
            DependencyProperty.Register(Strings.Decode(1997126448 << 1 ^ -300716390), typeof(ObservableCollection<RadioButtonDto>), typeof(TextBoxRadioboxEx));

        public ObservableCollection<RadioButtonDto> RadioButtonSource
        {
            get { return (ObservableCollection<RadioButtonDto>)GetValue(RadioButtonSourceProperty); }
            set { SetValue(RadioButtonSourceProperty, value); }
        }


        /// <summary>
        /// Defaults to Visible. It is separate from the inherited Visibility property, and the
        /// shown code never reads it.
        /// </summary>
        public static readonly DependencyProperty TextVisibilityProperty =
            DependencyProperty.Register(Strings.Decode(unchecked(789247299 + 1582116951) ^ -1923597126), typeof(Visibility), typeof(TextBoxRadioboxEx), new PropertyMetadata(Visibility.Visible));

        public Visibility TextVisibility
        {
            get { return (Visibility)GetValue(TextVisibilityProperty); }
            set { SetValue(TextVisibilityProperty, value); }
        }


        /// <summary>
        /// Declared on TextBoxRadioboxEx itself and defaults to Horizontal.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(Strings.Decode(1178630772 ^ 1178624820), typeof(Orientation), typeof(TextBoxRadioboxEx), new PropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// No default, so the command is null until set, and this class never executes it.
        /// </summary>
        public static DependencyProperty ClickCommandProperty =
            DependencyProperty.Register(Strings.Decode(unchecked(-(856800979)) ^ -856795017), typeof(ICommand), typeof(TextBoxRadioboxEx));

        public ICommand ClickCommand
        {
            get { return (ICommand)GetValue(ClickCommandProperty); }
            set { SetValue(ClickCommandProperty, value); }
        }

        /// <summary>
        /// Overriding the default style key makes WPF look for a style keyed by TextBoxRadioboxEx
        /// instead of the plain TextBox style.
        /// </summary>
        static TextBoxRadioboxEx()
        {
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                    typeof(TextBoxRadioboxEx), new System.Windows.FrameworkPropertyMetadata(typeof(TextBoxRadioboxEx)));
        }

        /// <summary>
        /// Unlike the date-time box, this constructor sets no starting values. It only hooks the
        /// focus handler.
        /// </summary>
        public TextBoxRadioboxEx()
        {
            this.GotFocus += TextBoxSearchTextEx_GotFocus;
        }

        /// <summary>
        /// GotFocus bubbles, so focus landing inside the template also selects all the text. If
        /// SelectAllWhenFocus is false, the caret stays where focus placed it.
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
