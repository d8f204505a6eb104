/*
 * A WPF user control for picking a date and a time of day, kept in the SelectDateTime dependency
 * property and shown in two text fields. The time part comes from three lists of two-digit
 * strings, filled by the constructor except in the designer. On load, the current value is pushed
 * into the lists and the calendar and stored in _dateTime, so Reset can bring it back later. The
 * hour, minute and second handlers each rebuild the value with one part changed, while
 * registerDatetime combines the calendar date with all three list selections. The remaining
 * handlers open or close the popup and manage focus and mouse capture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StyleCommon.CommControls
{
  public partial class CustomDatePicker : UserControl, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Registered without metadata, so the value is default(DateTime), 00:00:00 on the earliest
    /// date, until something binds or sets it.
    /// </summary>
    public static readonly DependencyProperty SelectDateTimeProperty = DependencyProperty.Register(nameof(SelectDateTime), typeof(DateTime), typeof(CustomDatePicker));
    /// <summary>
    /// The value captured on load, which Reset restores.
    /// </summary>
    private DateTime _dateTime;
    public DateTime SelectDateTime
    {
      get => (DateTime)GetValue(SelectDateTimeProperty);
      set => SetValue(SelectDateTimeProperty, value);
    }

    public CustomDatePicker()
    {
      InitializeComponent();
      //if the app is running then show only
      if (DesignerProperties.GetIsInDesignMode(this))
        return;
      // Items are strings rather than numbers, so SetSelectDateTime must pad its values to match
      // them: hour 7 is the item "07".
      var hours = new List<string>();
      // This single list of "00" to "59" is the ItemsSource of both timeList (minutes) and the
      // seconds list.
      var seconds = new List<string>();
      for (var i = 0; i < 24; i++)
        if (i < 10)
          hours.Add("0" + i.ToString());
        else
          hours.Add(i.ToString());
      for (var i = 0; i < 60; i++)
        if (i < 10)
          seconds.Add("0" + i.ToString());
        else
          seconds.Add(i.ToString());
      hourList.ItemsSource = hours;
      timeList.ItemsSource = seconds;
      this.seconds.ItemsSource = seconds;
    }

    /// <summary>
    /// Opens the popup and keeps it open, while datetime_Loaded sets StaysOpen back to false so the
    /// popup closes on a click outside it.
    /// </summary>
    private void DatePicker_Loaded(object sender, RoutedEventArgs e)
    {
      popup.StaysOpen = true;
      popup.IsOpen = true;
    }

    private void Datapicker_Loaded(object sender, RoutedEventArgs e)
    {
      // Writes the bound value into the lists and calendar before taking the snapshot that Reset
      // uses.
      var t = SelectDateTime;
      SetSelectDateTime(t);
      _dateTime = SelectDateTime;
    }

    public void Reset()
    {
      SetSelectDateTime(_dateTime);
    }

    /// <summary>
    /// Each Loaded handler is removed before it is added, so repeated calls leave exactly one
    /// subscription; the handlers scroll the chosen item into view once its list has loaded.
    /// </summary>
    private void SetSelectDateTime(DateTime t)
    {
      // PadLeft makes the number equal a list item: hour 9 becomes "09".
      hourList.SelectedItem = t.Hour.ToString().PadLeft(2, '0');
      timeList.SelectedItem = t.Minute.ToString().PadLeft(2, '0');
      this.seconds.SelectedItem = t.Second.ToString().PadLeft(2, '0');
      hourList.Loaded -= HourList_ScrollLoaded;
      hourList.Loaded += HourList_ScrollLoaded;
      timeList.Loaded -= TimeList_ScrollLoaded;
      timeList.Loaded += TimeList_ScrollLoaded;
      this.seconds.Loaded -= Seconds_ScrollLoaded;
      this.seconds.Loaded += Seconds_ScrollLoaded;
      datapicker.SelectedDate = t;
    }

    private void HourList_ScrollLoaded(object sender, RoutedEventArgs e)
    {
      hourList.ScrollIntoView(hourList.SelectedItem);
    }

    private void TimeList_ScrollLoaded(object sender, RoutedEventArgs e)
    {
      timeList.ScrollIntoView(timeList.SelectedItem);
    }

    private void Seconds_ScrollLoaded(object sender, RoutedEventArgs e)
    {
      this.seconds.ScrollIntoView(this.seconds.SelectedItem);
    }

    private void hourList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Convert.ToInt32 gives 0 for a null item, so a cleared selection sets the hour to 0.
      var hour = Convert.ToInt32(hourList.SelectedItem);
      // Only the hour changes and the other parts come from the current property value: at
      // 10:15:30, choosing "08" gives 08:15:30.
      var dt = new DateTime(SelectDateTime.Year, SelectDateTime.Month, SelectDateTime.Day, hour, SelectDateTime.Minute, SelectDateTime.Second);
      datetime.Text = dt.ToString("yyyy-MM-dd");
      timetext.Text = dt.ToString("HH:mm:ss");
      SelectDateTime = dt;
    }

    private void timeList_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var m = Convert.ToInt32(timeList.SelectedItem);     
      var dt = new DateTime(SelectDateTime.Year, SelectDateTime.Month, SelectDateTime.Day,SelectDateTime.Hour, m, SelectDateTime.Second);
      datetime.Text = dt.ToString("yyyy-MM-dd");
      timetext.Text = dt.ToString("HH:mm:ss");
      SelectDateTime = dt;
    }

    private void seconds_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      var s = Convert.ToInt32(seconds.SelectedItem);
      var dt = new DateTime(SelectDateTime.Year, SelectDateTime.Month, SelectDateTime.Day, SelectDateTime.Hour,SelectDateTime.Minute, s);
      datetime.Text = dt.ToString("yyyy-MM-dd");
      timetext.Text = dt.ToString("HH:mm:ss");
      SelectDateTime = dt;
    }

    private void Btn_Click(object sender, RoutedEventArgs e)
    {
      popup.IsOpen = false;
    }

    private void datetime_MouseDown(object sender, MouseButtonEventArgs e)
    {
      popup.IsOpen = true;
    }

    private void datetime_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      popup.IsOpen = true;
    }

    private void datetime_Loaded(object sender, RoutedEventArgs e)
    {
      popup.StaysOpen = false;
    }

    /// <summary>
    /// Does nothing until every list and the calendar has a selection, then builds the value from
    /// those selections rather than from SelectDateTime.
    /// </summary>
    private void registerDatetime(object sender, SelectionChangedEventArgs e)
    {
      if (hourList.SelectedItem == null)
        return;
      if (timeList.SelectedItem == null)
        return;
      if (seconds.SelectedItem == null)
        return;
      if (datapicker.SelectedDate == null)
        return;
      var hour = Convert.ToInt32(hourList.SelectedItem);
      var minute = Convert.ToInt32(timeList.SelectedItem);
      var second = Convert.ToInt32(seconds.SelectedItem);
      // Only the year, month and day of the calendar date are used; its time part is discarded.
      var dt = (DateTime)datapicker.SelectedDate;
      var dt1 = new DateTime(dt.Year, dt.Month, dt.Day, hour, minute, second);
      datetime.Text = dt1.ToString("yyyy-MM-dd");
      timetext.Text = dt1.ToString("HH:mm:ss");
      SelectDateTime = dt1;
    }

    /// <summary>
    /// Hovering over a button moves keyboard focus to it.
    /// </summary>
    private void Btn_MouseMove(object sender, MouseEventArgs e)
    {
      (sender as Button).Focus();
    }

    /// <summary>
    /// Releases mouse capture when the calendar's CalendarItem still holds it after a click.
    /// </summary>
    private void datapicker_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
      if (Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
        Mouse.Capture(null);
    }
  }
}
