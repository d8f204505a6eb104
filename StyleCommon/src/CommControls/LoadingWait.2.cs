/*
 * Shows a waiting window that runs work on a BackgroundWorker while nine dots spin. It closes
 * itself with DialogResult true when the work completes, or with DialogResult false when the user
 * confirms a stop. One constructor leaves the worker for the caller to wire and start, and
 * subscribes progress updates that rewrite the label. The other wraps an Action and starts it at
 * once. A stop can come from the close button, Escape, a left click in IsLeshuaPay mode, or the
 * optional per-second countdown reaching zero, and each path requests cancellation, sets
 * DialogResult inside a try and then closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace StyleCommon.CommControls
{
	public partial class LoadingWait : StyleCommon.BaseControls.BaseWindow
	{
		/// <summary>
		/// Runs at ContextIdle, so rotation steps yield to input and rendering. It is started and
		/// stopped by visibility changes, not by the worker.
		/// </summary>
		private readonly DispatcherTimer spinTimer;
		/// <summary>
		/// Public so callers of the first constructor can attach DoWork and start it through
		/// RunBWAsyn; the second constructor starts it itself.
		/// </summary>
		public System.ComponentModel.BackgroundWorker BWAsyn;
		private string labelText;
		private System.Windows.Visibility closeButtonVisibility;
		/// <summary>
		/// Seconds left before the stop prompt; zero means no countdown runs.
		/// </summary>
		private int autoCounter;
		public bool IsLeshuaPay;
		private Action work;
		public LoadingWait(string labelTextBoxText, bool isLeshuaPay = false, bool showClose = true, int seconds = 0)
		{
			InitializeComponent();
			spinTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
			// Each 90 ms tick turns the canvas 36 degrees, so one full turn takes 10 ticks, about
			// 900 ms.
			spinTimer.Interval = new TimeSpan(0, 0, 0, 0, 90);
			LabelTextBoxText = labelTextBoxText;
			IsLeshuaPay = isLeshuaPay;
			BWAsyn = new System.ComponentModel.BackgroundWorker();
			BWAsyn.WorkerSupportsCancellation = true;
			BWAsyn.WorkerReportsProgress = true;
			BWAsyn.ProgressChanged += OnProgressChanged;
			BWAsyn.RunWorkerCompleted += OnWorkCompleted;
			if (!showClose)
			{
				closeBtVisility = Visibility.Collapsed;
			}
			// Only stored here; the countdown timer starts in Loaded, and only if the value is
			// positive.
			AutoCounter = seconds;
			this.DataContext = this;
		}
		public LoadingWait(Action actWork, string labelTextBoxText, object parameter = null, bool showClose = true, int seconds = 0)
		{
			InitializeComponent();
			spinTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
			spinTimer.Interval = new TimeSpan(0, 0, 0, 0, 90);
			LabelTextBoxText = labelTextBoxText;
			work = actWork;
			if (!showClose)
			{
				closeBtVisility = Visibility.Collapsed;
			}
			AutoCounter = seconds;
			BWAsyn = new System.ComponentModel.BackgroundWorker();
			BWAsyn.WorkerSupportsCancellation = true;
			BWAsyn.RunWorkerCompleted += OnWorkCompleted;
			// With a null action no DoWork handler is attached and nothing starts, so the window
			// spins until one of the stop paths closes it.
			if (actWork != null)
			{
				BWAsyn.DoWork += OnDoWork;
				// A null parameter uses the overload with no argument. Anything else, a string
				// included, goes to the object overload because parameter is typed object.
				if (parameter == null)
				{
					RunBWAsyn();
				}
				else
				{
					RunBWAsyn(parameter);
				}
			}
			// Bindings to LabelTextBoxText, AutoCounterText and closeBtVisility resolve against
			// this window.
			this.DataContext = this;
		}
		/// <summary>
		/// Runs on a thread-pool thread, so the wrapped action must not touch UI elements directly.
		/// </summary>
		private void OnDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			if ((sender as System.ComponentModel.BackgroundWorker).CancellationPending)
			{
				e.Cancel = true;
			}
			work();
		}
		private void OnProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Only the values 1, 10 and 11 change the label; any other percentage is ignored.
			switch (e.ProgressPercentage)
			{
				case 1:
					LabelTextBoxText = "强制指纹初始化";
					break;
				case 10:
					LabelTextBoxText = "";
					break;
				case 11:
					LabelTextBoxText = "";
					break;
			}
		}
		public string LabelTextBoxText
		{
			get
			{
				return labelText;
			}
			set
			{
				labelText = value;
				RaisePropertyChanged("LabelTextBoxText");
			}
		}
		public System.Windows.Visibility closeBtVisility
		{
			get
			{
				return closeButtonVisibility;
			}
			set
			{
				closeButtonVisibility = value;
				RaisePropertyChanged("closeBtVisility");
			}
		}
		private DispatcherTimer countdownTimer = new DispatcherTimer();
		private void StartSpin()
		{
			spinTimer.Tick += OnSpinTick;
			spinTimer.Start();
		}
		private void StopSpin()
		{
			spinTimer.Stop();
			spinTimer.Tick -= OnSpinTick;
		}
		private void OnSpinTick(object sender, System.EventArgs e)
		{
			// The modulo keeps the angle in 0–324: after 324, the next tick gives 360 % 360 = 0.
			SpinTransform.Angle = (SpinTransform.Angle + 36) % 360;
		}
		private void Canvas_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Dots sit 36 degrees apart on a radius-50 circle around (50,50), and with nine dots
			// the tenth slot stays empty. Offset π puts Dot0 at left 50, top 0, and Dot1 at about
			// left 20.6, top 9.5. The dots are 10 pixels wide, so the circle's centre lands at
			// 55,55, the RotateTransform centre.
			PlaceDot(Dot0, Math.PI, 0, 2 * Math.PI / 10);
			PlaceDot(Dot1, Math.PI, 1, 2 * Math.PI / 10);
			PlaceDot(Dot2, Math.PI, 2, 2 * Math.PI / 10);
			PlaceDot(Dot3, Math.PI, 3, 2 * Math.PI / 10);
			PlaceDot(Dot4, Math.PI, 4, 2 * Math.PI / 10);
			PlaceDot(Dot5, Math.PI, 5, 2 * Math.PI / 10);
			PlaceDot(Dot6, Math.PI, 6, 2 * Math.PI / 10);
			PlaceDot(Dot7, Math.PI, 7, 2 * Math.PI / 10);
			PlaceDot(Dot8, Math.PI, 8, 2 * Math.PI / 10);
		}
		private void PlaceDot(System.Windows.Shapes.Ellipse dot, double offset, double index, double step)
		{
			dot.SetValue(Canvas.LeftProperty, 50 + Math.Sin(offset + index * step) * 50);
			dot.SetValue(Canvas.TopProperty, 50 + Math.Cos(offset + index * step) * 50);
		}
		private void Canvas_Unloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			StopSpin();
		}
		private void HandleVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			// Start and stop pair adding and removing the handler, so alternating visibility keeps
			// exactly one Tick subscription.
			if ((bool)e.NewValue)
			{
				StartSpin();
			}
			else
			{
				StopSpin();
			}
		}
		public int AutoCounter
		{
			get
			{
				return autoCounter;
			}
			set
			{
				autoCounter = value;
				// AutoCounterText is computed from autoCounter, so it is raised here too to
				// refresh the bound countdown line.
				RaisePropertyChanged("AutoCounter");
				RaisePropertyChanged("AutoCounterText");
			}
		}
		private string autoCounterText = "";
		private void OnWorkCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Cancelled is true only when DoWork set e.Cancel; in that case, or when the work
			// threw, the window closes without setting a result.
			if (!e.Cancelled && e.Error == null)
			{
				try
				{
					// Setting DialogResult throws when the window was not opened with ShowDialog;
					// the empty catch lets Close still run.
					this.DialogResult = true;
				}
				catch
				{
				}
			}
			this.Close();
		}
		private void ConfirmStop()
		{
			if (StyleCommon.CommControls.CMessageBox.CMessageBox.Show("确定停止吗？", "", StyleCommon.CommControls.CMessageBox.CMessageBoxButton.YesNO, StyleCommon.CommControls.CMessageBox.CMessageBoxImage.None) == StyleCommon.CommControls.CMessageBox.CMessageBoxResult.Yes)
			{
				if (BWAsyn.IsBusy)
				{
					// CancelAsync only raises CancellationPending; the window closes at once
					// without waiting for the work to end.
					BWAsyn.CancelAsync();
				}
				try
				{
					this.DialogResult = false;
				}
				catch
				{
				}
				this.Close();
			}
		}
		private void LoadingWait_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Escape)
			{
				ConfirmStop();
				e.Handled = true;
			}
		}
		/// <summary>
		/// RunWorkerAsync throws while the worker is busy, so start it once per run; the second
		/// constructor has already started it.
		/// </summary>
		public void RunBWAsyn(string param)
		{
			if (BWAsyn != null)
			{
				BWAsyn.RunWorkerAsync(param);
			}
		}
		public void RunBWAsyn(object obj)
		{
			if (BWAsyn != null)
			{
				BWAsyn.RunWorkerAsync(obj);
			}
		}
		public void RunBWAsyn()
		{
			if (BWAsyn != null)
			{
				BWAsyn.RunWorkerAsync();
			}
		}
		private void BaseWindows_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// A left click anywhere on the window offers a forced stop only in IsLeshuaPay mode;
			// otherwise the click is ignored.
			if (IsLeshuaPay)
			{
				if (StyleCommon.CommControls.CMessageBox.CMessageBox.Show("确定强制停止扫码吗？", "", StyleCommon.CommControls.CMessageBox.CMessageBoxButton.YesNO, StyleCommon.CommControls.CMessageBox.CMessageBoxImage.None) == StyleCommon.CommControls.CMessageBox.CMessageBoxResult.Yes)
				{
					if (BWAsyn.IsBusy)
					{
						BWAsyn.CancelAsync();
					}
					try
					{
						this.DialogResult = false;
					}
					catch
					{
					}
					this.Close();
					e.Handled = true;
				}
			}
		}
		private void BaseWindows_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// Zero or negative seconds never start the timer.
			if (AutoCounter > 0)
			{
				countdownTimer.Tick += OnCountdownTick;
				countdownTimer.Interval = new TimeSpan(0, 0, 1);
				countdownTimer.Start();
			}
		}
		private void OnCountdownTick(object sender, System.EventArgs e)
		{
			// Starting at 3, ticks give 2, 1, 0. At 0 the timer stops before the modal prompt, so
			// no further ticks run while it is open.
			AutoCounter--;
			if (AutoCounter == 0)
			{
				countdownTimer.Stop();
				// Answering No leaves the window open and spinning, with the countdown stopped and
				// its text blank.
				if (StyleCommon.CommControls.CMessageBox.CMessageBox.Show("如果没有结果，请确定停止？", "", StyleCommon.CommControls.CMessageBox.CMessageBoxButton.YesNO, StyleCommon.CommControls.CMessageBox.CMessageBoxImage.None) == StyleCommon.CommControls.CMessageBox.CMessageBoxResult.Yes)
				{
					if (BWAsyn != null && BWAsyn.IsBusy)
					{
						BWAsyn.CancelAsync();
					}
					try
					{
						this.DialogResult = false;
					}
					catch
					{
					}
					this.Close();
				}
			}
		}
		private void BaseWindows_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Stops the countdown so a pending tick cannot prompt after the window has closed.
				if (countdownTimer != null)
				{
					countdownTimer.Stop();
				}
			}
			catch
			{
			}
		}
		public string AutoCounterText
		{
			get
			{
				// A value of 5 gives "5" followed by the suffix; zero gives empty text, so the
				// line shows nothing.
				if (autoCounter == 0)
				{
					return "";
				}
				return autoCounter.ToString() + "秒自动取消";
			}
			set
			{
				autoCounterText = value;
				RaisePropertyChanged("AutoCounterText");
			}
		}
		private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			ConfirmStop();
		}
	}
}
