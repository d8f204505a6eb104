/*
 * Shows a dialog for entering a pay code against a given amount. The view model drives the dialog
 * and reaches back into the window only through the three callbacks set in the constructor, which
 * let it close the window with or without OK and return focus to the input box.
 */
using DravaTro.ViewModel.PayManage;
using StyleCommon.BaseControls;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PayManage
{
    public partial class PayGetPayCodeView : BaseWindow
    {
        private PayGetPayCodeViewModel _viewModel;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="payAmt"></param>
        public PayGetPayCodeView(decimal payAmt)
        {
            InitializeComponent();

            this.DataContext = _viewModel = new PayGetPayCodeViewModel(payAmt);
            _viewModel._OkcloseAction = this.BaseOkClose;
            _viewModel._closeAction = this.Close;
            _viewModel._focusAction = txtInputFocus;

            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                txtInputFocus();
            };
        }
        #region 事件
        /// <summary>
        /// 输入框 获取焦点
        /// </summary>
        private void txtInputFocus()
        {
            txtInput.Focus();
        }
        #endregion

    }
}
