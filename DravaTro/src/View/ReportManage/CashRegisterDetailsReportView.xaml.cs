/*
 * Shows the cash-register detail report in a grid with start and end date filters, a reset button
 * and Excel export. Init must come first: it creates the view model with GoBack as its back
 * callback and sets the owner window used by the export permission check.
 */
using DravaTro.ViewModel.RepostManage;
using ComBusinessLayer.ServiceHelper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using StyleCommon.BaseControls;
using ComBusinessLayer.BaseBusiness;
using Models.DtoModels;
using DravaTro.ViewModelHelper;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// CashRegisterDetailsReportView.xaml 的交互逻辑
    /// </summary>
    public partial class CashRegisterDetailsReportView : BaseUserControl
    {
        private CashRegisterDetailsReportViewModel model;

        public CashRegisterDetailsReportView()
        {
            InitializeComponent();
        }



        public void Init(Window window)
        {
            this.DataContext = model = new CashRegisterDetailsReportViewModel(new System.Action(GoBack));
            model.OwnerWindow = window;
        }

        /// <summary>
        /// Wired to the control's Loaded event because ActualHeight is only measured after layout
        /// and is 0 before it.
        /// </summary>
        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            model.Init(this.datagrid.ActualHeight);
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

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Export ends silently when the grid has no rows or when the permission check for the
            // owner window fails.
            if (this.datagrid.Items.Count == 0)
                return;

            if (UserAuthManageHelper.CheckMenuAuth("导出excell", this.model.OwnerWindow) == false)
                return;

            ExcelHelper.ExportToExcel(this.datagrid);
        }


        public void GoBack()
        {
            // Needs the control to sit inside a navigation host such as a Frame;
            // GetNavigationService returns null otherwise.
            var navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }
    }
}
