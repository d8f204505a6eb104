/*
 * Order list panel: the host must call Init before the control loads, because Init creates the
 * view model that the Loaded handler then sizes from the grid's rendered height.
 */
using DravaTro.ViewModel.OrderManage;

using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderList.xaml 的交互逻辑
    /// </summary>
    public partial class OrderListView : UserControl
    {
        private OrderListViewModel viewModel;

        public OrderListView()
        {
            InitializeComponent();
        }

        public void Init(Window ownerWindow)
        {
            this.DataContext = viewModel = new OrderListViewModel();
            viewModel.OwnerWindow = ownerWindow;
            // The network query switch is initialised to false, and whatever Init returns becomes
            // the view model's NetworkQueryFlag.
            viewModel.NetworkQueryFlag = ucSwitchBoxNetworkQueryFlag.Init(false);
        }

        private void DataGridMainInfo_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based, so index 0 shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void userControlReportOrderListView_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel.Init(datagrid.ActualHeight);
        }

        private void btnclear_Click(object sender, RoutedEventArgs e)
        {
            // Only the starttime and endtime controls are reset; other query fields keep their
            // values.
            starttime.Reset();
            endtime.Reset();
        }
    }
}
