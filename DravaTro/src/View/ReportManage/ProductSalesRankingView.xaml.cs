/*
 * Shows the product sales ranking in a grid with date filters, a reset button and Excel export.
 * Init builds the view model with GoBack as its back callback and sets the owner window for the
 * permission check; it has to run before Loaded, which passes the grid's measured height to the
 * view model.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.ServiceHelper;
using Models.DtoModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DravaTro.ViewModel.RepostManage;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// ProductSalesRankingView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSalesRankingView : BaseUserControl
    {
        private ProductSalesRankingViewModel model;

        public ProductSalesRankingView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = model = new ProductSalesRankingViewModel(new System.Action(GoBack));
            model.OwnerWindow = window;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Export needs at least one row and a passed permission check for the owner window;
            // otherwise it returns without a message from this code.
            if (this.datagrid.Items.Count == 0)
                return;

            if (UserAuthManageHelper.CheckMenuAuth("导出excell", this.model.OwnerWindow) == false)
                return;

            ExcelHelper.ExportToExcel(this.datagrid);
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid's ActualHeight is only valid after layout, so it is read on Loaded.
            model.Init(this.datagrid.ActualHeight);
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
            // Requires a navigation host such as a Frame; without one the service lookup gives
            // null.
            var navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }
    }
}
