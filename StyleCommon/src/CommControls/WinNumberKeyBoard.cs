/*
 * A pop-up keypad window bound to one TextBox given at construction. It places itself beside that
 * box once loaded and edits the box's text as plain string appends. It closes itself as soon as it
 * loses activation, so tapping anywhere else dismisses it. Unlike the embedded pad, it never
 * recomputes digits arithmetically.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;

namespace StyleCommon.CommControls
{
	/// <summary>
	/// Interaction logic for WinNumberKeyBoard.xaml
	/// </summary>
	public partial class WinNumberKeyBoard : BaseWindow
    {

        /// <summary>
        /// "R" places the pad to the right of the box, and any other value places it below.
        /// </summary>
        public string position = "B";
        TextBox m_TextBox;
        public WinNumberKeyBoard(TextBox textBox,string position="B")
        {
			IFWinFull = false;
			this.InitializeComponent();
            m_TextBox = textBox;
            this.position = position;
            // Any activation of another window, including a message box, raises Deactivated and
            // closes the pad.
            this.Deactivated += WinNumberKeyBoard_Deactivated;
            this.Topmost = true;
        }

        /// <summary>
        /// 窗体失去焦点关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        void WinNumberKeyBoard_Deactivated(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch
            {
            }
        }


        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Positioning waits for Loaded because it needs the window's ActualHeight and the
            // box's measured size, which are zero before layout.
            RefawsStandard();
        }
		/// <summary>
		/// 定位窗体位置
		/// </summary>
		private void RefawsStandard()
		{
			//获取wnd 相对于屏幕的坐标

			Point p = m_TextBox.PointToScreen(new Point(0, 0));
			p = PresentationSource.FromVisual(m_TextBox).CompositionTarget.TransformFromDevice.Transform(p);
            double wW = m_TextBox.ActualWidth;
            double wH = m_TextBox.ActualHeight;
			Point p2;
			if (position == "R") //右边出现 
			{
				// Example: a box at screen (100,400) sized 150x30 and a pad 300 high. "R" gives
				// (250,130), so the pad's bottom edge is level with the box's bottom. Below gives
				// (100,438), which leaves an 8-unit gap.
				p2 = new Point(p.X + wW, p.Y - this.ActualHeight + wH);
			}
			else
			{
			    p2 = new Point(p.X, p.Y + wH + 8);
			}
		    Left = p2.X;
		    Top = p2.Y;
			p2 = this.PointToScreen(p2);
		}


        /// <summary>
        /// Dot and minus are ignored once the text already holds that character. Minus is prefixed
        /// to the trimmed text, so "12" becomes "-12".
        /// </summary>
        private void numBaseGlobal_Click(object sender, RoutedEventArgs e)
        {
            var numBase = sender as Button;
            if (numBase == null) return;
            if (m_TextBox == null) return;
            try
            {
                var getNum = numBase.Content.ToString();
                decimal oldValue;
                oldValue = 0;
                if (m_TextBox.SelectionLength != m_TextBox.Text.Length)
                {
                    decimal.TryParse(this.m_TextBox.Text, out oldValue);
                }
                if (getNum.ToString().Contains('.')) //点击点，作特殊处理
                {
                    if (m_TextBox.Text.Contains('.')) return;
                    m_TextBox.Text = m_TextBox.Text.Trim() + ".";
                }
                else if (getNum.ToString().Contains('-')) //点击 -，作特殊处理
                {
                    if (m_TextBox.Text.Contains('-')) return;
                    m_TextBox.Text = "-" + m_TextBox.Text.Trim();
                }
                else
                {

                    // Selected text is replaced by the digit. Otherwise both remaining branches
                    // append, so "1." then 5 gives "1.5" and "0" then 5 gives "05".
                    var selectedText = m_TextBox.SelectedText;
                    if (selectedText.Length > 0) //已选择文本
                    {
                        m_TextBox.SelectedText = getNum;
                    }
                    else if (m_TextBox.Text.Contains(".") || m_TextBox.Text.StartsWith("-")) //包含点或负号位数 不能使用 LastIndexOf(".")  get decimal places in C#
                    {
                        m_TextBox.Text += getNum;
                    }
                    else
                    {
                        m_TextBox.Text += getNum;
                    }
                }


                // Keeps the caret at the end so the box shows the newest digit and later typing
                // continues there.
                m_TextBox.SelectionStart = m_TextBox.Text.Length;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works as a backspace; a single remaining character leaves an empty box.
        /// </summary>
        private void btnB_Click(object sender, RoutedEventArgs e)
        {
            if (m_TextBox == null) return;
            if (m_TextBox.Text.Length > 1)
                m_TextBox.Text = m_TextBox.Text.Substring(0, m_TextBox.Text.Length - 1);
            else
                m_TextBox.Text = string.Empty;

            m_TextBox.SelectionStart = m_TextBox.Text.Length;
        }

        /// <summary>
        /// Clears the box but, unlike the embedded pad, does not refocus it.
        /// </summary>
        private void btnC_Click(object sender, RoutedEventArgs e)
        {
            if (m_TextBox == null) return;
            m_TextBox.Text = string.Empty;
        }

        /// <summary>
        /// Closes the window the same way losing activation does.
        /// </summary>
        private void btnDClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
