/*
 * Shows the product sale detail report in a grid with date filters, a reset button and Excel
 * export. Init must be called first, since it sets the model field that the Loaded handler uses
 * and the owner window that the export permission check needs.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.ServiceHelper;
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.RepostManage;
using System.Windows.Navigation;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ProductSaleDetailReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSaleDetailReportView : BaseUserControl
    {
        private ProductSaleDetailReportViewModel model;

        public ProductSaleDetailReportView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = model = new ProductSaleDetailReportViewModel(new System.Action(GoBack));
            model.OwnerWindow = window;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // With no rows the export is skipped before the permission check; without permission
            // it ends silently.
            if (this.datagrid.Items.Count == 0)
                return;

            if (UserAuthManageHelper.CheckMenuAuth("导出excell", this.model.OwnerWindow) == false)
                return;

            ExcelHelper.ExportToExcel(this.datagrid);
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the whole control's measured height, not the grid's; the value is only set
            // once layout has run, hence the Loaded event.
            model.Init(this.ActualHeight);
        }

        /// <summary>
        /// 重置检索条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }

        public void GoBack()
        {
            // GetNavigationService returns null when no navigation host holds this control.
            var navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }
    }
}
