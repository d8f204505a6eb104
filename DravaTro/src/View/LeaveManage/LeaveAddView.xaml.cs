/*
 * Drives the page for putting a customer's items into storage. Init must run before the page is
 * used: it resets the print switch, creates a fresh view model that navigates back when finished,
 * and passes in the owner window. Key presses in the search box ask the view model to refresh the
 * product list, except for arrow keys, which move through the list.
 */
using DravaTro.Update;
using DravaTro.ViewModel.IndexManage;
using DravaTro.ViewModel.LeaveManage;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using System.Printing;
using System.Runtime.Remoting.Channels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace DravaTro.View.LeaveManage
{
    /// <summary>
    /// LeaveAddView.xaml 的交互逻辑
    /// </summary>
    public partial class LeaveAddView : BaseUserControl
    {
        LeaveAddViewModel leaveAddViewModel;
        public LeaveAddView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call discards the previous view model, so re-entering the page starts from a clean
        /// state with printing switched off.
        /// </summary>
        public void Init(Window ownerWindow)
        {
            // The switch is reset before Init(false) so that a value left from an earlier visit
            // cannot carry over into LeavePrintFlag.
            ucSwitchBoxLeavePrintFlag.Reset();
            // GoBack is handed over as a callback, so the view model can leave the page without a
            // reference to the navigation service.
            this.DataContext = leaveAddViewModel = new LeaveAddViewModel(GoBack);
            leaveAddViewModel.OwnerWindow = ownerWindow;
            leaveAddViewModel.LeavePrintFlag = ucSwitchBoxLeavePrintFlag.Init(false);
        }

        public void GoBack()
        {
            // This relies on the page being hosted in a navigation frame with a previous entry;
            // the view model calls it after finishing.
            NavigationService.GetNavigationService(this).GoBack();
        }
        #region 输入-按键监听
        /// <summary>
        /// 输入-按键监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInput_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
                // Up and Down are skipped so that moving the selection does not rebuild the list
                // under the cursor. Any other key refreshes it, but only while the shared search
                // text is non-empty. leaveAddViewModel is null until Init has run.
                switch (e.Key)
                { 
                    case Key.Up: 
                    case Key.Down: 
                        break;
                    default:
                        if (CommBusiness.orderDishesParam.SelectLike != "")
                        { 
                            leaveAddViewModel.RefreshProductList();
                        }
                        break;
                }
        }
        #endregion

        #region 输入-按键监听
        /// <summary>
        /// 输入-按键监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputYHt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        { 
        
        }
        #endregion
    }
}
