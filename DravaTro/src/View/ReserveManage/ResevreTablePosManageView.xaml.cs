/*
 * Hosts the reservation dish-picking screen: typing in the input box or on the on-screen keyboard
 * makes the view model refresh the product list from the current code. The constructor hooks the
 * keyboard handlers but the model field is only set in Init, so Init must run before any key or
 * keyboard event. Init also passes GoBack and ShowLastPage as callbacks, so the view model can
 * navigate back and move the product list control to its last page.
 */
using DravaTro.ViewModel.Resevre;
using Models.DtoModels;
using StyleCommon.BaseControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;

namespace DravaTro.View.ReserveManage
{
    /// <summary>
    /// ResevreTablePosManageView.xaml 的交互逻辑
    /// </summary>
    public partial class ResevreTablePosManageView : BaseUserControl
    {
        private ResevrePosManageViewModel model;

        public ResevreTablePosManageView()
        {
            InitializeComponent();

            //注册键盘
            keyboard.RegisterTextBox(txtInput);
            keyboard.ButtonClick += KeyboardButtonClick;
            keyboard.CloseButtonClick += keyboard_CloseButtonClick;
        }

        /// <summary>
        /// Clears the view model's ShowKbPopup flag as well as closing the popup, so the bound
        /// state matches what is shown.
        /// </summary>
        private void keyboard_CloseButtonClick()
        {
            model.ShowKbPopup = false;
            popKeyboard.IsOpen = false;
        }

        /// <summary>
        /// 自定义键盘按下之后要刷新数据
        /// </summary>
        public void KeyboardButtonClick()
        {
            model.RefreshProductList();
        }

        /// <summary>
        /// 显示最后的商品页签
        /// </summary>
        private void ShowLastPage()
        {
            ucTableProducts.ShowLastPage();
        }

        public void Init(Window ownerWindow, DelegateTableOrderSuccess successAction, List<t_sale_detail_tmpDto> t_sale_detaillist)
        {
            this.DataContext = model =
                new ResevrePosManageViewModel(
                    new System.Action(GoBack), successAction, t_sale_detaillist);
            model.OwnerWindow = ownerWindow;
            model._actDetailShowLastPage = new System.Action(ShowLastPage);
        }

        public void GoBack()
        {
            var navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
        }

        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Up and Down are left out so arrow keys do not trigger a refresh; any other released
            // key re-filters with the current input.
            switch (e.Key)
            {
                case Key.Up:
                case Key.Down:
                    return;
            }

            //设置输入项目
            model.RefreshProductList();
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            // Enter empties the input code and marks the key handled before refreshing, so the
            // refresh runs with an empty code.
            model.InputCode = "";
            e.Handled = true;
            model.RefreshProductList();
        }
    }
}
