/*
 * Order log dialog: it builds an OrderLogViewModel from a saleid and gives it the window's two
 * close actions, so the view model can end the dialog.
 */
using DravaTro.ViewModel.OrderManage;


using StyleCommon.BaseControls;

using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderLogView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderLogView : BaseWindow
    {
        private OrderLogViewModel viewModel;

        public OrderLogView(string saleid)
        {
            InitializeComponent();

            DataContext = viewModel = new OrderLogViewModel(saleid);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }
    }
}
