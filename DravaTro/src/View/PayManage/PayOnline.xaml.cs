/*
 * Runs an online payment dialog for an amount and bill number, optionally with detail lines and a
 * first scanned pay code. The view model gets callbacks to close the window and to refocus the
 * input box. On load the input box is focused and, if the view model already holds a pay code,
 * payment starts at once without further input. Escape cancels through the view model, except
 * while a payment is in progress.
 */
using DravaTro.ViewModel.PayManage;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.View.PayManage
{
    public partial class PayOnlineView : BaseWindow
    {
        private PayOnlineViewModel _viewModel;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="payAmt"></param>
        /// <param name="billNo"></param>
        /// <param name="payBarcode">首次扫描的枪号</param>
        public PayOnlineView(decimal payAmt, string billNo, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> detailList = null, string payBarcode = "")
        {
            InitializeComponent();
            this.DataContext = _viewModel = new PayOnlineViewModel(payAmt, billNo, detailList, payBarcode);
            _viewModel._OkcloseAction = this.BaseOkClose;
            _viewModel._closeAction = this.Close;
            _viewModel._focusAction = txtInputFocus;

            //已传入付款码则立即开始付款
            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                txtInputFocus();
                // IsNullOrWhiteSpace treats null, empty and blank PayCode alike, so in those cases
                // the dialog simply waits for input.
                if (!string.IsNullOrWhiteSpace(_viewModel.PayCode))
                {
                    _viewModel.Pay();
                }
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

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // While IsPaying is true, Escape is ignored, so a payment in progress cannot be
                // cancelled from the keyboard.
                if (_viewModel.IsPaying)
                {
                    return;
                }
                _viewModel.ActionCancel();
            }
        }
        #endregion
    }
}
