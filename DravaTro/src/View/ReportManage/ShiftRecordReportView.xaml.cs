/*
 * Code-behind for the shift record report page. Its view model is held in the public field vm and
 * is built in Init with GoBack and the owner window. Once the control has loaded, it is
 * initialised with the grid height.
 */
using System.Windows;
using StyleCommon.BaseControls;
using ComBusinessLayer.ServiceHelper;
using System.Windows.Navigation;
using DravaTro.ViewModel.RepostManage;
using DravaTro.ViewModelHelper;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ShiftRecordReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ShiftRecordReportView : BaseUserControl
    {
        public ShiftRecordReportViewModel vm;

        public ShiftRecordReportView()
        {
            this.InitializeComponent();
        }

        public void Init(System.Windows.Window window)
        {
            this.DataContext = this.vm = new ShiftRecordReportViewModel(GoBack);
            vm.OwnerWindow = window;

        }

        public void GoBack()
        {
            NavigationService ns = NavigationService.GetNavigationService(this);
            ns.GoBack();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires after layout, so ActualHeight reflects the rendered grid; calling this
            // before Init would throw on a null vm.
            vm.Init(datagrid.ActualHeight);
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }

        private void ExportExcel_Click(object sender, RoutedEventArgs e)
        {
            // No rows means no export and no permission check.
            if (datagrid.Items.Count == 0)
                return;

            if (!UserAuthManageHelper.CheckMenuAuth("msmExportExcel", vm.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }
    }
}
