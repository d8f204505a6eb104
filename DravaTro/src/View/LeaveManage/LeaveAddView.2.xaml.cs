/*
 * Page for entering a held order. Init resets the print switch, creates the view model with GoBack
 * as its way out of the page, gives it the owner window and copies the switch's starting value
 * into LeavePrintFlag. Each key release in the search box refreshes the product list, except Up
 * and Down, but only while CommBusiness.orderDishesParam.SelectLike is not Collapsed.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ServiceBusiness;
using log4net;
using Models;
using Models.DtoModels;
using Models.DtoModels.ModelTemp;
using DravaTro.ViewModel.LeaveManage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using StyleCommon.ModelDialog;
using StyleCommon.BaseControls;
using StyleCommon.CommControls;
using StyleCommon.CommControls.KeyBoard;

namespace DravaTro.View.LeaveManage
{
    /// <summary>
    /// LeaveAddView.xaml 的交互逻辑
    /// </summary>

    public partial class LeaveAddView : BaseUserControl
    {
        LeaveAddViewModel _ViewModel;

        public LeaveAddView()
        {
            InitializeComponent();
        }


        /// <summary>
        /// 绑定窗体
        /// </summary>
        /// <param name="ownerWindow"></param>
        public void Init(Window ownerWindow)
        {
            //初始化开关
            ucSwitchBoxLeavePrintFlag.Reset();
     
            // GoBack is passed in as a callback, so the view model can leave the page through this
            // control's navigation service.
            this.DataContext = _ViewModel = new LeaveAddViewModel(GoBack);
            _ViewModel.OwnerWindow = ownerWindow;
            // Reset runs before Init reads the switch, so LeavePrintFlag starts from the value
            // Init returns after the reset.
            _ViewModel.LeavePrintFlag = this.ucSwitchBoxLeavePrintFlag.Init();
        }


        public void GoBack()
        {
            // Needs the control to be inside a navigation host that has a back entry; outside such
            // a host GetNavigationService returns null.
            NavigationService.GetNavigationService(this).GoBack();
        }
        #region 搜索菜品
        private void txtInputBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Up and Down are skipped so that moving through the list does not trigger a
                // refresh.
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    if (CommBusiness.orderDishesParam.SelectLike != System.Windows.Visibility.Collapsed)
                    {
                        _ViewModel.RefreshProductList();
                    }
                    break;
            }

        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #endregion
    }
}
