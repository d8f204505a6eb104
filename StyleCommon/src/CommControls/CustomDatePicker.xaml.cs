/*
 * A date-time picker: a text box toggles a popup that holds a calendar and, when ShowTimesFlag is
 * true, hour, minute and second lists. SelectDateTime is the shared state: each list handler
 * rebuilds it with one part replaced, the calendar handler joins its date with the listed time,
 * and every handler also writes the formatted text. On load a bound value is pushed into the lists
 * and calendar and kept for Reset(). StaysOpen is turned on when a click opens the popup, and off
 * on lost focus or when a date-only choice closes it.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace StyleCommon.CommControls
{
    /*
     调用方法：<controlas:CustomDatePicker   SelectDateTime="{Binding SelectTime,Mode=TwoWay,StringFormat='d' }"></controlas:CustomDatePicker>
     绑定属性:SelectDateTime使用一个日期实例对象,SelectDateTime="{Binding SelectTime,Mode=TwoWay,StringFormat='d' }"
     ShowTimesFlag,是否显示时分秒：ShowTimesFlag="True"
     BorderThicknessValue,是否显示背景框：BorderThicknessValue="1"
     Reset方法，可以重置时间控件里面保留的时间：Reset()、Reset(DateTime dateTime)
     
     */

    /// <summary>
    /// CustomDatePicker.xaml 的交互逻辑
    /// </summary>
    public partial class CustomDatePicker : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds the chosen date and time. The list and calendar handlers both read and rewrite it,
        /// and it starts out null unless bound.
        /// </summary>
        public static readonly DependencyProperty SelectDateTimeProperty = DependencyProperty.Register("SelectDateTime", typeof(DateTime?), typeof(CustomDatePicker));


        /// <summary>
        /// The default of 50 is the border height. The callback copies every new value to the
        /// border, so the value must not be null because the callback calls ToString on it.
        /// </summary>
        public static readonly DependencyProperty DateTimeHeightProperty =
            DependencyProperty.Register("DateTimeHeight", typeof(int?), typeof(CustomDatePicker), new PropertyMetadata(50, new PropertyChangedCallback(OnIntegerPropertyChanged)));

        /// <summary>
        /// 是否显示时分秒
        /// </summary>
        public static readonly DependencyProperty ShowTimesFlagProperty =
            DependencyProperty.Register("ShowTimesFlag", typeof(bool), typeof(CustomDatePicker), new PropertyMetadata(true, new PropertyChangedCallback(OnBoolPropertyChanged)));


        public DateTime? SelectDateTime
        {
            get { return (DateTime?)GetValue(SelectDateTimeProperty); }
            set { SetValue(SelectDateTimeProperty, value); }
        }

        public int? DateTimeHeight
        {
            get { return (int?)GetValue(DateTimeHeightProperty); }
            set { SetValue(DateTimeHeightProperty, value); }
        }

        public bool ShowTimesFlag
        {
            get { return (bool)GetValue(ShowTimesFlagProperty); }
            set { SetValue(ShowTimesFlagProperty, value); }
        }

        /// <summary>
        /// Only 0 has an effect: it is read once on Loaded and removes the border. Any other value
        /// keeps the one-pixel border from the XAML.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessValueProperty =
            DependencyProperty.Register("BorderThicknessValue", typeof(int), typeof(CustomDatePicker), new PropertyMetadata(1));


        public int BorderThicknessValue
        {
            get { return (int)GetValue(BorderThicknessValueProperty); }

            set { SetValue(BorderThicknessValueProperty, value); }
        }

        private static void OnBoolPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                CustomDatePicker cp = sender as CustomDatePicker;

                // True shows the time grid and anything else collapses it. Exceptions, for example
                // when sender is not a CustomDatePicker, are swallowed.
                if (e.NewValue != null && (e.NewValue is bool) && (bool)e.NewValue == true)
                {
                    cp.gridTime.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    cp.gridTime.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch (Exception e1)
            {
            }
        }

        private static void OnIntegerPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomDatePicker cpk = d as CustomDatePicker;
            cpk.border.Height = double.Parse(e.NewValue.ToString());
        }

        public CustomDatePicker()
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
            {

                return;
            }
            // Matches the DateTimeHeight default, because the property callback does not run for a
            // default value.
            this.border.Height = 50;


            // This runs during construction, before the host's XAML attributes are applied, so it
            // reads the default true and the lists are always filled.
            if (ShowTimesFlag)
            {
                List<string> hours = new List<string>();
                List<string> timesL = new List<string>();
                // Builds zero-padded strings, so 7 becomes "07" and setSelectedDateAndTime can
                // select entries by equal text. Hours run from "00" to "23", and minutes and
                // seconds from "00" to "59".
                for (int i = 0; i < 24; i++)
                {
                    if (i < 10)
                    {
                        hours.Add("0" + i.ToString());
                    }
                    else
                    {
                        hours.Add(i.ToString());
                    }
                }
                for (int j = 0; j < 60; j++)
                {
                    if (j < 10)
                    {
                        timesL.Add("0" + j.ToString());
                    }
                    else
                    {
                        timesL.Add(j.ToString());
                    }
                }
                hourList.ItemsSource = hours;
                timeList.ItemsSource = timesL;
                // The minutes and seconds lists share the same list instance as their item source.
                seconds.ItemsSource = timesL;
            }
        }

        private void txtSelectDateTime_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private DateTime? firstSelectDateTime;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A value bound before loading is pushed into the lists and calendar and kept in
            // firstSelectDateTime. If SelectDateTime was null at load, firstSelectDateTime stays
            // null.
            if (SelectDateTime != null)
            {
                setSelectedDateAndTime(SelectDateTime);
                firstSelectDateTime = SelectDateTime;
            }

            if (this.BorderThicknessValue == 0)
            {
                this.border.BorderThickness = new Thickness(0, 0, 0, 0);
            }


            // Invokes the shared refresh callback if one has been set.
            MsgBusiness.RefreshDateTime?.Invoke();
        }

        #region "时间选择"
        /// <summary>
        /// 重置为控件加载时保留的时间
        /// </summary>
        public void Reset()
        {
            // Restores the value kept at load, which is set only when SelectDateTime was non-null
            // at that time.
            setSelectedDateAndTime(this.firstSelectDateTime);
        }

        /// <summary>
        /// 重置时间控件里面的时间
        /// </summary>
        /// <param name="dateTime"></param>
        public void Reset(DateTime dateTime)
        {
            setSelectedDateAndTime(dateTime);
        }

        private void setSelectedDateAndTime(DateTime? selectedDateTime)
        {
            if (this.datetime != null)
            {
                if (this.ShowTimesFlag)
                {
                    // Selecting an entry fires that list's SelectionChanged handler, which
                    // rebuilds SelectDateTime from its current value with one part replaced: a
                    // current 08:30:15 with hour "14" gives 14:30:15. The lists are set only when
                    // selectedDateTime has a value.
                    if (selectedDateTime.HasValue)
                    {
                        hourList.SelectedItem = selectedDateTime.Value.Hour.ToString().PadLeft(2, '0');
                        timeList.SelectedItem = selectedDateTime.Value.Minute.ToString().PadLeft(2, '0');
                        seconds.SelectedItem = selectedDateTime.Value.Second.ToString().PadLeft(2, '0');
                    }


                    // Each list keeps one Loaded handler, however often this runs. When a list
                    // loads, its selected entry is scrolled into view.
                    hourList.Loaded -= new RoutedEventHandler(hourList_Loaded);
                    hourList.Loaded += new RoutedEventHandler(hourList_Loaded);
                    timeList.Loaded -= new RoutedEventHandler(timeList_Loaded);
                    timeList.Loaded += new RoutedEventHandler(timeList_Loaded);
                    seconds.Loaded -= new RoutedEventHandler(seconds_Loaded);
                    seconds.Loaded += new RoutedEventHandler(seconds_Loaded);
                }
                // The calendar is set last, so its SelectedDatesChanged handler joins the new date
                // with the hour, minute and second just selected.
                this.datapicker.SelectedDate = selectedDateTime;
            }
        }

        void hourList_Loaded(object sender, RoutedEventArgs e)
        {
            hourList.ScrollIntoView(hourList.SelectedItem);
        }
        void timeList_Loaded(object sender, RoutedEventArgs e)
        {
            timeList.ScrollIntoView(timeList.SelectedItem);
        }
        void seconds_Loaded(object sender, RoutedEventArgs e)
        {
            seconds.ScrollIntoView(seconds.SelectedItem);
        }

        private void hourList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Convert.ToInt32 turns "07" into 7 and a null SelectedItem into 0. Without a value in
            // SelectDateTime there is no date, minute or second to reuse, so nothing is rebuilt.
            if (this.SelectDateTime == null) return;
            int hour = Convert.ToInt32(this.hourList.SelectedItem);
            DateTime dt = new DateTime(this.SelectDateTime.Value.Year, this.SelectDateTime.Value.Month, this.SelectDateTime.Value.Day, hour, this.SelectDateTime.Value.Minute, this.SelectDateTime.Value.Second);
            this.datetime.Text = dt.ToString("yyyy-MM-dd HH:mm:ss");
            this.timetext.Text = dt.ToString("HH:mm:ss");
            this.SelectDateTime = dt;
        }

        private void timeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same rebuild as for hours, but only the minute is replaced: 08:30:15 with "45" gives
            // 08:45:15.
            if (this.SelectDateTime == null) return;
            int minuti = Convert.ToInt32(this.timeList.SelectedItem);
            DateTime dt = new DateTime(this.SelectDateTime.Value.Year, this.SelectDateTime.Value.Month, this.SelectDateTime.Value.Day, this.SelectDateTime.Value.Hour, minuti, this.SelectDateTime.Value.Second);
            this.datetime.Text = dt.ToString("yyyy-MM-dd HH:mm:ss");
            this.timetext.Text = dt.ToString("HH:mm:ss");
            this.SelectDateTime = dt;
        }

        private void seconds_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replaces only the second: 08:30:15 with "05" gives 08:30:05.
            if (this.SelectDateTime == null) return;
            int second = Convert.ToInt32(this.seconds.SelectedItem);
            DateTime dt = new DateTime(this.SelectDateTime.Value.Year, this.SelectDateTime.Value.Month, this.SelectDateTime.Value.Day, this.SelectDateTime.Value.Hour, this.SelectDateTime.Value.Minute, second);
            this.datetime.Text = dt.ToString("yyyy-MM-dd HH:mm:ss");
            this.timetext.Text = dt.ToString("HH:mm:ss");
            this.SelectDateTime = dt;
        }



        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only closes the popup. SelectDateTime already holds the value, because every list
            // and calendar change writes it at once.
            popup.IsOpen = false;
        }

        private void DateTimePicker_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.popup.IsOpen = true;
        }

        private void datetime_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.popup.IsOpen = true;
        }

        private void datetime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Turning StaysOpen off lets the popup close on the next click outside it, after the
            // text box opened it with StaysOpen on.
            this.popup.StaysOpen = false;
        }

        private void datapicker_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            int h = 0;
            int m = 0;
            int s = 0;
            if (ShowTimesFlag)
            {
                // An unselected list, or a hidden time grid, counts as 0, so a date picked on its
                // own becomes 00:00:00.
                if (hourList.SelectedItem != null)
                {
                    h = Convert.ToInt32(hourList.SelectedItem);
                }
                if (timeList.SelectedItem != null)
                {
                    m = Convert.ToInt32(timeList.SelectedItem);
                }
                if (seconds.SelectedItem != null)
                {
                    s = Convert.ToInt32(seconds.SelectedItem);
                }
            }
            // Without a selected date on the calendar there is nothing to join with the time.
            if (!datapicker.SelectedDate.HasValue) return;
            DateTime select = datapicker.SelectedDate.Value;
            DateTime dt = new DateTime(select.Year, select.Month, select.Day, h, m, s);
            //根据要求显示内容
            if (ShowTimesFlag)
            {
                datetime.Text = dt.ToString("yyyy-MM-dd HH:mm:ss");
                timetext.Text = dt.ToString("HH:mm:ss");
            }
            else
            {
                datetime.Text = dt.ToString("yyyy-MM-dd");
                // Without times, picking a date completes the choice, so the popup closes at once.
                this.popup.StaysOpen = false;
                this.popup.IsOpen = false;
            }
            SelectDateTime = dt;
        }

        private void Button_MouseMove_1(object sender, MouseEventArgs e)
        {
            (sender as Button).Focus();
        }

        private void Calendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // After a date click the Calendar keeps mouse capture on its CalendarItem. Releasing
            // it lets the next click reach the lists or the button straight away.
            if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }
        #endregion

        private void txtSelectDateTime_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Each click on the text box toggles the popup. Opening it with StaysOpen on stops
            // outside clicks from closing it until LostFocus turns StaysOpen off again.
            if (this.popup.IsOpen)
            {
                this.popup.StaysOpen = false;
                this.popup.IsOpen = false;
            }
            else
            {
                this.popup.StaysOpen = true;
                this.popup.IsOpen = true;
            }
        }
    }
}
