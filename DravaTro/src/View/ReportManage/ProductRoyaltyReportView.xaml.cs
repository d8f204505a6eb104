/*
 * Shows the staff commission report in a grid with date filters named statrtime and endtime, a
 * reset button and Excel export. Init creates the view model with GoBack as its back callback and
 * must run before Loaded, whose handler passes the grid's measured height to the view model.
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
    /// ProductRoyaltyReportView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductRoyaltyReportView : BaseUserControl
    {
        private ProductRoyaltyReportViewModel model;

        public ProductRoyaltyReportView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = model = new ProductRoyaltyReportViewModel(new System.Action(GoBack));
            model.OwnerWindow = window;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // An empty grid stops the export before any permission prompt; a failed permission
            // check also ends it without export.
            if (this.datagrid.Items.Count == 0)
                return;

            if (UserAuthManageHelper.CheckMenuAuth("导出excell", this.model.OwnerWindow) == false)
                return;

            ExcelHelper.ExportToExcel(this.datagrid);
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualHeight is only measured after layout, which is why this waits for Loaded.
            model.Init(this.datagrid.ActualHeight);
        }

        /// <summary>
        /// 重置检索条件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            statrtime.Reset();
            endtime.Reset();
        }

        public void GoBack()
        {
            // Works only when the control is hosted by a navigation container.
            var navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }
    }
}
