/*
 * A short notice with no buttons, shown by CMessageBox.ShowOKTips: it closes itself after the
 * given seconds, or at once when clicked.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using StyleCommon.BaseControls;

namespace StyleCommon.CommControls.CMessageBox
{
    public partial class CMessageBoxWindowTips : BaseWindow
    {
        private readonly DispatcherTimer _closeTimer;

        public CMessageBoxWindowTips(int seconds)
        {
            InitializeComponent();
            DataContext = this;
            _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            _closeTimer.Tick += (s, e) => { _closeTimer.Stop(); Close(); };
        }

        private string _messageBoxText;
        public string MessageBoxText
        {
            get { return _messageBoxText; }
            set { _messageBoxText = value; RaisePropertyChanged("MessageBoxText"); }
        }

        private void CMessageBoxWindowTips_Loaded(object sender, RoutedEventArgs e)
        {
            _closeTimer.Start();
        }

        private void CMessageBoxWindowTips_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _closeTimer.Stop();
            Close();
        }
    }
}
