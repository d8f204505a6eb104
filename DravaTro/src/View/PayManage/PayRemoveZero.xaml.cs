/*
 * Shows the remove-zero dialog, taking the amount and the amount already removed. The view model
 * gets the close callbacks, and the on-screen keyboard is first tied to the input box. Whenever
 * focus moves to any text box in the window, the keyboard is rebound to that box.
 */
using DravaTro.ViewModel.PayManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// 抹零
    /// </summary>
    public partial class PayRemoveZeroView : BaseWindow
    {
        private PayRemoveZeroViewModel _viewModel;

        /// <summary>
        /// 初始化
        /// </summary>
        public PayRemoveZeroView(decimal amt, decimal hadRemoveAmt)
        {
            InitializeComponent();
            this.DataContext = _viewModel = new PayRemoveZeroViewModel(amt, hadRemoveAmt);
            _viewModel._OkcloseAction = this.BaseOkClose;
            _viewModel._closeAction = this.Close;

            keyboard.RegisterTextBox(txtInput);

            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                txtInput.Focus();
            };
        }

        private void Window_GotFocus(object sender, RoutedEventArgs e)
        {
            //焦点切到其他文本框时，键盘改为该文本框
            if (e.OriginalSource is TextBox)
            {
                // GotFocus bubbles up from child controls, so OriginalSource is the text box that
                // actually received focus, not the window.
                TextBox tx = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(tx);
            }
        }
    }
}
