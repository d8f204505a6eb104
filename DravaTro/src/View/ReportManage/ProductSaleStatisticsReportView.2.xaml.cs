/*
 * Code-behind for the product sale statistics report page. Init creates the view model with GoBack
 * as its back-navigation callback, records the owner window and sets the view model as
 * DataContext. The Loaded handler then hands the grid's height to the view model. The export and
 * reset buttons work only on the grid and the two time controls.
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
    /// ProductSaleStatisticsReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSaleStatisticsReportView : BaseUserControl
    {
        ProductSaleStatisticsReportViewModel vm;

        public ProductSaleStatisticsReportView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = vm = new ProductSaleStatisticsReportViewModel(GoBack);
            vm.OwnerWindow = window;
        }

        public void GoBack()
        {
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
            if (!UserAuthManageHelper.CheckMenuAuth("SPXSTJB", this.vm.OwnerWindow))
                return;

            ExcelHelper.ExportToExcel(datagrid);
        }

        private void ProductSaleStatisticsReportView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // This is handled on Loaded because ActualHeight stays zero until layout has run, so
            // calling it earlier would pass 0.
            vm.Init(datagrid.ActualHeight);
        }

        /// <summary>
        /// 重置
        /// </summary>
        private void Btnreset_Click(object sender, RoutedEventArgs e)
        {
            this.starttime.Reset();
            this.endtime.Reset();
        }
    }
}
