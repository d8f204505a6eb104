/*
 * Turns button clicks that bubble up from the layout grid into edits on one registered text box,
 * and ignores every click until the host calls RegisterTextBox. Each button's Tag picks an action:
 * close, backspace, caps toggle, enter or clear. Any other button appends its Content text. Edits
 * then raise ButtonClick, while close raises only CloseButtonClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace StyleCommon.CommControls.KeyBoard
{
	/// <summary>
	/// 全键盘
	/// </summary>
	public partial class ALLKeyBoard : UserControl
	{
		public delegate void closeKeyboardAllCtlHander();//关闭键盘
		public delegate void KeyboardAllButtonClickHander();//按钮的点击事件

		public closeKeyboardAllCtlHander CloseButtonClick;
		public KeyboardAllButtonClickHander ButtonClick;//按钮的点击事件

		private TextBox m_TextBox;
		/// <summary>
		/// 大小写标志属性
		/// </summary>
		public int LowerFlag
		{
			get { return (int)GetValue(LowerFlagProperty); }
			set { SetValue(LowerFlagProperty, value); }
		}
		public static readonly DependencyProperty LowerFlagProperty =
			 DependencyProperty.Register("LowerFlag", typeof(int), typeof(ALLKeyBoard), new PropertyMetadata(0));
		/// <summary>
		/// 构造函数
		/// </summary>
		public ALLKeyBoard()
		{
			InitializeComponent();
			// Bindings inside the control resolve against its own properties, such as LowerFlag.
			this.DataContext = this;
		}


		/// <summary>
		/// 注册textbox
		/// </summary>
		/// <param name="textBox"></param>
		public void RegisterTextBox(TextBox textBox)
		{
			m_TextBox = textBox;
		}
		/// <summary>
		/// 按钮点击事件
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void KeyboardButtonClick(object sender, RoutedEventArgs e)
		{
			var button = e.OriginalSource as Button;
			if (button == null) return;
			if (m_TextBox == null)
				return;
			// A button with no Tag gives null, falls to the default case and appends its Content.
			string s = button.Tag?.ToString();
			switch (s)
			{
				case "Close":
					if (CloseButtonClick != null)
						CloseButtonClick();
					break;
				case "Back":
					// Removes the last character, and a text of one character or none becomes
					// empty.
					if (m_TextBox.Text.Length > 1)
						m_TextBox.Text = m_TextBox.Text.Substring(0, m_TextBox.Text.Length - 1);
					else
						m_TextBox.Text = string.Empty;
					m_TextBox.Focus();
					m_TextBox.SelectionStart = m_TextBox.Text.Length;
					ExecuteButtonClick();
					break;
				case "CapsLook":
					this.LowerFlag = this.LowerFlag == 1 ? 0 : 1;
					break;
				case "Return":
					try//有些应用不需要Enter回车（确认）,捕获异常,屏蔽异常
					{
						var keyboardDevice = InputManager.Current.PrimaryKeyboardDevice;
						PresentationSource presentationSource = PresentationSource.FromVisual(m_TextBox);
						int timestamp = Environment.TickCount;
						// Builds a KeyDown for Return and raises it on the text box, so its Enter
						// handlers run as they would for a real key. Any failure is swallowed.
						var returnKeyArgs = new KeyEventArgs(keyboardDevice, presentationSource, timestamp, Key.Return)
						{
							RoutedEvent = Keyboard.KeyDownEvent
						};
						m_TextBox.RaiseEvent(returnKeyArgs);
					}
					catch
					{
						//屏蔽异常
					}
					break;
				case "Clear":
					m_TextBox.Text = string.Empty;
					m_TextBox.Focus();
					ExecuteButtonClick();
					break;
				default:
					try
					{
						// If Content is null this throws, and the catch skips both the edit and
						// ButtonClick.
						m_TextBox.Text += button.Content.ToString();
						m_TextBox.Focus();
						m_TextBox.SelectionStart = m_TextBox.Text.Length;
						ExecuteButtonClick();
					}
					catch
					{
						//屏蔽异常
					}
					break;
			}
		}

		/// <summary>
		/// 按钮点击事件
		/// </summary>
		private void ExecuteButtonClick()
		{
			if (ButtonClick != null)
			{
				ButtonClick();
			}
		}
	}
}
