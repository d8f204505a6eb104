/*
 * Code-behind for the reservation report page. It wires up a view model that gets GoBack for
 * navigation and the owner window for the export permission check. The reset and export buttons
 * act on the date pickers and the grid directly.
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
    /// ReserveReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ReserveReportView : BaseUserControl
    {
        ReserveReportViewModel _viewModel;

        public ReserveReportView()
        {
            this.InitializeComponent();
        }

        public void Init(System.Windows.Window window)
        {
            this.DataContext = _viewModel = new ReserveReportViewModel(GoBack);
            _viewModel.OwnerWindow = window;
        }

        public void GoBack()
        {
            NavigationService ns = NavigationService.GetNavigationService(this);
            ns.GoBack();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unlike the other report pages, this passes the whole control's height, not the
            // grid's. The value given to the view model therefore includes everything laid out
            // around the grid.
            _viewModel.Init(this.ActualHeight);
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }

        private void ExportExcel_Click(object sender, RoutedEventArgs e)
        {
            // Stops before the permission check when the grid has no rows.
            if (datagrid.Items.Count == 0)
                return;

            if (!UserAuthManageHelper.CheckMenuAuth("msmExportExcel", _viewModel.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }
    }
}
