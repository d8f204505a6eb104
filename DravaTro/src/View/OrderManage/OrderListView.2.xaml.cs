/*
 * User control for the order list. Init must run before the control loads. Init creates the view
 * model and stores the owner window, and the Loaded handler passes the grid's rendered height to
 * the view model's Init. Rows get a 1-based number header, and a button resets both date pickers.
 */
using DravaTro.ViewModel.OrderManage;
using System.Windows;
using System.Windows.Controls;

namespace DravaTro.View.OrderManage
{
    /// <summary>
    /// OrderListView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderListView : UserControl
    {
        OrderListViewModel _vm;
        public OrderListView()
        {
            InitializeComponent();
        }
/// <summary>
/// 初始化加载数据(回到首页刷新数据)
/// </summary>
        public void Init(Window ownerWindow)
        {
            // Each call replaces the view model, so the bindings are rebuilt with fresh data.
            DataContext = _vm = new OrderListViewModel();

            _vm.OwnerWindow = ownerWindow;
        }

        #region 添加序号
        private void datagrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This depends on Init having set _vm beforehand. ActualHeight is only meaningful once
            // layout has run.
            _vm.Init(datagrid.ActualHeight);
        }

        /// <summary>
        /// 清空选择的时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EmptyTime_Click(object sender, RoutedEventArgs e)
        {
            this.starttime.Reset();
            this.endtime.Reset();
        }
    }
}
