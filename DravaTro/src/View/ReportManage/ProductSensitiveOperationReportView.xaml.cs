/*
 * Code-behind for the sensitive product operation report. The view model built in Init gets GoBack
 * so it can leave the page through the navigation service. It also receives the owner window,
 * which is later used when checking export rights.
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
    /// ProductSensitiveOperationReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSensitiveOperationReportView : BaseUserControl
    {
        ProductSensitiveOperationReportViewModel _viewModel;
        public ProductSensitiveOperationReportView()
        {
            this.InitializeComponent();
        }

        public void Init(System.Windows.Window window)
        {
            this.DataContext = _viewModel = new ProductSensitiveOperationReportViewModel(GoBack);
            _viewModel.OwnerWindow = window;
        }

        public void GoBack()
        {
            NavigationService ns = NavigationService.GetNavigationService(this);
            ns.GoBack();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs after layout, so the grid's ActualHeight is its rendered height; Init must
            // already have set _viewModel.
            _viewModel.Init(datagrid.ActualHeight);
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }

        private void ExportExcel_Click(object sender, RoutedEventArgs e)
        {
            // Export needs at least one row and the "msmExportExcel" menu permission, checked in
            // that order.
            if (datagrid.Items.Count == 0)
                return;

            if (!UserAuthManageHelper.CheckMenuAuth("msmExportExcel", _viewModel.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }
    }
}
