/*
 * Runs an online payment for payAmt on billNo, optionally with sale details and a barcode already
 * read. The view model does the paying and calls back to confirm, close or refocus. The window
 * adds two things: on load it either starts paying at once or plays a prompt, and Escape cancels
 * unless a payment is in progress.
 */
using DravaTro.ViewModel.PayManage;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PayOnlineView.xaml 的交互逻辑
    /// </summary>
    public partial class PayOnlineView : BaseWindow
    {
        private PayOnlineViewModel _vm;

        public PayOnlineView(decimal payAmt, string billNo, ObservableCollection<t_sale_detail_tmpDto> detailList = null, string payBarcode = "")
        {
            InitializeComponent();
            this.DataContext = _vm = new PayOnlineViewModel(payAmt, billNo, detailList, payBarcode);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);
            _vm._focusAction = new Action(doTxtInputFocus);
            this.Loaded += PayOnlineView_Loaded;
        }
        /// <summary>
        /// 窗体加载后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PayOnlineView_Loaded(object sender, RoutedEventArgs e)
        {
            doTxtInputFocus();
            // When the view model already has a PayCode, payment starts without waiting for input.
            // Otherwise the till waits for a scan and plays the N080 prompt when the register's
            // PayVoiceFlag is "Y".
            if (!string.IsNullOrWhiteSpace(_vm.PayCode))
            {
                _vm.Pay();
            }
            else
            {
                if (CommBusiness.cashRegisterParam.PayVoiceFlag == "Y")
                    PlayVoice.PlayWavFile(PlayVoice.CalleNoBillStatus.N080);
            }
        }
        /// <summary>
        /// 输入焦点
        /// </summary>
        private void doTxtInputFocus()
        {
            txtInput.Focus();
        }
        /// <summary>
        /// 界面上键盘输入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PayOnlineView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape is ignored while IsPaying is set, so a payment already under way cannot
                // be cancelled from the keyboard.
                if (_vm.IsPaying)
                    return;
                _vm.ActionCancel();
            }
        }
    }
}
