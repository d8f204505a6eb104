/*
 * Backs the report menu, where each command opens one report page after checking the menu
 * permission code tied to it. Every handler follows the same order: check the permission, create
 * the view, call its Init with OwnerWindow, then pass it to the main view model to display. A
 * denied check therefore returns before any view is built. The class declares no fields of its own
 * and relies on BaseViewModel for OwnerWindow.
 */
using DravaTro.View.ReportManage;
using DravaTro.ViewModelHelper;
using System.Windows.Input;

namespace DravaTro.ViewModel.RepostManage
{
    public class ReportManageViewModel : BaseViewModel
    {
        #region 指令

        /// <summary>
        /// 订单明细报表指令
        /// </summary>
        public ICommand OrderDetailCommand
        {
            // Each getter returns a new RelayCommand bound to one handler with no CanExecute, so
            // every menu entry stays clickable and access is decided inside the handler.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ActionOrderDetailCommand); }
        }

        /// <summary>
        /// 预约单明细报表
        /// </summary>
        public ICommand ReserveOrderDetailCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ReserveOrderDetailActionCommand); }
        }

        /// <summary>
        /// 销售明细报表
        /// </summary>
        public ICommand ProductSaleDetailCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ProductSaleDetailActionCommand); }
        }

        /// <summary>
        /// 敏感操作报表
        /// </summary>
        public ICommand ProductSensitiveOperationCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ProductSensitiveOperationReportActionCommand); }
        }

        /// <summary>
        /// 畅销产品统计报表
        /// </summary>
        public ICommand ProductSaleStatisticsCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ProductSaleStatisticsReportActionCommand); }
        }

        /// <summary>
        /// 畅销产品排行报表
        /// </summary>
        public ICommand ProductSalesRankingCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ProductSalesRankingReportActionCommand); }
        }

        /// <summary>
        /// 交班记录报表
        /// </summary>
        public ICommand ShiftRecordCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ShiftRecordReportActionCommand); }
        }

        /// <summary>
        /// 收银明细
        /// </summary>
        public ICommand CashRegisterDetailsCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(CashRegisterDetailsReportActionCommand); }
        }

        /// <summary>
        /// 商品提成报表
        /// </summary>
        public ICommand ProductRoyaltyCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(ProductRoyaltyReportActionCommand); }
        }


        /// <summary>
        /// 会员提成报表
        /// </summary>
        public ICommand VipRoyaltyCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(VipRoyaltyReportActionCommand); }
        }
        #endregion
        /// <summary>
        /// Nothing to set up, because the command getters build their handlers on demand.
        /// </summary>
        public ReportManageViewModel() { }

        /// <summary>
        /// Public, unlike the other handlers, so it can also be called directly, but it still runs
        /// the permission check first.
        /// </summary>
        public void ActionOrderDetailCommand()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("ORDERLISTRECORD", OwnerWindow))
                return;

            // The view is built only after the check passes, and it gets OwnerWindow through Init
            // before ShowPage so the page already has its owner when shown.
            OrderListReportView window = new OrderListReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 预约单明细报表
        /// </summary>
        private void ReserveOrderDetailActionCommand()
        {
            // When the booking-report code is refused, the handler returns at once and the current
            // page stays on screen.
            if (!UserAuthManageHelper.CheckMenuAuth("RESERVEDETAILRECORD", OwnerWindow))
                return;

            ReserveReportView window = new ReserveReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 销售明细报表
        /// </summary>
        private void ProductSaleDetailActionCommand()
        {
            // Each handler sends its own code string, and that string alone decides whether this
            // sales-detail page can open.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCTSALEDETAILRECORD", OwnerWindow))
                return;

            ProductSaleDetailReportView window = new ProductSaleDetailReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }
         
        /// <summary>
        /// 敏感操作报表
        /// </summary>
        private void ProductSensitiveOperationReportActionCommand()
        {
            // Uses the same code that ProductSensitiveOperationReportViewModel checks before each
            // of its queries, so this one right both opens the page and allows its data to load.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCSSENSITIVEOPERATIONREPORT", OwnerWindow))
                return;

            ProductSensitiveOperationReportView window = new ProductSensitiveOperationReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 畅销产品统计报表
        /// </summary>
        private void ProductSaleStatisticsReportActionCommand()
        {
            // The statistics and ranking best-seller reports use separate codes, so a user may be
            // allowed one without the other.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCTSALESTATISTICSREPORT", OwnerWindow))
                return;

            ProductSaleStatisticsReportView window = new ProductSaleStatisticsReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 畅销产品排行报表
        /// </summary>
        private void ProductSalesRankingReportActionCommand()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCTSALESRANKING", OwnerWindow))
                return;

            ProductSalesRankingView window = new ProductSalesRankingView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 交班记录报表
        /// </summary>
        private void ShiftRecordReportActionCommand()
        {
            // Permission is checked on every click, not cached, so a change in rights takes effect
            // on the next menu selection.
            if (!UserAuthManageHelper.CheckMenuAuth("SHIFTRECORD", OwnerWindow))
                return;

            ShiftRecordReportView window = new ShiftRecordReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 收银明细
        /// </summary>
        private void CashRegisterDetailsReportActionCommand()
        {
            // Same order as the other handlers: a view is created and shown only when
            // CheckMenuAuth returns true.
            if (!UserAuthManageHelper.CheckMenuAuth("CASHREGISTERDETAILS", OwnerWindow))
                return;

            CashRegisterDetailsReportView window = new CashRegisterDetailsReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }

        /// <summary>
        /// 商品提成报表
        /// </summary>
        private void ProductRoyaltyReportActionCommand()
        {
            // Product and member royalty reports are guarded by separate codes and open separate
            // views.
            if (!UserAuthManageHelper.CheckMenuAuth("PRODUCTROYALTYREPORT", OwnerWindow))
                return;

            ProductRoyaltyReportView window = new ProductRoyaltyReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }
        

        /// <summary>
        /// 会员提成报表
        /// </summary>
        private void VipRoyaltyReportActionCommand()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("VIPROYALTYREPORT", OwnerWindow))
                return;

            // Each click builds a new view instance, so no state carries over from an earlier
            // visit to this report.
            VipRoyaltyReportView window = new VipRoyaltyReportView();
            window.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(window);
        }
    }
}
