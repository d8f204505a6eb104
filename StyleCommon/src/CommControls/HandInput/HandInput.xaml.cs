/*
 * Shows a handwriting pad window next to a target TextBox. Each finished stroke re-recognises the
 * whole canvas and puts the top guess at the front of Alternates. Clicking a candidate types it
 * into the text box and resets the pad. The window positions itself when loaded and closes
 * whenever it loses activation, except while Back_Click has _closeWhenLostFocus cleared.
 */
using Microsoft.Ink;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;

namespace StyleCommon.CommControls.HandInput
{
	/// <summary>
	/// Interaction logic for HandInput.xaml
	/// </summary>
	public partial class HandInputView : StyleCommon.BaseControls.BaseWindow
	{
        TextBox txtBoxOutPut;

        #region Public Properties

        protected ObservableCollection<string> _alternates = new ObservableCollection<string>();

		public ObservableCollection<string> Alternates
		{
			get
			{
				return _alternates;
			}
			// Only a different reference raises the change notice. Items added or removed are
			// reported by the collection itself.
			private set
			{
				if ( _alternates != value )
				{
					_alternates = value;

					RaisePropertyChanged( "Alternates" );
				}
			}
		}

		#endregion

		#region Contructor

		public HandInputView(TextBox tboutput )
		{
			IFWinFull =false;
			this.Topmost = false;
			this.WindowState = WindowState.Normal;
			InitializeComponent();
            txtBoxOutPut = tboutput;
			DataContext = this;
			this.Loaded += Wnd_Loaded;
			this.Deactivated += Wnd_Deactivated;
		}
		/// <summary>
		/// 失去焦点时关闭窗口
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Wnd_Deactivated(object sender, EventArgs e)
		{
			try
			{
				if (_closeWhenLostFocus)
				{
					this.Close();
				}
			}
			catch (Exception ex)
			{

			}
		}
		void Wnd_Loaded(object sender, RoutedEventArgs e)
		{
			SetPos();
		}
		#endregion

		#region Buttons Events
		

		void WritingCanvas_StrokeCollected( object sender, InkCanvasStrokeCollectedEventArgs e )
		{
			// The canvas strokes are saved in ink serialized format and reloaded into a
			// Microsoft.Ink.Ink, so the RecognizerContext sees every stroke written so far, not
			// just the new one.
			StrokeCollection allStrokes = WritingCanvas.Strokes;
			MemoryStream ms = new MemoryStream();
			WritingCanvas.Strokes.Save( ms );
			using ( InkCollector inkCollector = new InkCollector() )
			using ( Microsoft.Ink.Ink ink = new Microsoft.Ink.Ink() )
			{
			ink.Load( ms.ToArray() );
			using ( RecognizerContext rc = new RecognizerContext() )
			{
				RecognitionResult res;
				RecognitionStatus stat;
				rc.Strokes = ink.Strokes;
				res = rc.Recognize( out stat );
				
				// A top string already in the list is not added again, so recognising the same
				// shape repeatedly keeps a single entry.
				if (!Alternates.Any(c=>c.Equals(res.TopString)))
				{
					Alternates.Insert(0, res.TopString);
					SeviceLayer.Log4NetService.NotesToFile(string.Format("{1}笔画记录:{0}小时{1}", allStrokes.Count, res.TopString));
				}
			}
			}
		}

		private void ClearButton_Click( object sender, RoutedEventArgs e )
		{
			ClearClickedEvent();
		}
		/// <summary>
		/// 汉字点击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button_Click( object sender, RoutedEventArgs e )
		{
			var content = (sender as Button).Content as string;
			if ( content != null )
			{
                // Going through TextCompositionManager delivers the character to the box as
                // ordinary text input, instead of setting Text directly as Back_Click does.
                var txtComposition = new TextComposition(InputManager.Current,
                    txtBoxOutPut, content);
                TextCompositionManager.StartComposition(txtComposition);
				ClearClickedEvent();
			}
		}

		void ClearClickedEvent()
		{
			WritingCanvas.Strokes.Clear();
			Alternates.Clear();
		}
        bool _closeWhenLostFocus = true;
        /// <summary>
        /// 退格键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Back_Click( object sender, RoutedEventArgs e )
		{
            //主窗体可选中
            _closeWhenLostFocus = false;
            // The flag is cleared around the edit so that a deactivation while the text box takes
            // focus does not close the pad. Topmost then keeps the pad above the main window.
            if ( txtBoxOutPut.Text.Length > 1)
            {
                txtBoxOutPut.Text = txtBoxOutPut.Text.Substring( 0, txtBoxOutPut.Text.Length - 1 );
			}
            else
			{
                txtBoxOutPut.Text = string.Empty;
			}

            txtBoxOutPut.Focus();
            txtBoxOutPut.SelectionStart = txtBoxOutPut.Text.Length;
            _closeWhenLostFocus = true;
            this.Topmost = true;
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        private void SetPos()
		{
			Point pnt = txtBoxOutPut.PointToScreen( new Point( 0, 0 ) );
			pnt = PresentationSource.FromVisual( txtBoxOutPut ).CompositionTarget.TransformFromDevice.Transform( pnt );
			double w = txtBoxOutPut.ActualWidth;
			double h = txtBoxOutPut.ActualHeight;

			// 防止窗口超出屏幕右边
			if ( ( pnt.X + this.ActualWidth ) > SystemParameters.PrimaryScreenWidth )
			{
				// Example on a 1920-wide screen: a 400-wide pad at X 1700 would end at 2100, so X
				// becomes 1920 - 400 - 10 = 1510.
				pnt.X = SystemParameters.PrimaryScreenWidth - this.ActualWidth - 10;
			}

            // 窗口置于目标文本框下方，超出屏幕时置于上方
            double y = pnt.Y + h + 1;
            if ( ( y + this.ActualHeight ) > SystemParameters.PrimaryScreenHeight )
            {
                // Example with screen height 1080: box top 900, box height 30 and pad height 300
                // give y 931, ending at 1231, so the pad moves above to 900 - 300 - 1 = 599.
                y = pnt.Y - this.ActualHeight - 1;
            }
            
			Point panelLocation = new Point( pnt.X, y );
			Left = panelLocation.X;
			Top = panelLocation.Y;
			panelLocation = this.PointToScreen( panelLocation );

		}

		#endregion

		/// <summary>
		/// 关闭
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CloseBtn_Click( object sender, RoutedEventArgs e )
		{
			this.Close();
		}
	}
}
