/*
 * A modal busy window that runs work on a BackgroundWorker while a nine-dot spinner turns and an
 * optional countdown ticks. When the worker completes, the window closes itself with DialogResult
 * true unless the work was cancelled or failed. The close button, Escape, a click (in one mode) and the
 * timeout prompt instead ask first, request cancellation and close with DialogResult false. The
 * window is its own DataContext, and its properties raise change notifications so the XAML
 * bindings follow them.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
namespace StyleCommon.CommControls
{
	/// <summary>
	/// Interaction logic for LoadingWait.xaml
	/// </summary>
	public partial class LoadingWait : BaseWindow
	{
		private readonly DispatcherTimer _dtRotation;
		/// <summary>
		/// Public so callers using the first constructor can attach DoWork and report progress.
		/// </summary>
		public BackgroundWorker BWAsyn = null;
		private string _labelTextBoxText;

		public string LabelTextBoxText
		{
			get { return this._labelTextBoxText; }
			set { this._labelTextBoxText = value; RaisePropertyChanged("LabelTextBoxText"); }
		}

		private Visibility _closeBtVisility = Visibility.Visible;

		public Visibility closeBtVisility
		{
			get { return this._closeBtVisility; }
			set { this._closeBtVisility = value; RaisePropertyChanged("closeBtVisility"); }
		}

		#region 参数设置  
		private DispatcherTimer _countDownTimer = new DispatcherTimer();

		private int _autoCounter; public bool IsLeshuaPay;
		public string AutoCounterText
		{
			get
			{
				// Returns an empty string at zero and "30s" for 30. The text always comes from
				// _autoCounter, never from the setter's value.
				if (_autoCounter == 0) return "";
				return _autoCounter + "s";
			}
			set { _autoCounterText = value; RaisePropertyChanged("AutoCounterText"); }
		}
		#endregion
		private string _autoCounterText = "";
		public int AutoCounter
		{
			get { return this._autoCounter; }
			// Raises both notifications so the countdown label updates whenever the number
			// changes.
			set { this._autoCounter = value; RaisePropertyChanged("AutoCounter"); RaisePropertyChanged("AutoCounterText"); }
		}
		/// <summary>
		/// Leaves DoWork unattached: the caller must add a handler before calling a RunBWAsyn
		/// overload. The caller may also report the progress codes handled in
		/// BWAsyn_ProgressChanged.
		/// </summary>
		public LoadingWait(string labelTextBoxText, bool isLeshuaPay = false, bool showClose = true, int seconds = 0)
		{
			this.InitializeComponent();

			// Ticks every 90 ms at ContextIdle priority, so spinner updates yield to input and
			// rendering work.
			_dtRotation = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher) { Interval = new TimeSpan(0, 0, 0, 0, 90) };

			LabelTextBoxText = labelTextBoxText;
			IsLeshuaPay = isLeshuaPay;
			BWAsyn = new BackgroundWorker();
			BWAsyn.WorkerSupportsCancellation = true;
			BWAsyn.WorkerReportsProgress = true;
			BWAsyn.ProgressChanged += BWAsyn_ProgressChanged;
			BWAsyn.RunWorkerCompleted += BWAsyn_RunWorkerCompleted;
			if (!showClose)
			{
				this.closeBtVisility = Visibility.Collapsed;
			}
			AutoCounter = seconds;
			this.DataContext = this;
		}

		/// <summary>
		/// Starts actWork on the worker inside the constructor. A non-null parameter only becomes
		/// the DoWork argument, which the Action cannot receive. When actWork is null nothing runs,
		/// and the window stays until the user or the countdown closes it.
		/// </summary>
		public LoadingWait(Action actWork, string labelTextBoxText, object parameter = null, bool showClose = true, int seconds = 0)
		{
			this.InitializeComponent();
			_dtRotation = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher) { Interval = new TimeSpan(0, 0, 0, 0, 90) };
			LabelTextBoxText = labelTextBoxText;
			_actWork = actWork;
			if (!showClose)
			{
				this.closeBtVisility = Visibility.Collapsed;
			}
			this.AutoCounter = seconds;
			BWAsyn = new BackgroundWorker();
			BWAsyn.WorkerSupportsCancellation = true;
			BWAsyn.RunWorkerCompleted += BWAsyn_RunWorkerCompleted;
			if (actWork != null)
			{
				BWAsyn.DoWork += BWAsyn_DoWork;
				if (parameter == null)
				{
					RunBWAsyn();
				}
				else
				{
					RunBWAsyn(parameter);
				}
			}
			this.DataContext = this;

		}

		private Action _actWork;

		void BWAsyn_DoWork(object sender, DoWorkEventArgs e)
		{
			// Cancellation is checked only once, before the action starts. Setting e.Cancel makes
			// the completed event report Cancelled, so DialogResult is not set to true.
			if ((sender as BackgroundWorker).CancellationPending)//检查此后台操作是否已被挂起 
			{
				e.Cancel = true; //将后台操作设置为已取消
			}
			_actWork();
		}
		void BWAsyn_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Codes 1 and 10 show messages, 11 clears the label and any other code changes
			// nothing. BackgroundWorker raises this on the thread that called RunWorkerAsync, here
			// the UI thread.
			switch (e.ProgressPercentage)
			{
				//0 人像识别中
				case 1:
					LabelTextBoxText = "不要摇头,请保持静止识别......";
					break;
				case 10:
					LabelTextBoxText = "亲,我飞走了...";
					break;
				case 11:
					LabelTextBoxText = "";
					break;
				default:
					break;
			}
		}

		private void StartRotation()
		{
			// Stop removes the handler Start adds, so each show and hide cycle leaves one handler
			// attached.
			this._dtRotation.Tick += _dt_Tick;
			this._dtRotation.Start();
		}

		private void StopRotation()
		{
			this._dtRotation.Stop();
			this._dtRotation.Tick -= _dt_Tick;
		}

		private void _dt_Tick(object sender, EventArgs e)
		{
			// Turns 36 degrees per 90 ms tick, a full turn in ten ticks or 900 ms. The step equals
			// the dot spacing, so each tick shifts the pattern by one slot.
			RotateTransform.Angle = (RotateTransform.Angle + 36) % 360;
		}

		private void loadingWait_Start(object sender, System.Windows.RoutedEventArgs e)
		{
			// Spacing is PI/5, 36 degrees, giving ten slots on the circle, of which nine hold
			// dots.
			const double UnitForPositioning = Math.PI / 5;
			MoveTransform(C0, Math.PI, 0, UnitForPositioning);
			MoveTransform(C1, Math.PI, 1, UnitForPositioning);
			MoveTransform(C2, Math.PI, 2, UnitForPositioning);
			MoveTransform(C3, Math.PI, 3, UnitForPositioning);
			MoveTransform(C4, Math.PI, 4, UnitForPositioning);
			MoveTransform(C5, Math.PI, 5, UnitForPositioning);
			MoveTransform(C6, Math.PI, 6, UnitForPositioning);
			MoveTransform(C7, Math.PI, 7, UnitForPositioning);
			MoveTransform(C8, Math.PI, 8, UnitForPositioning);
		}

		void MoveTransform(Ellipse element, double ang, double n, double MP)
		{
			// Places each dot on a circle of radius 50 centred at (50,50). For n=0 the angle is
			// PI, giving (50,0) at the top; for n=5 the angle is 2*PI, giving (50,100) at the
			// bottom.
			element.SetValue(Canvas.LeftProperty, 50 + System.Math.Sin(ang + n * MP) * 50);
			element.SetValue(Canvas.TopProperty, 50 + System.Math.Cos(ang + n * MP) * 50);
		}

		private void loadingWait_Stop(object sender, System.Windows.RoutedEventArgs e)
		{
			StopRotation();
		}

		private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var isVisible = (bool)e.NewValue;
			if (isVisible)
			{
				StartRotation();
			}
			else
			{
				StopRotation();
			}
		}


		void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (!e.Cancelled && e.Error == null)
			{
				try
				{
					// DialogResult can be set only on a window shown with ShowDialog; otherwise
					// WPF throws InvalidOperationException. That exception is swallowed, and Close
					// ends the window either way.
					DialogResult = true;//设定对话框返回值为true -- 自动关闭  这一句如果不加的话就手动Close();
				}
				catch { }
			}
			Close();
		}

		private void CloseCurrentWin()
		{
			var result = CMessageBox.CMessageBox.Show("确认关闭?", "", CMessageBoxButton.YesNO);
			if (result == CMessageBoxResult.Yes)
			{
				if (BWAsyn.IsBusy)
				{
					// CancelAsync only sets CancellationPending; an action already running carries
					// on.
					BWAsyn.CancelAsync();
				}
				try
				{
					DialogResult = false;//设定对话框返回值为false -- 自动关闭  这一句如果不加的话就手动Close();
				}
				catch { }
				Close();
			}
		}

		private void LoadingWait_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				CloseCurrentWin();
				e.Handled = true;
			}
		}

		public void RunBWAsyn(string param)
		{
			if (BWAsyn != null)
			{
				// RunWorkerAsync throws InvalidOperationException while the worker is busy, so
				// each overload may start it only once at a time.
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

		private void BaseWindows_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Click-to-cancel applies only when IsLeshuaPay is set; otherwise the click is
			// ignored.
			if (IsLeshuaPay == false)
			{
				return;
			}
			var result = CMessageBox.CMessageBox.Show("确认返回?", "", CMessageBoxButton.YesNO);
			if (result == CMessageBoxResult.Yes)
			{
				if (BWAsyn.IsBusy)
				{
					BWAsyn.CancelAsync();
				}
				try
				{
					DialogResult = false;//设定对话框返回值为false -- 自动关闭  这一句如果不加的话就手动Close();
				}
				catch { }
				Close();
				e.Handled = true;
			}
		}

		private void BaseWindows_Loaded(object sender, RoutedEventArgs e)
		{
			// The countdown starts only when seconds is above zero, and then decrements once per
			// second.
			if (AutoCounter > 0)
			{
				_countDownTimer.Tick += _timer_Tick;
				_countDownTimer.Interval = new TimeSpan(0, 0, 1);
				_countDownTimer.Start();
			}
		}

		void _timer_Tick(object sender, EventArgs e)
		{
			AutoCounter--;
			// At zero the timer stops and asks. No cancels the worker and closes with false,
			// while Yes leaves the window open with the countdown stopped and its label blank.
			if (AutoCounter == 0)
			{
				_countDownTimer.Stop();
				var result = CMessageBox.CMessageBox.Show("已经超时，是否继续等待?", "", CMessageBoxButton.YesNO);
				if (result == CMessageBoxResult.No)
				{
					if (BWAsyn != null && BWAsyn.IsBusy)
					{
						BWAsyn.CancelAsync();
					}
					try
					{
						DialogResult = false;//设定对话框返回值为false -- 自动关闭  这一句如果不加的话就手动Close();
					}
					catch { }
					Close();
				}
			}
		}

		private void BaseWindows_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// Stops the countdown so no tick, and so no timeout prompt, fires after the window
				// closes.
				if (_countDownTimer != null) _countDownTimer.Stop();
			}
			catch
			{
			}
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			CloseCurrentWin();
		}
	}
}
