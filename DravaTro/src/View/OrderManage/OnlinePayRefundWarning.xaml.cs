/*
 * Dialog shown before refunding an online payment: it builds its view model from the payment name
 * and gives it the window's two close callbacks. Once the window is loaded, it puts focus in
 * yzmTextbox.
 */
using DravaTro.ViewModel.OrderManage;

using Models.DtoModels;


using StyleCommon.BaseControls;

using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OnlinePayRefundWarning.xaml 的交互逻辑
    /// </summary>
    public partial class OnlinePayRefundWarning : BaseWindow
    {
        private OnlinePayRefundWarningModel viewModel;

        public OnlinePayRefundWarning(string payname)
        {
            InitializeComponent();

            DataContext = viewModel = new OnlinePayRefundWarningModel(payname);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus and select-all run in Loaded, so the first typed input replaces any text
            // already there.
            yzmTextbox.Focus();
            yzmTextbox.SelectAll();
        }
    }
}
