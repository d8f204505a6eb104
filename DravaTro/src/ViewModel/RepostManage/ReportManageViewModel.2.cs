/*
 * Opens report pages from the report menu. Every command handler first checks a menu permission
 * keyed by a report name and returns silently when it is missing. Otherwise it builds the matching
 * report view, initialises it with the owner window and hands it to the main view model to
 * display. The ten handlers repeat this same sequence and differ only in the permission key and
 * the view type, and each command property wraps one handler.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.SystemModels;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;

namespace DravaTro.ViewModel.RepostManage
{
    /// <summary>
    /// 报表管理
    /// </summary>
    public class ReportManageViewModel : BaseViewModel
    {

        /// <summary>
        /// A fresh RelayCommand is built on each get with no can-execute delegate, so buttons stay
        /// enabled and the permission check inside the handler is the only gate.
        /// </summary>
        public ICommand OrderDetailCommand
        {
            get { return new RelayCommand(ActionOrderDetailCommand); }
        }
        public ICommand ReserveOrderDetailCommand
        {
            get { return new RelayCommand(ActionReserveOrderDetailCommand); }
        }
        public ICommand ProductSaleDetailCommand
        {
            get { return new RelayCommand(ActionProductSaleDetailCommand); }
        }
        public ICommand ProductSensitiveOperationCommand
        {
            get { return new RelayCommand(ActionProductSensitiveOperationCommand); }
        }
        public ICommand ProductSaleStatisticsCommand
        {
            get { return new RelayCommand(ActionProductSaleStatisticsCommand); }
        }
        public ICommand ProductSalesRankingCommand
        {
            get { return new RelayCommand(ActionProductSalesRankingCommand); }
        }
        public ICommand ShiftRecordCommand
        {
            get { return new RelayCommand(ActionShiftRecordCommand); }
        }
        public ICommand CashRegisterDetailsCommand
        {
            get { return new RelayCommand(ACtionCashRegisterDetailsCommand); }
        }
        public ICommand ProductRoyaltyCommand
        {
            get { return new RelayCommand(ACtionProductRoyaltyCommand); }
        }
        public ICommand VipRoyaltyCommand
        {
            get { return new RelayCommand(ACtionVipRoyaltyCommand); }
        }

        /// <summary>
        /// 点击查看订单报表
        /// </summary>
        public void ActionOrderDetailCommand()
        {
            // The check comes before the view is constructed, so a refused user never causes a
            // report view to be created. This handler is public, unlike the others, so other code
            // can call it directly.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("OrderList"), OwnerWindow))
            {
                return;
            }

            // Init receives OwnerWindow before ShowPage, so the view already has its owner when it
            // is displayed.
            DravaTro.View.ReportManage.OrderListReportView subView = new DravaTro.View.ReportManage.OrderListReportView();
            subView.Init(OwnerWindow);
            // Program.MainViewModel is reached statically, so the main view model has to exist
            // before any of these commands runs.
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 点击预订单报表
        /// </summary>
        private void ActionReserveOrderDetailCommand()
        {
            // The reserve report is opened only after its own permission key passes.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReserveReport"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ReserveReportView subView = new DravaTro.View.ReportManage.ReserveReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }


        /// <summary>
        /// 点击查看产品销售明细表
        /// </summary>
        private void ActionProductSaleDetailCommand()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportProductSaleDetailquery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ProductSaleDetailReportView subView = new DravaTro.View.ReportManage.ProductSaleDetailReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 点击产产品敏感操作报表
        /// </summary>
        private void ActionProductSensitiveOperationCommand()
        {
            // This is the same key the sensitive operation report view model checks on every
            // query. A user passes it here on opening, and again each time that report loads or
            // changes page.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportProductSensitiveOperationQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ProductSensitiveOperationReportView subView = new DravaTro.View.ReportManage.ProductSensitiveOperationReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 点击查看产品销售汇总表
        /// </summary>
        private void ActionProductSaleStatisticsCommand()
        {
            // Each report checks its own key, so permission for one report does not open any
            // other.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportProdcutSaleStatisticsQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ProductSaleStatisticsReportView subView = new DravaTro.View.ReportManage.ProductSaleStatisticsReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 点击查看商品销量排名表
        /// </summary>
        private void ActionProductSalesRankingCommand()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportProductSalesRankingQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ProductSalesRankingView subView = new DravaTro.View.ReportManage.ProductSalesRankingView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 点击查看交班记取报表
        /// </summary>
        private void ActionShiftRecordCommand()
        {
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportShiftRecordQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ShiftRecordReportView subView = new DravaTro.View.ReportManage.ShiftRecordReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 查看POS机交班明细
        /// </summary>
        private void ACtionCashRegisterDetailsCommand()
        {
            // The cash register details page uses a separate key from the shift record report, so
            // access to each is controlled independently.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportCashRegisterDetailsQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.CashRegisterDetailsReportView subView = new DravaTro.View.ReportManage.CashRegisterDetailsReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 产品提成统计
        /// </summary>
        private void ACtionProductRoyaltyCommand()
        {
            // Adding a report means repeating this pattern with a new permission key, command
            // property, handler and view type.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportProductRoyaltyQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.ProductRoyaltyReportView subView = new DravaTro.View.ReportManage.ProductRoyaltyReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

        /// <summary>
        /// 会员提成统计
        /// </summary>
        private void ACtionVipRoyaltyCommand()
        {
            // Member royalty statistics follow the same sequence with their own key and view.
            if (!DravaTro.ViewModelHelper.UserAuthManageHelper.CheckMenuAuth(TextHandle("ReportVipRoyaltyQuery"), OwnerWindow))
            {
                return;
            }

            DravaTro.View.ReportManage.VipRoyaltyReportView subView = new DravaTro.View.ReportManage.VipRoyaltyReportView();
            subView.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(subView);
        }

    }
}
