/*
 * Shows a refund warning dialog for an online payment: the constructor builds the view model from
 * the pay name and hands it two close delegates, and once the window has loaded the input box
 * takes focus.
 */
using Models.DtoModels;
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.OrderManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OnlinePayRefundWarning.xaml 的交互逻辑
    /// </summary>
    public partial class OnlinePayRefundWarning : BaseWindow
    {
        private OnlinePayRefundWarningModel viewModel;
        /// <summary>
        /// 线上支付退款警告
        /// </summary>
        public OnlinePayRefundWarning(string payname)
        {
            InitializeComponent();
            DataContext = viewModel = new OnlinePayRefundWarningModel(payname);
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus comes first and then select-all, so the first keystroke replaces any text
            // already in the box.
            yzmTextbox.Focus();
            yzmTextbox.SelectAll();
        }
    }
}
