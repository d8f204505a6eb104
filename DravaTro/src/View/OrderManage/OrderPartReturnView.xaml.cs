/*
 * Partial-refund dialog: the order's sale detail lines and its payment list are both passed to
 * OrderPartReturnViewModel. That view model becomes the DataContext and closes the window through
 * the BaseOkClose and Close delegates set here.
 */
using DravaTro.ViewModel.OrderManage;

using Models.DtoModels;


using StyleCommon.BaseControls;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderPartReturnView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderPartReturnView : BaseWindow
    {
        private OrderPartReturnViewModel viewModel;
        public OrderPartReturnView(ObservableCollection<t_sale_detail_tmpDto> saledetailList, ObservableCollection<t_sale_paywayDto> paylist)
        {
            InitializeComponent();

            DataContext = viewModel = new OrderPartReturnViewModel(saledetailList, paylist);
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }
    }
}
