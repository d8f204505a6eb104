/*
 * Shows a waiting window with a status label and a ring of nine dots that spins while a
 * BackgroundWorker runs its job. Progress reports with set codes change the label, and when the
 * worker finishes the window closes, reporting success through DialogResult unless the work was
 * cancelled or failed. The spinner timer runs only while the window is visible and is stopped when it
 * unloads.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using StyleCommon.BaseControls;
using System.ComponentModel;
using System.Windows.Controls;
namespace DravaTro.View
{
    /// <summary>
    /// LoginWelcomeView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWelcomeView
    {
        /// <summary>
        /// Ticks every 90 ms at ContextIdle priority on this window's dispatcher, so turns are
        /// drawn only after higher-priority UI work.
        /// </summary>
        private readonly DispatcherTimer rotateTimer;

        public BackgroundWorker BWAsyn;

        public LoginWelcomeView(string labelTextBoxText)
        {
            this.IFWinFull = false;
            InitializeComponent();
            LabelTextBoxText = labelTextBoxText;

            rotateTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher)
            {
                Interval = new TimeSpan(0, 0, 0, 0, 90)
            };

            this.BWAsyn = new BackgroundWorker();
            this.BWAsyn.WorkerSupportsCancellation = true;
            this.BWAsyn.WorkerReportsProgress = true;
            this.BWAsyn.ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorker_Progress);
            this.BWAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            DataContext = this;
        }

        private Action Work;

        private string labelTextBoxText;
        public string LabelTextBoxText
        {
            get { return this.labelTextBoxText; }
            set { this.labelTextBoxText = value; RaisePropertyChanged("LabelTextBoxText"); }
        }


        #region BWAsyn
        private void BackgroundWorker_RunWorker(object sender, DoWorkEventArgs e)
        {
            if ((sender as BackgroundWorker).CancellationPending)
                e.Cancel = true;
            this.Work();
        }

        /// <summary>
        /// Calling RunWorkerAsync while the worker is still busy throws InvalidOperationException.
        /// </summary>
        public void RunBWAsyn()
        {
            if (this.BWAsyn != null)
                this.BWAsyn.RunWorkerAsync();
        }

        private void BackgroundWorker_Progress(object sender, ProgressChangedEventArgs e)
        {
            // Code 1 shows a network connection error, 10 shows waiting for merchant data to sync,
            // 11 clears the label; other codes leave it unchanged.
            switch (e.ProgressPercentage)
            {
                case 1:
                    this.LabelTextBoxText = "网络连接异常";
                    break;
                case 10:
                    this.LabelTextBoxText = "等待商户同步数据";
                    break;
                case 11:
                    this.LabelTextBoxText = "";
                    break;
            }
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Error == null)
                try
                {
                    // Setting DialogResult throws when the window was not opened with ShowDialog;
                    // the empty catch keeps that from stopping the Close below.
                    this.DialogResult = true;
                }
                catch
                {
                }
            this.Close();
        }

        #endregion

        #region 动画
        /// <summary>
        /// Adding the handler here and removing it in Node_Off keeps a single subscription only if
        /// the two calls alternate.
        /// </summary>
        private void Node_On()
        {
            rotateTimer.Tick += Rotation;
            rotateTimer.Start();
        }

        private void Node_Off()
        {
            rotateTimer.Stop();
            rotateTimer.Tick -= Rotation;
        }

        private void Rotation(object sender, EventArgs e)
        {
            // Each tick turns the ring 36 degrees, one dot spacing, so a full turn takes ten
            // ticks, about 900 ms; the modulo keeps the angle between 0 and 324.
            this.rotation.Angle = (this.rotation.Angle + 36) % 360;
        }

        private void Loading_Loaded(object sender, RoutedEventArgs e)
        {
            // The dots sit on a radius-50 circle centred at (50,50), 36 degrees apart from π: dot
            // 0 gets Left 50 and Top 50 + cos π·50 = 0, the top, and dot 5 at 2π lands at Top 100.
            const double start = Math.PI;
            SetEllipsePosition(C0, start, 0, 2 * Math.PI / 10);
            SetEllipsePosition(C1, start, 1, 2 * Math.PI / 10);
            SetEllipsePosition(C2, start, 2, 2 * Math.PI / 10);
            SetEllipsePosition(C3, start, 3, 2 * Math.PI / 10);
            SetEllipsePosition(C4, start, 4, 2 * Math.PI / 10);
            SetEllipsePosition(C5, start, 5, 2 * Math.PI / 10);
            SetEllipsePosition(C6, start, 6, 2 * Math.PI / 10);
            SetEllipsePosition(C7, start, 7, 2 * Math.PI / 10);
            SetEllipsePosition(C8, start, 8, 2 * Math.PI / 10);
        }

        private static void SetEllipsePosition(UIElement element, double start, double n, double spread)
        {
            element.SetValue(Canvas.LeftProperty, 50 + Math.Sin(start + n * spread) * 50);
            element.SetValue(Canvas.TopProperty, 50 + Math.Cos(start + n * spread) * 50);
        }
        private void Loading_Unloaded(object sender, RoutedEventArgs e)
        {
            Node_Off();
        }

        private void HomeView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                Node_On();
            else
                Node_Off();
        }
        #endregion
    }
}
