/*
 * A numeric on-screen keypad control that edits whatever TextBox was last passed to
 * RegisterTextBox. The digit, back and clear handlers all act on that one shared field and do
 * nothing until it is set. After each edit they return focus to the box and, for digits and back,
 * move the caret to the end.
 */
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
    /// <summary>
    /// NumberKeyBoardBackSpace.xaml 的交互逻辑
    /// </summary>
    public partial class NumberKeyBoardBackSpace : UserControl
    {
        /// <summary>
        /// Set only by RegisterTextBox. While it is null, every click handler returns without doing
        /// anything.
        /// </summary>
        TextBox TB = null;//键盘对应的文本框

        public NumberKeyBoardBackSpace()
        {
            InitializeComponent();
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
                // The button's content is appended as raw text, with no check on dots, signs or
                // leading zeros. A button whose Content is null makes ToString throw, and the
                // empty catch swallows that, so the text stays unchanged.
                TB.Text = TB.Text + btn.Content.ToString();
                TB.Focus();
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
            // Removes the last character. Text of one character, or empty text, becomes empty.
            if (TB.Text.Length > 1)
            {
                TB.Text = TB.Text.Substring(0, TB.Text.Length - 1);
            }
            else
            {
                TB.Text = string.Empty;
            }
            TB.Focus();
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
            TB.Focus();
        }

        /// <summary>
        /// 注册绑定的文本框，当前软键盘属于哪个文本框
        /// </summary>
        /// <param name="textBox"></param>
        public void RegisterTextBox(TextBox textBox)
        {
            TB = textBox;
        }
    }
}
