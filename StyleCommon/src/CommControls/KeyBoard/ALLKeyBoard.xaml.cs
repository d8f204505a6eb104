/*
 * Drives an on-screen keyboard that edits one registered TextBox: every key click reaches a single
 * handler that reads the clicked Button's Tag and then closes, deletes, toggles case, sends Enter,
 * clears, or appends the button's caption. RegisterTextBox must be called first, because without a
 * target no key does anything, not even Exit. After Back, Clear and character keys the ButtonClick
 * callback is raised so the host can react.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StyleCommon.CommControls.KeyBoard
{
	/// <summary>
	/// Interaction logic for KeyBoard.xaml
	/// </summary>
	public partial class ALLKeyBoard : UserControl
	{
		public delegate void KeyboardAllButtonClickHander();
		public delegate void closeKeyboardAllCtlHander();
		/// <summary>
		/// Toggled between 0 and 1 by the TurnBig key. Typed letters come from each button's
		/// Content, so the casing of the text follows whatever the captions show.
		/// </summary>
		public static readonly DependencyProperty LowerFlagProperty = DependencyProperty.Register("LowerFlag", typeof(int), typeof(ALLKeyBoard), new PropertyMetadata(0));
		public int LowerFlag
		{
			get { return (int)GetValue(LowerFlagProperty); }
			set { SetValue(LowerFlagProperty, value); }
		}
        public ALLKeyBoard()
        {
            InitializeComponent();
            DataContext = this;
        }
        TextBox _textbox= null;
        public void RegisterTextBox(TextBox textBox)
        {
            _textbox = textBox;
        }
        public closeKeyboardAllCtlHander CloseButtonClick;
		public KeyboardAllButtonClickHander ButtonClick;
		void OnLayoutRootClick( object sender, RoutedEventArgs e )
		{
			Button btn = e.OriginalSource as Button;
			if ( btn == null )
				return;

			if ( _textbox == null )
				return;

			string tag = btn.Tag?.ToString();

			if ( tag == "Exit" )
			{
				CloseButtonClick?.Invoke();
				return;
			}
			else if ( tag == "Back" )
			{
                // Always removes the last character, wherever the caret is: "ab" becomes "a",
                // while "a" or "" both end as empty.
                if ( _textbox.Text.Length > 1)
                {
                    _textbox.Text = _textbox.Text.Substring( 0, _textbox.Text.Length - 1 );
				}
                else
				{
                    _textbox.Text = string.Empty;
				}

                _textbox.Focus();
                _textbox.SelectionStart = _textbox.Text.Length;
				ButtonClickEvent();
			}
			else if ( tag == "TurnBig" )
			{
				LowerFlag = ( LowerFlag == 1 ? 0 : 1 );
			}
			else if ( tag == "Enter" )
			{
                try
				{
                    KeyboardDevice keyboardDevice = InputManager.Current.PrimaryKeyboardDevice;
                    PresentationSource presentationSource = PresentationSource.FromVisual(_textbox);

                    // A synthetic KeyDown for Return is raised directly on the text box so that
                    // its Enter handlers run. Any failure here is swallowed.
                    int timestamp = Environment.TickCount;
                    KeyEventArgs keyUpEvent = new KeyEventArgs(keyboardDevice, presentationSource, timestamp, Key.Return);
                    keyUpEvent.RoutedEvent = Keyboard.KeyDownEvent;
                    _textbox.RaiseEvent(keyUpEvent);
                }
                catch
				{
				}

			}
			else if ( tag == "Clear" )
			{
                _textbox.Text = string.Empty;
                _textbox.Focus();
                ButtonClickEvent();
			}
			else
			{
				try
				{
                    _textbox.Text += btn.Content.ToString();
                    _textbox.Focus();
                    _textbox.SelectionStart = _textbox.Text.Length;
					ButtonClickEvent();
				}
				catch
				{
				}
			}
		}
		void ButtonClickEvent()
		{
			if ( ButtonClick != null )
			{
				ButtonClick();
			}
		}
	}
}
