/*
 * Code-behind for the member commission report page, following the same sequence as the other
 * report pages. Init creates the view model with a go-back callback and the owner window, and
 * Loaded passes the grid height. Reset clears both pickers, and export checks for rows and then
 * for rights.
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
    /// VipRoyaltyReportView.xaml 的交互逻辑
    /// </summary>
    public partial class VipRoyaltyReportView : BaseUserControl
    {
        VipRoyaltyReportViewModel _viewModel;

        public VipRoyaltyReportView()
        {
            this.InitializeComponent();
        }

        public void Init(System.Windows.Window window)
        {
            this.DataContext = _viewModel = new VipRoyaltyReportViewModel(GoBack);
            _viewModel.OwnerWindow = window;
        }

        public void GoBack()
        {
            // Returns to whichever page the hosting navigation service showed before this one.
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
            if (datagrid.Items.Count == 0)
                return;

            // The permission is checked against the owner window stored in Init.
            if (!UserAuthManageHelper.CheckMenuAuth("msmExportExcel", _viewModel.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }
    }
}
