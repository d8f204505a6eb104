/*
 * Code-behind that wires the product royalty report page to its view model. Init creates the view
 * model with GoBack as a callback, stores the owner window on it and binds it as DataContext.
 * Loading sends the grid's ActualHeight to the view model. Export needs rows in the grid and a
 * passing menu check before ExcelHelper writes it, and reset calls Reset on statrtime and endtime.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DravaTro.ViewModel.RepostManage;
using ComBusinessLayer.ServiceHelper;
using DravaTro.ViewModelHelper;
using StyleCommon.BaseControls;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ProductRoyaltyReport.xaml 的交互逻辑
    /// </summary>
    public partial class ProductRoyaltyReportView : BaseUserControl
    {
        ProductRoyaltyReportViewModel vm;

        public ProductRoyaltyReportView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = vm = new ProductRoyaltyReportViewModel(GoBack);
            vm.OwnerWindow = window;
        }

        public void GoBack()
        {
            // GetNavigationService returns null when the control is not inside a navigation host,
            // so going back works only when the page is hosted in one.
            NavigationService.GetNavigationService(this).GoBack();
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        private void Btnexport_Click(object sender, RoutedEventArgs e)
        {
            if (datagrid.Items.Count == 0)
                return;
            //权限检验
            if (!UserAuthManageHelper.CheckMenuAuth("SPDLXSFXB", this.vm.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }

        private void ProductRoyaltyReportView_OnLoaded(object sender, RoutedEventArgs e)
        {
            vm.Init(datagrid.ActualHeight);
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Btnreset_Click(object sender, RoutedEventArgs e)
        {
            this.statrtime.Reset();
            this.endtime.Reset();
        }
    }
}
