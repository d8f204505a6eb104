/*
 * Backs the product sales report page. Init builds the view model and hands it GoBack and the
 * owner window. Loaded then passes the grid's rendered height to the view model. The buttons
 * either clear the date range or export the grid after a permission check.
 */
using System.Windows;
using StyleCommon.BaseControls;
using ComBusinessLayer.ServiceHelper;
using DravaTro.ViewModel.RepostManage;
using System.Windows.Navigation;
using DravaTro.ViewModelHelper;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ProductSaleStatisticsReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSaleStatisticsReportView : BaseUserControl
    {
        ProductSaleStatisticsReportViewModel _viewModel;

        public ProductSaleStatisticsReportView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be called before the control loads, or UserControl_Loaded dereferences a null view
        /// model.
        /// </summary>
        public void Init(System.Windows.Window window)
        {
            this.DataContext = _viewModel = new ProductSaleStatisticsReportViewModel(GoBack);
            _viewModel.OwnerWindow = window;
        }

        public void GoBack()
        {
            NavigationService ns = NavigationService.GetNavigationService(this);
            ns.GoBack();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _viewModel.Init(datagrid.ActualHeight);
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }

        private void ExportExcel_Click(object sender, RoutedEventArgs e)
        {
            // An empty grid ends the export before the permission check runs.
            if (datagrid.Items.Count == 0)
                return;

            if (!UserAuthManageHelper.CheckMenuAuth("msmExportExcel", _viewModel.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }
    }
}
