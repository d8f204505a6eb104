/*
 * Code-behind for the product sale detail report, following the same pattern as its sibling views.
 * Init creates the view model with GoBack and the owner window and makes it the DataContext, and
 * it must run before Loaded fires. Unlike most sibling views, the Loaded handler passes the whole
 * control's ActualHeight to the view model rather than the grid's height.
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
    /// ProductSaleDetailReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSaleDetailReportView : BaseUserControl
    {
        ProductSaleDetailReportViewModel vm;
        public ProductSaleDetailReportView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = vm = new ProductSaleDetailReportViewModel(GoBack);
            vm.OwnerWindow = window;
        }

        public void GoBack()
        {
            NavigationService.GetNavigationService(this).GoBack();
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        private void btnexport_Click(object sender, RoutedEventArgs e)
        {
            // An empty grid exits at once, so neither the permission check nor the export runs and
            // the user sees nothing happen.
            if (datagrid.Items.Count == 0)
                return;
            //权限检验
            if (!UserAuthManageHelper.CheckMenuAuth("SPXSMXB", this.vm.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }

        private void ProductSaleDetailReportView_OnLoaded(object sender, RoutedEventArgs e)
        {
            vm.Init(base.ActualHeight);
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void btnreset_Click(object sender, RoutedEventArgs e)
        {
            this.starttime.Reset();
            this.endtime.Reset();
        }
    }
}
