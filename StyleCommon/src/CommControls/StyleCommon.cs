/*
 * Two WPF TextBox subclasses expose their settings as dependency properties, and a default style
 * keyed by each type turns those values into the label, end label, watermark, required marker,
 * search button and drop-down. The date box keeps its chosen value in SelectDateTime, separate
 * from Text. The radio box takes its options from RadioButtonSource and exposes ClickCommand. Each
 * class registers its own copy of the shared properties because registration is per owner type.
 * Both subscribe to GotFocus in the constructor and select all text on focus while
 * SelectAllWhenFocus is true, which is the default.
 */
using System;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Models.DtoModels;
using System.Windows.Controls.Primitives;

namespace StyleCommon.CommControls
{
    /// <summary>
    /// 下拉显示日历的textbox
    /// </summary>
    public class TextBoxDateTimeEx : TextBox
    {
        /// <summary>
        /// Registered against TextBoxDateTimeEx, so it is distinct from the same-named property on
        /// TextBoxRadioboxEx. It defaults to false, meaning not required.
        /// </summary>
        public static readonly DependencyProperty NotEmptyFlagProperty =
            DependencyProperty.Register("NotEmptyFlag", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(false));
        /// <summary>
        /// The empty-string default means template bindings get "" rather than null when nothing is
        /// set.
        /// </summary>
        public static readonly DependencyProperty EndLabelProperty =
            DependencyProperty.Register("EndLabel", typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register("WaterMark", typeof(string), typeof(TextBoxDateTimeEx), new PropertyMetadata(""));
        /// <summary>
        /// Defaults to false, so the search button stays hidden until a screen turns it on.
        /// </summary>
        public static readonly DependencyProperty ShowSearchButtonProperty =
            DependencyProperty.Register("ShowSearchButton", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(false));
        /// <summary>
        /// Defaults to true, so every instance selects its whole text on focus unless a screen sets
        /// this to false.
        /// </summary>
        public static readonly DependencyProperty SelectAllWhenFocusProperty =
            DependencyProperty.Register("SelectAllWhenFocus", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(true));
        /// <summary>
        /// Without metadata the default is null, which stands for no date chosen; the nullable type
        /// lets bindings clear it.
        /// </summary>
        public static readonly DependencyProperty SelectDateTimeProperty =
            DependencyProperty.Register("SelectDateTime", typeof(DateTime?), typeof(TextBoxDateTimeEx));
        /// <summary>
        /// Without metadata the default would be 0, but the constructor assigns 200 as a local
        /// value. By WPF precedence that local value outranks any Style setter for this property.
        /// </summary>
        public static readonly DependencyProperty DatePickerWidthProperty =
            DependencyProperty.Register("DatePickerWidth", typeof(int), typeof(TextBoxDateTimeEx));
        /// <summary>
        /// Defaults to true, so the time part is offered unless a screen sets this to false.
        /// </summary>
        public static readonly DependencyProperty ShowTimesFlagProperty =
           DependencyProperty.Register("ShowTimesFlag", typeof(bool), typeof(TextBoxDateTimeEx), new PropertyMetadata(true));

        /// <summary>
        /// 非空标志
        /// </summary>
        public bool NotEmptyFlag
        {
            // These wrappers only call GetValue/SetValue; XAML and bindings go straight to the
            // dependency property, so logic added to a setter would not run for them.
            get { return (bool)GetValue(NotEmptyFlagProperty); }
            set { SetValue(NotEmptyFlagProperty, value); }
        }
        /// <summary>
        /// 结束符
        /// </summary>
        public string EndLabel
        {
            get { return (string)GetValue(EndLabelProperty); }
            set { SetValue(EndLabelProperty, value); }
        }
        /// <summary>
        /// 标签内容
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>
        /// 水印
        /// </summary>
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }
        /// <summary>
        /// 是否显示选择按钮
        /// </summary>
        public bool ShowSearchButton
        {
            get { return (bool)GetValue(ShowSearchButtonProperty); }
            set { SetValue(ShowSearchButtonProperty, value); }
        }
        /// <summary>
        /// 获取或设置当TextBox获得焦点时是否会被全选
        /// </summary>
        public bool SelectAllWhenFocus
        {
            get { return (bool)GetValue(SelectAllWhenFocusProperty); }
            set { SetValue(SelectAllWhenFocusProperty, value); }
        }
        /// <summary>
        /// 选择的时间
        /// </summary>
        public DateTime? SelectDateTime
        {
            // This class does not convert between this value and Text, so both can hold different
            // content.
            get
            {
                return (DateTime?)GetValue(SelectDateTimeProperty);
            }
            set
            {
                SetValue(SelectDateTimeProperty, value);
            }
        }
        /// <summary>
        /// DatePicker宽度
        /// </summary>
        public int DatePickerWidth
        {
            get
            {
                return (int)GetValue(DatePickerWidthProperty);
            }
            set
            {
                SetValue(DatePickerWidthProperty, value);
            }
        }
        /// <summary>
        /// 是否显示时间
        /// </summary>
        public bool ShowTimesFlag
        {
            get
            {
                return (bool)GetValue(ShowTimesFlagProperty);
            }
            set
            {
                SetValue(ShowTimesFlagProperty, value);
            }
        }
        /// <summary>
        /// Overriding the default style key makes WPF look up a style keyed by this type instead of
        /// the plain TextBox style, and that style supplies the template.
        /// </summary>
        static TextBoxDateTimeEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxDateTimeEx), new FrameworkPropertyMetadata(typeof(TextBoxDateTimeEx)));
        }

        public TextBoxDateTimeEx()
            : base()
        {
            // GotFocus is a bubbling routed event, so focus landing on an element inside the
            // template also reaches this handler and selects the text.
            this.GotFocus += TextBoxSearchEx_GotFocus;
            // Set as a local value, so a Style setter for DatePickerWidth is ignored unless this
            // line changes; a binding or XAML attribute still replaces it.
            this.DatePickerWidth = 200;
        }

        /// <summary>
        /// The flag is read on every focus, so changing SelectAllWhenFocus at runtime affects the
        /// next focus.
        /// </summary>
        void TextBoxSearchEx_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.SelectAllWhenFocus)
            {
                this.SelectAll();
            }
        }

    }

    /// <summary>
    /// 下拉显示单选按钮树的textbox
    /// </summary>
    public class TextBoxRadioboxEx : TextBox
    {
        /// <summary>
        /// Has the same name as the date box property but a separate registration, because each
        /// owner type needs its own.
        /// </summary>
        public static readonly DependencyProperty NotEmptyFlagProperty =
              DependencyProperty.Register("NotEmptyFlag", typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(false));
        public static readonly DependencyProperty EndLabelProperty =
            DependencyProperty.Register("EndLabel", typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));
        public static readonly DependencyProperty WaterMarkProperty =
            DependencyProperty.Register("WaterMark", typeof(string), typeof(TextBoxRadioboxEx), new PropertyMetadata(""));
        public static readonly DependencyProperty ShowSearchButtonProperty =
            DependencyProperty.Register("ShowSearchButton", typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(false));
        public static readonly DependencyProperty SelectAllWhenFocusProperty =
            DependencyProperty.Register("SelectAllWhenFocus", typeof(bool), typeof(TextBoxRadioboxEx), new PropertyMetadata(true));
        /// <summary>
        /// Without a default this stays null until bound, leaving the drop-down with no options.
        /// The ObservableCollection type lets bound views follow items added or removed later.
        /// </summary>
        public static readonly DependencyProperty RadioButtonSourceProperty =
            DependencyProperty.Register("RadioButtonSource", typeof(ObservableCollection<RadioButtonDto>), typeof(TextBoxRadioboxEx));
        /// <summary>
        /// Defaults to Visible, so the text part shows unless a screen hides it.
        /// </summary>
        public static readonly DependencyProperty TextVisibilityProperty =
            DependencyProperty.Register("TextVisibility", typeof(Visibility), typeof(TextBoxRadioboxEx), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Defaults to Horizontal, so options are laid out side by side unless set to Vertical.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
           DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TextBoxRadioboxEx), new PropertyMetadata(Orientation.Horizontal));
        /// <summary>
        /// 非空标志
        /// </summary>
        public bool NotEmptyFlag
        {
            get { return (bool)GetValue(NotEmptyFlagProperty); }
            set { SetValue(NotEmptyFlagProperty, value); }
        }
        /// <summary>
        /// 结束符
        /// </summary>
        public string EndLabel
        {
            get { return (string)GetValue(EndLabelProperty); }
            set { SetValue(EndLabelProperty, value); }
        }
        /// <summary>
        /// 标签内容
        /// </summary>
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        /// <summary>
        /// 水印
        /// </summary>
        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }
        /// <summary>
        /// 是否显示选择按钮
        /// </summary>
        public bool ShowSearchButton
        {
            get { return (bool)GetValue(ShowSearchButtonProperty); }
            set { SetValue(ShowSearchButtonProperty, value); }
        }
        /// <summary>
        /// 获取或设置当TextBox获得焦点时是否会被全选
        /// </summary>
        public bool SelectAllWhenFocus
        {
            get { return (bool)GetValue(SelectAllWhenFocusProperty); }
            set { SetValue(SelectAllWhenFocusProperty, value); }
        }
        /// <summary>
        /// 单选按钮源
        /// </summary>
        public ObservableCollection<RadioButtonDto> RadioButtonSource
        {
            get
            {
                return (ObservableCollection<RadioButtonDto>)GetValue(RadioButtonSourceProperty);
            }
            set
            {
                SetValue(RadioButtonSourceProperty, value);
            }
        }
        /// <summary>
        /// TextBlock是否显示
        /// </summary>
        public Visibility TextVisibility
        {
            get
            {
                return (Visibility)GetValue(TextVisibilityProperty);
            }
            set
            {
                SetValue(TextVisibilityProperty, value);
            }
        }
        /// <summary>
        /// 当前列表排列方式
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }
        /// <summary>
        /// Without a default this is null until a screen binds a command.
        /// </summary>
        public static DependencyProperty ClickCommandProperty =
            DependencyProperty.Register("ClickCommand", typeof(ICommand), typeof(TextBoxRadioboxEx));
        /// <summary>
        /// Standard wrapper; like the others it is bypassed by bindings, so it must stay a plain
        /// GetValue/SetValue pair.
        /// </summary>
        public ICommand ClickCommand
        {
            get
            {
                return (ICommand)GetValue(ClickCommandProperty);
            }
            set
            {
                SetValue(ClickCommandProperty, value);
            }
        }
        /// <summary>
        /// The style lookup key is this type, so the radio box needs its own style and does not
        /// share the date box style.
        /// </summary>
        static TextBoxRadioboxEx()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TextBoxRadioboxEx), new FrameworkPropertyMetadata(typeof(TextBoxRadioboxEx)));
        }

        /// <summary>
        /// Unlike the date box, no local values are set here, so every property starts from its
        /// registered default or a style.
        /// </summary>
        public TextBoxRadioboxEx()
            : base()
        {
            this.GotFocus += TextBoxSearchEx_GotFocus;
        }

        /// <summary>
        /// Same behaviour as the date box handler. Each class keeps its own copy, so a change to
        /// one does not reach the other.
        /// </summary>
        void TextBoxSearchEx_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.SelectAllWhenFocus)
            {
                this.SelectAll();
            }
        }
    }


}
