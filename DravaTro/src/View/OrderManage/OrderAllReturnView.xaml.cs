/*
 * Full-refund dialog: the order's payment list goes straight to OrderAllReturnViewModel, which
 * becomes the DataContext.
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
    /// OrderAllReturnView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderAllReturnView : BaseWindow
    {
        private OrderAllReturnViewModel viewModel;
        public OrderAllReturnView(ObservableCollection<t_sale_paywayDto> paylist)
        {
            InitializeComponent();

            DataContext = viewModel = new OrderAllReturnViewModel(paylist);
            // These delegates let the view model end the dialog through BaseOkClose or Close.
            viewModel._OkcloseAction = BaseOkClose;
            viewModel._closeAction = Close;
        }
    }
}
