/*
 * Code-behind for the cash register details report page. The view model is created only in Init,
 * along with the owner window and GoBack as its back callback. The Loaded handler then passes the
 * grid's rendered height to the view model. One button exports the grid to Excel after an
 * emptiness and permission check, and the other resets the start and end time inputs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using DravaTro.ViewModel.RepostManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ServiceHelper;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using StyleCommon.ViewHelper;

namespace DravaTro.View.ReportManage
{
    public partial class CashRegisterDetailsReportView : BaseUserControl
    {
        private CashRegisterDetailsReportViewModel vm;

        public CashRegisterDetailsReportView()
        {

            InitializeComponent();
        }

        /// <summary>
        /// vm stays null until Init runs, so the Loaded and export handlers depend on Init having
        /// been called before they fire.
        /// </summary>
        public void Init(Window window)
        {
            DataContext = vm = new CashRegisterDetailsReportViewModel(GoBack);
            vm.OwnerWindow = window;
        }
        public void GoBack()
        {
            // GetNavigationService returns null when the control is not hosted in a navigation
            // container, so this assumes such a host.
            NavigationService.GetNavigationService(this).GoBack();
        }

        #region Events
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // An empty grid has nothing to export, so the handler returns before the permission
            // check is even made.
            if (datagrid.Items.Count == 0)
            {
                return;
            }
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("customreport_urlMenu", vm.OwnerWindow))
                return;
            ComBusinessLayer.ServiceHelper.ExcelHelper.ExportToExcel(datagrid);
        }

        private void CashRegisterDetailsReportView_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualHeight only holds a real value after layout, which is why this call sits in
            // Loaded rather than Init.
            vm.Init(datagrid.ActualHeight);
        }

        #endregion

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }
    }
}
