/*
 * Report page for VIP royalties, shown as a user control. The view model is created only in Init,
 * so Init must run before Loaded fires or the export button is clicked, since both read
 * _ViewModel. Init also passes GoBack, which lets the view model navigate back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using StyleCommon.BaseControls;
using ComBusinessLayer.ServiceHelper;
using DravaTro.ViewModel;
using DravaTro.ViewModelHelper;
using DravaTro.ViewModel.RepostManage;

namespace DravaTro.View.ReportManage
{
    /// <summary>
    /// VipRoyaltyReportView.xaml 的交互逻辑
    /// </summary>
    public partial class VipRoyaltyReportView : BaseUserControl
    {
        VipRoyaltyReportViewModel _ViewModel;

        public VipRoyaltyReportView()
        {
            this.InitializeComponent();
        }

        public void Init(Window window)
        {
            this.DataContext = _ViewModel = new VipRoyaltyReportViewModel(GoBack);
            _ViewModel.OwnerWindow = window;
        }

        public void GoBack()
        {
            // Works only when this control sits inside a navigation host such as a Frame.
            NavigationService ns = NavigationService.GetNavigationService(this);
            ns.GoBack();
        }

        #region 按钮事件

        //导出Excel
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // With an empty grid nothing is exported and the permission check is skipped.
            if (datagrid.Items.Count == 0)
                return;

            // Menu permission code checked against the owner window; a failed check ends the click
            // without exporting.
            if (!UserAuthManageHelper.CheckMenuAuth("105000006", _ViewModel.OwnerWindow))
                return;//菜单权限验证不通过

            ExcelHelper.ExportToExcel(datagrid);
        }

        /// <summary>
        /// 页面第一次加载时，指定DataGrid的高度
        /// </summary>
        private void uc_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the grid's rendered height, which is known only after layout has run, at
            // Loaded.
            _ViewModel.Init(datagrid.ActualHeight);
        }
        #endregion

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            starttime.Reset();
            endtime.Reset();
        }
    }
}
