/*
 * Lets the user pick host or slave start-up; host sets isHost and DialogResult true, slave sets
 * both false, and either button closes the window.
 */
using System.Windows;

namespace DravaTro.View
{
    /// <summary>
    /// SelectStartupModeView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectStartupModeView : Window
    {
        /// <summary>
        /// Stays false, its default, if the window is closed without either button.
        /// </summary>
        private bool _isHost;
        public bool isHost
        {
            get { return _isHost; }
            set { _isHost = value;}
        }

        public SelectStartupModeView()
        {
            InitializeComponent();
        }

        private void MsHost_OnClick(object sender, RoutedEventArgs e)
        {
            this.isHost = true;
            this.DialogResult = true;
            this.Close();
        }

        private void MsSlave_OnClick(object sender, RoutedEventArgs e)
        {
            this.isHost = false;
            this.DialogResult = false;
            this.Close();
        }
    }
}
