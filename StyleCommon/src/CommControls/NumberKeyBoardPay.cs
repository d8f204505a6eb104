/*
 * An embedded keypad that edits whichever TextBox was last passed to RegisterTextBox, and every
 * handler returns early until one is registered. The digit, dot and minus keys rebuild the box's
 * text from its current value and selection. Each key then moves the caret to the end, so the next
 * key extends the number.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
namespace StyleCommon.CommControls
{
    public partial class NumberKeyBoardPay : UserControl
    {
        private TextBox m_TextBox;
        public NumberKeyBoardPay()
        {
            this.InitializeComponent();
        }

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
                // The text is parsed only when it is not wholly selected. A full selection counts
                // as zero, so the next key starts a new amount.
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
                    // Negates the parsed value, so "12" becomes "-12".
                    m_TextBox.Text = (oldValue * -1).ToString();
                }
                else
                {
                    var inputNum = 0;
                    int.TryParse(getNum, out inputNum);
                    var selectedText = m_TextBox.SelectedText;
                    if (selectedText.Length > 0) //已选择文本
                    {
                        m_TextBox.Text = m_TextBox.Text.Remove(m_TextBox.SelectionStart, selectedText.Length).Insert(m_TextBox.SelectionStart, getNum);
                    }
                    else if (m_TextBox.Text.Contains(".") || m_TextBox.Text.StartsWith("-")) //包含点或负号位数 不能使用 LastIndexOf(".")  get decimal places in C#
                    {
                        // Digits after a dot or a leading minus are appended as text because
                        // arithmetic would break them: "1." parses to 1, and 1*10+5 gives 15,
                        // while -12*10+3 gives -117.
                        m_TextBox.Text += getNum;
                    }
                    else
                    {
                        // Shifting the parsed value drops leading zeros: "0" then 5 gives "5", and
                        // "12" then 3 gives "123".
                        m_TextBox.Text = (oldValue * 10 + inputNum).ToString();
                    }
                }


                m_TextBox.SelectionStart = m_TextBox.Text.Length;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the last character, like a backspace, then returns focus to the box with the
        /// caret at the end.
        /// </summary>
        private void btnAC_Click(object sender, RoutedEventArgs e)
        {
            if (m_TextBox == null) return;
            if (m_TextBox.Text.Length > 1)
                m_TextBox.Text = m_TextBox.Text.Substring(0, m_TextBox.Text.Length - 1);
            else
                m_TextBox.Text = string.Empty;
            m_TextBox.Focus();

            m_TextBox.SelectionStart = m_TextBox.Text.Length;
        }

        private void btnC_Click(object sender, RoutedEventArgs e)
        {
            if (m_TextBox == null) return;
            m_TextBox.Text = string.Empty;
            m_TextBox.Focus();
        }

        /// <summary>
        /// Must be called before any key has an effect. Calling it again points the pad at another
        /// box.
        /// </summary>
        public void RegisterTextBox(TextBox textBox)
        {
            m_TextBox = textBox;
        }
    }
}
