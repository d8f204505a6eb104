/*
 * An on-screen number pad that edits the TextBox passed to RegisterTextBox and does nothing until
 * one is registered. Btn_Click reads the clicked button's Content as a digit, "." or "-", and the
 * two clear handlers delete either the last character or all the text.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace StyleCommon.CommControls
{
  /// <summary>
  /// Interaction logic for NumberKeyBoard.xaml
  /// </summary>
  public partial class NumberKeyBoard : UserControl
  {
    private TextBox? txtSlott;

    public NumberKeyBoard()
    {
      InitializeComponent();
    }

    private void Btn_Click(object sender, RoutedEventArgs e)
    {
      var clickedButton = (Button)sender;
      if (clickedButton == null)
        return;
      if (txtSlott == null)
        return;
      try
      {
        var xValue = clickedButton.Content.ToString();
        decimal xVal = 0;
        // When all the text is selected, including empty text, xVal stays 0 and the next key
        // replaces the text: with "45" selected, "7" gives "7".
        var isSelection = txtSlott.SelectionLength == txtSlott.Text.Length;
        if (!isSelection)
          decimal.TryParse(txtSlott.Text, out xVal);
        if (xValue.ToString().Contains('.'))
        {
          if (txtSlott.Text.Contains('.'))
            return;
          txtSlott.Text = txtSlott.Text.Trim() + ".";
        }
        else if (xValue.ToString().Contains('-'))
        {
          if (txtSlott.Text.Contains('-'))
            return;
          // "12" becomes "-12"; text already holding "-" is left as it is.
          txtSlott.Text = (xVal * -1).ToString();
        }
        else
        {
          int i = 0;
          int.TryParse(xValue, out i);
          var selectedtext = txtSlott.SelectedText;
          if (selectedtext.Length > 1)
            txtSlott.SelectedText = xValue;
          else
          {
            // Text with a decimal point or a leading zero gets the digit appended as a character.
            // Otherwise the value is recomputed as a number: "-12" and then "3" gives -12*10 - 3 =
            // "-123".
            if (txtSlott.Text.Contains(".") || txtSlott.Text.StartsWith("0"))
              txtSlott.Text = txtSlott.Text + xValue;
            else
              txtSlott.Text = (xVal * 10 + (xVal < 0 ? -i : i)).ToString();
          }
        }
        // Puts the caret at the end after every edit.
        txtSlott.SelectionStart = txtSlott.Text.Length;
      }
      catch
      {
      }
    }

    private void Clear_Click(object sender, RoutedEventArgs e)
    {
      if (txtSlott == null)
        return;
      // Works as backspace: a one-character text becomes empty, and the caret returns to the end.
      if (txtSlott.Text.Length > 1)
        txtSlott.Text = txtSlott.Text.Substring(0, txtSlott.Text.Length - 1);
      else
        txtSlott.Text = string.Empty;
      txtSlott.Focus();
      txtSlott.SelectionStart = txtSlott.Text.Length;
    }

    private void Clear_Click2(object sender, RoutedEventArgs e)
    {
      if (txtSlott == null)
        return;
      txtSlott.Text = string.Empty;
      txtSlott.Focus();
    }

    public void RegisterTextBox(TextBox textBox)
    {
      txtSlott = textBox;
    }
  }
}
