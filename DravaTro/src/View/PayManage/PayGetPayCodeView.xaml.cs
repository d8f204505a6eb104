/*
 * Opens a dialog that collects a payment code for payAmt. The view model drives the payment and
 * calls back through three actions to confirm, close or refocus txtInput, which also gets focus as
 * soon as the window loads.
 */
using DravaTro.ViewModel.PayManage;
using StyleCommon.BaseControls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.PayManage
{
    /// <summary>
    /// PayGetPayCodeView.xaml 的交互逻辑
    /// </summary>
    public partial class PayGetPayCodeView : BaseWindow
    {
        private PayGetPayCodeViewModel _vm;

        public PayGetPayCodeView(decimal payAmt)
        {
            InitializeComponent();
            this.DataContext = _vm = new PayGetPayCodeViewModel(payAmt);
            _vm._OkcloseAction = new Action(base.BaseOkClose);
            _vm._closeAction = new Action(this.Close);
            _vm._focusAction = new Action(doTxtInputFocus);

            this.Loaded += PayGetPayCodeView_Loaded;
        }

        void PayGetPayCodeView_Loaded(object sender, RoutedEventArgs e)
        {
            doTxtInputFocus();
        }
        /// <summary>
        /// 输入焦点
        /// </summary>
        private void doTxtInputFocus()
        {
            // Focus only, without selecting, so any text already in the box is kept.
            txtInput.Focus();
        }
    }
}
