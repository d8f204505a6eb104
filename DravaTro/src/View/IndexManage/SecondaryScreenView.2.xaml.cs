/*
 * Borderless window for the customer-facing display, built from a secondary-screen parameter
 * record passed to its view model. The constructor first sets a fallback Left just past the
 * primary screen's width, adjusted by the primary screen's ScaleX. It then fits the window to the
 * non-primary screen's working area and logs the final coordinates to file.
 */
using DravaTro.ViewModel.IndexManage;
using Models.DtoModels;
using SeviceLayer;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// SecondaryScreenView.xaml 的交互逻辑
    /// </summary>
    public partial class SecondaryScreenView : System.Windows.Window
    {
        SecondaryScreenViewModel ViewModel;
        public SecondaryScreenView(t_bi_secondaryscreen_parameterDto secondaryscreen)
        {
            InitializeComponent();

            this.DataContext = ViewModel = new SecondaryScreenViewModel(secondaryscreen);
            ViewModel._closeAction = Close;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            // Manual start location and Normal state let the Left, Top, Width and Height set below
            // take effect.
            this.WindowState = WindowState.Normal;

            this.Top = 0;
            // Forms screen bounds are in pixels, while WPF Left is in device-independent units, so
            // the width is divided by ScaleX. A 1920-wide screen at 1.25 gives Left 1536. A ScaleX
            // of 1 or 0 uses the raw primary width.
            if (ViewModelHelper.PrimaryScreen.ScaleX != 1 && ViewModelHelper.PrimaryScreen.ScaleX != 0)
            {
                this.Left = Convert.ToInt32(System.Windows.Forms.Screen.AllScreens[0].Bounds.Width / ViewModelHelper.PrimaryScreen.ScaleX);
            }
            else
            {
                this.Left = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            }

            // FirstOrDefault takes the first non-primary screen, or null when there is none.
            var screenModel = System.Windows.Forms.Screen.AllScreens.Where(c => !c.Primary).FirstOrDefault();
            if (screenModel != null)
            {
                // The window takes that screen's working area, which excludes its taskbar,
                // replacing the fallback Left and Top set above.
                this.Left = screenModel.WorkingArea.Left;
                this.Top = screenModel.WorkingArea.Top;
                this.Width = screenModel.WorkingArea.Width;
                this.Height = screenModel.WorkingArea.Height;
            }
            // Writes the resulting position and size, with the primary screen width, so placement
            // on a station can be checked in the log file.
            Log4NetService.NotesToFile(string.Format("second座标Left：{0}", this.Left));
            Log4NetService.NotesToFile(string.Format("second座标Top：{0}", this.Top));
            Log4NetService.NotesToFile(string.Format("second座标Height：{0}", this.Height));
            Log4NetService.NotesToFile(string.Format("second座标Width：{0},主屏{1}", this.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width));
        }

        private void SecondaryScreenView_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
