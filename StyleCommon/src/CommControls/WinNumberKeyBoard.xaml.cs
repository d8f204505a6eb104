/*
 * A pop-up numeric keypad window bound to one TextBox passed to its constructor. Once loaded, it
 * places itself next to that box and stays on top. It closes itself as soon as it loses
 * activation, so clicking elsewhere dismisses it. Its buttons edit the box's text in place: dot
 * and minus keys are accepted once, digits are appended or folded into the parsed decimal value,
 * and back and clear trim or empty the text.
 */
using StyleCommon.BaseControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
    /// <summary>
    /// WinNumberKeyBoard.xaml 的交互逻辑
    /// </summary>
    public partial class WinNumberKeyBoard : BaseWindow
    {
        TextBox TB = null;//键盘对应的文本框
        /// <summary>
        /// Only "B" gets its own placement. Any other value, including T, L and R, puts the window
        /// below the box.
        /// </summary>
        public string position = "B";//键盘出现的位置,T上,L左，R右， B下
        public WinNumberKeyBoard(TextBox textBox, string position = "B")
        {
            IFWinFull = false;
            InitializeComponent();

            TB = textBox;
            this.position = position;

            // Losing activation to any other window closes the keypad. Any exception thrown by
            // Close in that handler is ignored.
            this.Deactivated += WinNumberKeyBoard_Deactivated;
            this.Topmost = true;

        }
        /// <summary>
        /// 焦点丢失，自动退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WinNumberKeyBoard_Deactivated(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch
            { }
        }

        /// <summary>
        /// Placement runs on Loaded because it uses the window's ActualHeight, which is known only
        /// after layout.
        /// </summary>
        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {

            InitializeWindowPosition();
        }
        /// <summary>
        /// 将窗体显示在点击的输入框旁边
        /// </summary>
        private void InitializeWindowPosition()
        {
            // PointToScreen returns device pixels. The composition target's TransformFromDevice
            // converts them to the device-independent units that Left and Top use, so placement
            // stays correct when display scaling is not 100%.
            Point textBoxPoint = TB.PointToScreen(new Point(0, 0));//点击的输入框坐标
            textBoxPoint = PresentationSource.FromVisual(TB).CompositionTarget.TransformFromDevice.Transform(textBoxPoint);
            double textBoxWidth = TB.ActualWidth;//输入框宽度
            double textBoxHeight = TB.ActualHeight;//输入框高度
            Point pos;
            if (position == "B")
            {
                // Puts the window to the right of the box with its bottom edge level with the
                // box's bottom. For example, a box at (100,400) sized 150x30 with a 260-high
                // window gives Left 250 and Top 400-260+30 = 170.
                pos = new Point(textBoxPoint.X + textBoxWidth, textBoxPoint.Y - this.ActualHeight + textBoxHeight);
            }
            else
            {
                // Puts the window below the box with its left edge aligned and an 8-unit gap.
                pos = new Point(textBoxPoint.X, textBoxPoint.Y + textBoxHeight + 8);
            }
            this.Left = pos.X;//窗体出现的位置x坐标
            this.Top = pos.Y;//窗体出现的位置y坐标
            pos = this.PointToScreen(pos);


        }
        /// <summary>
        /// 数字键盘按钮输入(数字、小数点、负号)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numberKeyBoard_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
            {
                return;
            }
            if (TB == null)
            {
                return;
            }
            try
            {
                string content = btn.Content.ToString();
                decimal sum = 0;
                // When the whole text is selected, or the box is empty, sum stays 0, so the next
                // key starts a fresh number.
                if (TB.SelectionLength != TB.Text.Length)
                {
                    decimal.TryParse(TB.Text, out sum);
                }
                if (content.ToString().Contains('.'))
                {
                    if (TB.Text.Contains('.'))
                    {
                        return;
                    }
                    TB.Text = TB.Text.Trim() + StyleCommon.Resources.StringResources.StrDot;
                }
                else if (content.ToString().Contains('-'))
                {
                    if (TB.Text.Contains('-'))
                    {
                        return;
                    }
                    // Negates the parsed value once. For example, "12" becomes "-12", and empty
                    // text becomes "0".
                    TB.Text = (sum * -1).ToString();
                }
                else
                {
                    int integerConten = 0;
                    int.TryParse(content, out integerConten);
                    string SelectedText = TB.SelectedText;
                    // Assigning SelectedText replaces a selection of two or more characters in
                    // place. A single selected character falls through to the cases below.
                    if (SelectedText.Length > 1)
                    {
                        TB.SelectedText = content;
                    }
                    else if (TB.Text.Contains(StyleCommon.Resources.StringResources.StrDot) || TB.Text.StartsWith(StyleCommon.Resources.StringResources.StrZero))
                    {
                        // After StrDot, or with a leading StrZero, digits are appended as text.
                        TB.Text += content;
                    }
                    else
                    {
                        // Folds the digit in with the value's sign: "12" then 3 gives 123, and
                        // "-12" then 3 gives -123. A decimal overflow is swallowed by the catch.
                        TB.Text = (sum * 10 + (sum < 0 ? -integerConten : integerConten)).ToString();
                    }
                }
                TB.SelectionStart = TB.Text.Length;//光标位置
            }
            catch
            {
            }
        }
        /// <summary>
        /// 单个字符退回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void back_Click(object sender, RoutedEventArgs e)
        {
            if (TB == null)
            {
                return;
            }
            // Drops the last character, and one or zero characters leave the text empty.
            if (TB.Text.Length > 1)
            {
                TB.Text = TB.Text.Substring(0, TB.Text.Length - 1);
            }
            else
            {
                TB.Text = string.Empty;
            }
            TB.SelectionStart = TB.Text.Length;//光标位置
        }
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void clear_Click(object sender, RoutedEventArgs e)
        {
            if (TB == null)
            {
                return;
            }
            TB.Text = string.Empty;
        }

        /// <summary>
        /// Only closes the window. Every key press has already written straight into the box, so
        /// closing keeps those edits.
        /// </summary>
        private void numberKeyBoard_Click1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
