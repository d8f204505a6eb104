/*
 * Attached properties for buttons that clear an input box, plus a date format number. Setting
 * IsClearTextButtonBehaviorEnabled on a Button adds one shared CommandBinding, built in the static
 * constructor, that runs ClearText for ClearTextCommand. The box to clear is passed as the command
 * parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StyleCommon.CommControls
{
    /// <summary>
    /// 自定义依赖属性
    /// </summary>
    public static class ControlAttachProperty
    {
        public static readonly DependencyProperty IsClearTextButtonBehaviorEnabledProperty =
            DependencyProperty.RegisterAttached("IsClearTextButtonBehaviorEnabled", typeof(bool),
                typeof(ControlAttachProperty), new FrameworkPropertyMetadata(false, IsClearTextButtonBehaviorEnabledChanged));

        //此码登记点击时间格式
        public static readonly DependencyProperty DatePickStringFormatProperty =
            DependencyProperty.RegisterAttached("DatePickStringFormat", typeof(int),
                typeof(ControlAttachProperty),
                new PropertyMetadata(0));

        public static bool GetIsClearTextButtonBehaviorEnabled(DependencyObject d)
        {
            return (bool)d.GetValue(IsClearTextButtonBehaviorEnabledProperty);
        }

        public static void SetIsClearTextButtonBehaviorEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsClearTextButtonBehaviorEnabledProperty, value);
        }

        private static void IsClearTextButtonBehaviorEnabledChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            Button button = s as Button;
            // Turning the value on for a Button adds the shared binding; turning it off removes
            // it.
            if (e.OldValue != e.NewValue && button != null)
            {
                if ((bool)e.NewValue)
                {
                    button.CommandBindings.Add(_clearTextCommandBinding);
                }
                else
                {
                    button.CommandBindings.Remove(_clearTextCommandBinding);
                }
            }
        }

        public static int GetDatePickStringFormat(DependencyObject obj)
        {
            return (int)obj.GetValue(DatePickStringFormatProperty);
        }

        public static void SetDatePickStringFormat(DependencyObject obj, string value)
        {
            // The setter takes text: "2" stores 2, while empty or non-numeric text stores 0, the
            // default.
            int format;
            int.TryParse(value, out format);
            obj.SetValue(DatePickStringFormatProperty, format);
        }

        public static RoutedUICommand ClearTextCommand { get; private set; }
        private static readonly CommandBinding _clearTextCommandBinding;

        private static void ClearText(object sender, ExecutedRoutedEventArgs e)
        {
            // The target is the command parameter, not the button that raised the command.
            // Anything that isn't a FrameworkElement is ignored.
            FrameworkElement frameworkElement = e.Parameter as FrameworkElement;
            if (frameworkElement == null)
            {
                return;
            }
            if (frameworkElement is TextBox)
            {
                ((TextBox)frameworkElement).Clear();
            }
            if (frameworkElement is PasswordBox)
            {
                ((PasswordBox)frameworkElement).Clear();
            }

            if (frameworkElement is ComboBox)
            {
                (frameworkElement as ComboBox).SelectedItem = null;
                (frameworkElement as ComboBox).Text = string.Empty;
            }
            if (frameworkElement is DatePicker)
            {
                var data = (frameworkElement as DatePicker);
                (frameworkElement as DatePicker).SelectedDate = null;
                data.Text = string.Empty;
            }

            // Focus goes back to the cleared element so typing can resume there.
            frameworkElement.Focus();
        }

        static ControlAttachProperty()
        {
            // The command and its binding are built once, before any property callback can run, so
            // every button shares the same binding and handler.
            ClearTextCommand = new RoutedUICommand();
            _clearTextCommandBinding = new CommandBinding(ClearTextCommand);
            _clearTextCommandBinding.Executed += ClearText;
        }

    }
}
