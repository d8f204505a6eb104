/*
 * Places the customer-facing window. The constructor builds its view model from the given screen
 * parameters, wires closing and removes the window frame. It first sets a left edge just past the
 * primary monitor. Then, if a non-primary screen exists, it moves and sizes the window to fill
 * that screen's working area. The final position and size are logged.
 */
using DravaTro.ViewModel.IndexManage;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// SecondaryScreenView.xaml 的交互逻辑
    /// </summary>
    public partial class SecondaryScreenView : Window
    {
        SecondaryScreenViewModel viewModel;
        public SecondaryScreenView(t_bi_secondaryscreen_parameterDto secondaryscreen)
        {
            InitializeComponent();
            this.DataContext = viewModel = new SecondaryScreenViewModel(secondaryscreen);
            viewModel._closeAction = () =>
            {
                this.Close();
            };
            this.WindowStyle = WindowStyle.None;
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.WindowState = WindowState.Normal;
            Top = 0;
            // A scaled primary screen has its pixel width divided by ScaleX to get WPF units, e.g.
            // 1920 / 1.25 = 1536. A ScaleX of 0 is skipped so there is no division by zero, and 1
            // needs no conversion.
            if (ViewModelHelper.PrimaryScreen.ScaleX != 1 && ViewModelHelper.PrimaryScreen.ScaleX != 0)
            {
                Left = Convert.ToInt32(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width / ViewModelHelper.PrimaryScreen.ScaleX);
            }
            else
            {
                //添加顾客显示屏
                Left = Convert.ToInt32(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width);
            }

            // With no non-primary screen, the left edge set above stays, Top stays 0, and Width
            // and Height keep their earlier values.
            var secondaryScreen = Screen.AllScreens.Where(c => !c.Primary).FirstOrDefault();
            if (secondaryScreen != null)
            {
                Rectangle bounds = secondaryScreen.WorkingArea;
                Left = bounds.Left;
                Top = bounds.Top;
                this.Width = bounds.Width;
                this.Height = bounds.Height;
            }

            Log4NetService.NotesToFile(string.Format("secondaryScreen.Left = {0}", Left));
            Log4NetService.NotesToFile(string.Format("secondaryScreen.Top = {0}", Top));
            Log4NetService.NotesToFile(string.Format("secondaryScreen.Height = {0}", this.Height));
            Log4NetService.NotesToFile(string.Format("secondaryScreen.Width = {0}; PrimaryWidth = {1}", Width, Screen.PrimaryScreen.Bounds.Width));

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
