/*
 * Shows the order list report in a grid with date filters, a reset button and Excel export. Init
 * has to run before the control loads, because the Loaded handler calls into the view model it
 * creates. Init also sets the owner window that the export permission check needs.
 */
using DravaTro.ViewModel.RepostManage;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using DravaTro.ViewModelHelper;
using System.Data.OleDb;
using ComBusinessLayer.ServiceHelper;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// OrderListReportView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderListReportView : BaseUserControl
    {
        private OrderListReportViewModel model;

        public OrderListReportView()
        {
            InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = model = new OrderListReportViewModel(new System.Action(GoBack));
            model.OwnerWindow = window;
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, once layout has given the grid its real height, and hands that
            // height to the view model.
            model.Init(this.datagrid.ActualHeight);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Nothing happens for an empty grid; otherwise export goes ahead only after the
            // permission check for the owner window passes.
            if (this.datagrid.Items.Count == 0)
                return;

            if (UserAuthManageHelper.CheckMenuAuth("导出excell", this.model.OwnerWindow) == false)
                return;

            ExcelHelper.ExportToExcel(this.datagrid);
        }

        /// <summary>
        /// 检索条件清空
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
            // GetNavigationService returns null unless the control is hosted in a navigation
            // container.
            var navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }
    }
}
