/*
 * Four menu commands each open a different page through Program.MainViewModel.ShowPage and then
 * close this menu with BaseClose. The parameter, print and leave commands first call
 * UserAuthManageHelper.CheckMenuAuth with a menu code and do nothing if it fails. The sales
 * summary command has no such check. The sales summary and leave views get Init with the main
 * owner window before they are shown.
 */
using DravaTro.View.ParamSetManage;
using DravaTro.View.PrintManage;
using DravaTro.ViewModelHelper;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using DravaTro.View.HandOverManage;
using DravaTro.View.PrintManage;
using DravaTro.View.LeaveManage;

namespace DravaTro.ViewModel.ParamSetManage
{
    /// <summary>
    /// 更多设置类
    /// </summary>
    public class MoreSetViewModel : BaseViewModel
    {
        /// <summary>
        /// 销售汇总
        /// </summary>
        public ICommand SaleCountCommand
        {
            get
            {
                // Each read of the property builds a new RelayCommand around the handler, so two
                // reads give different command objects; the other three commands follow the same
                // pattern.
                return new RelayCommand(SaleCountCommandProcess);
            }
        }
        /// <summary>
        /// 参数设置
        /// </summary>
        public ICommand ParamSetCommand
        {
            get
            {
                return new RelayCommand(ParamSetCommandProcess);
            }
        }
        /// <summary>
        /// 打印设置
        /// </summary>
        public ICommand PrintSetCommand
        {
            get
            {
                return new RelayCommand(PrintSetCommandProcess);
            }
        }
        /// <summary>
        /// 离柜
        /// </summary>
        public ICommand LeaveCommand
        {
            get
            {
                return new RelayCommand(LeaveCommandProcess);
            }
        }

        /// <summary>
        /// 销售汇总处理
        /// </summary>
        private void SaleCountCommandProcess()
        {
            // Unlike the other three handlers, this one opens its page without calling
            // CheckMenuAuth.
            BusinessSummaryManageView businessSummaryManage = new BusinessSummaryManageView();
            // Init receives the main owner window before the view is handed to ShowPage; the
            // settings and print views below are shown without this call.
            businessSummaryManage.Init(Program.MainViewModel.OwnerWindow);
            Program.MainViewModel.ShowPage(businessSummaryManage);
            // BaseClose runs only after ShowPage, so this menu closes once the target page has
            // been handed over.
            this.BaseClose();
        }

        /// <summary>
        /// 参数设置处理
        /// </summary>
        private void ParamSetCommandProcess()
        {
            // When CheckMenuAuth returns false for SET_PARAM the handler returns early: no page is
            // created and this menu stays open.
            if (!UserAuthManageHelper.CheckMenuAuth("SET_PARAM", Program.MainViewModel.OwnerWindow))
            {
                return;
            }
            SettingView SettingV = new SettingView();
            Program.MainViewModel.ShowPage(SettingV);
            this.BaseClose();
        }

        /// <summary>
        /// 打印设置处理
        /// </summary>
        private void PrintSetCommandProcess()
        {
            // Same guard as the parameter command, using the ZJ_PRINT_SET code; on failure neither
            // ShowPage nor BaseClose runs.
            if (!UserAuthManageHelper.CheckMenuAuth("ZJ_PRINT_SET", Program.MainViewModel.OwnerWindow))
            {
                return;
            }
            PrintManageView printManage = new PrintManageView();
            Program.MainViewModel.ShowPage(printManage);
            this.BaseClose();
        }
        /// <summary>
        /// 离柜处理
        /// </summary>
        private void LeaveCommandProcess()
        {
            // Same guard with the LIGUI_TOUCH code; the view is only built after the check passes.
            if (!UserAuthManageHelper.CheckMenuAuth("LIGUI_TOUCH", Program.MainViewModel.OwnerWindow))
            {
                return;
            }
            LeaveManageView leaveManage = new LeaveManageView();
            leaveManage.Init(Program.MainViewModel.OwnerWindow);

            Program.MainViewModel.ShowPage(leaveManage);
            this.BaseClose();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MoreSetViewModel()
            : base()
        {
            // WinTitle is assigned the MORE_SET key string as is.
            WinTitle = "MORE_SET";
        }
    }
}
