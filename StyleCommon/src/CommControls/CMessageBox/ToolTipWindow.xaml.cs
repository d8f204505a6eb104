/*
 * A tip shown under the control (or text block) CMessageBox.ToopTipShow names, with the text put
 * in txtTips. It does not take focus, and closes itself after a few seconds or when clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace StyleCommon.CommControls.CMessageBox
{
    public partial class ToolTipWindow : Window
    {
        public Control _control;
        public TextBlock _textBlock;
        private readonly DispatcherTimer _closeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };

        public ToolTipWindow()
        {
            InitializeComponent();
            _closeTimer.Tick += (s, e) => { _closeTimer.Stop(); Close(); };
        }

        private void ToolTipWindow_Loaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement target = (FrameworkElement)_control ?? _textBlock;
            if (target != null && PresentationSource.FromVisual(target) != null)
            {
                Point p = target.PointToScreen(new Point(0, target.ActualHeight));
                p = PresentationSource.FromVisual(target).CompositionTarget.TransformFromDevice.Transform(p);
                Left = p.X;
                Top = p.Y + 2;
            }
            _closeTimer.Start();
        }

        private void ToolTipWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _closeTimer.Stop();
            Close();
        }
    }
}
