/*
 * Hosts the full order return dialog: the payment lines passed in go to the view model, which
 * becomes the window's data context.
 */
using System.Collections.ObjectModel;
using Models.DtoModels;
using StyleCommon;
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.OrderManage;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderAllReturnView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderAllReturnView : BaseWindow
    {
        private OrderAllReturnViewModel viewModel;
        /// <summary>
        /// 全部退单
        /// </summary>
        public OrderAllReturnView(ObservableCollection<t_sale_paywayDto> paylist)
        {
            InitializeComponent();
            DataContext = viewModel = new OrderAllReturnViewModel(paylist);
            // The view model closes the window only through these delegates, one wired to
            // BaseOkClose and one to plain Close, so it does not need to reference the window.
            viewModel._OkcloseAction = new System.Action(BaseOkClose);
            viewModel._closeAction = new System.Action(Close);
        }
    }
}
