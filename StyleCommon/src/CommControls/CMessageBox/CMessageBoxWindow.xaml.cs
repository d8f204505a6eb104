/*
 * The window behind CMessageBox: a full-screen shaded overlay with a centred box holding a title,
 * the message (ordinary or inquiry panel), an optional payment line and warning line, and the OK,
 * Yes, No and Cancel buttons. Each button closes the window and leaves its answer in Result. A
 * positive seconds value closes the window by itself after that many seconds.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using StyleCommon.BaseControls;

namespace StyleCommon.CommControls.CMessageBox
{
    public partial class CMessageBoxWindow : BaseWindow
    {
        private readonly DispatcherTimer _closeTimer;

        public CMessageBoxResult Result { get; private set; } = CMessageBoxResult.None;

        public CMessageBoxWindow(int seconds, bool isbeep)
        {
            InitializeComponent();
            DataContext = this;
            if (isbeep)
            {
                System.Media.SystemSounds.Beep.Play();
            }
            if (seconds > 0)
            {
                _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
                _closeTimer.Tick += (s, e) => Close();
            }
        }

        private string _messageBoxTitle = "提示";
        public string MessageBoxTitle
        {
            get { return _messageBoxTitle; }
            set { _messageBoxTitle = value; RaisePropertyChanged("MessageBoxTitle"); }
        }

        private string _messageBoxText;
        public string MessageBoxText
        {
            get { return _messageBoxText; }
            set { _messageBoxText = value; RaisePropertyChanged("MessageBoxText"); }
        }

        private string _messageBoxWarningText;
        public string MessageBoxWarningText
        {
            get { return _messageBoxWarningText; }
            set { _messageBoxWarningText = value; RaisePropertyChanged("MessageBoxWarningText"); }
        }

        private string _payMessageBoxText;
        public string PayMessageBoxText
        {
            get { return _payMessageBoxText; }
            set { _payMessageBoxText = value; RaisePropertyChanged("PayMessageBoxText"); }
        }

        private string _isPayMessageBoxText;
        /// <summary>The OK button's caption after a failed payment.</summary>
        public string IsPayMessageBoxText
        {
            get { return _isPayMessageBoxText; }
            set { _isPayMessageBoxText = value; RaisePropertyChanged("IsPayMessageBoxText"); RaisePropertyChanged("OKButtonText"); }
        }

        private string _isPayMessageOKBoxText;
        /// <summary>The OK button's caption after a successful payment.</summary>
        public string IsPayMessageOKBoxText
        {
            get { return _isPayMessageOKBoxText; }
            set { _isPayMessageOKBoxText = value; RaisePropertyChanged("IsPayMessageOKBoxText"); RaisePropertyChanged("OKButtonText"); }
        }

        public string OKButtonText
        {
            get { return _isPayMessageOKBoxText ?? _isPayMessageBoxText ?? "确定"; }
        }

        /// <summary>The style code CMessageBox gives each kind of box.</summary>
        public string ImgeStyle { get; set; }

        public bool ShowSpecOkButtonText { get; set; }

        /// <summary>Height of row 1 of GM, where CMessageBox puts a picture.</summary>
        public double ImgHeight
        {
            get { return GM.RowDefinitions[1].Height.Value; }
            set { GM.RowDefinitions[1].Height = new GridLength(value); }
        }

        private HorizontalAlignment _textAlignment = HorizontalAlignment.Left;
        public HorizontalAlignment textAlignment
        {
            get { return _textAlignment; }
            set { _textAlignment = value; RaisePropertyChanged("textAlignment"); }
        }

        private Visibility _okButtonVisibility = Visibility.Visible;
        public Visibility OKButtonVisibility
        {
            get { return _okButtonVisibility; }
            set { _okButtonVisibility = value; RaisePropertyChanged("OKButtonVisibility"); }
        }

        private Visibility _cancelButtonVisibility = Visibility.Collapsed;
        public Visibility CancelButtonVisibility
        {
            get { return _cancelButtonVisibility; }
            set { _cancelButtonVisibility = value; RaisePropertyChanged("CancelButtonVisibility"); }
        }

        private Visibility _yesButtonVisibility = Visibility.Collapsed;
        public Visibility YesButtonVisibility
        {
            get { return _yesButtonVisibility; }
            set { _yesButtonVisibility = value; RaisePropertyChanged("YesButtonVisibility"); }
        }

        private Visibility _noButtonVisibility = Visibility.Collapsed;
        public Visibility NoButtonVisibility
        {
            get { return _noButtonVisibility; }
            set { _noButtonVisibility = value; RaisePropertyChanged("NoButtonVisibility"); }
        }

        private Visibility _ordinaryMsgVisibility = Visibility.Visible;
        public Visibility OrdinaryMsgVisibility
        {
            get { return _ordinaryMsgVisibility; }
            set { _ordinaryMsgVisibility = value; RaisePropertyChanged("OrdinaryMsgVisibility"); }
        }

        private Visibility _inquiryVisibility = Visibility.Collapsed;
        public Visibility InquiryVisibility
        {
            get { return _inquiryVisibility; }
            set { _inquiryVisibility = value; RaisePropertyChanged("InquiryVisibility"); }
        }

        private void CMessageBoxWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_closeTimer != null)
            {
                _closeTimer.Start();
            }
        }

        private void CMessageBoxWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_closeTimer != null)
            {
                _closeTimer.Stop();
            }
        }

        private void CloseWith(CMessageBoxResult result)
        {
            Result = result;
            Close();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWith(CMessageBoxResult.OK);
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWith(CMessageBoxResult.Yes);
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWith(CMessageBoxResult.No);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            CloseWith(CMessageBoxResult.Cancel);
        }
    }
}
