/*
 * Code-behind for the sold-out management page. Both the on-screen keyboard and the input box
 * refresh the view model's product list. The view model calls back to navigate back and to show
 * the product list's last page. Init must run before any key or keyboard event, because the
 * handlers use _viewModel and only Init sets it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Models.ConstModels;
using DravaTro.ViewModelHelper;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// SellOutManageView.xaml 的交互逻辑
    /// </summary>
    public partial class SellOutManageView : BaseUserControl
    {
        private SellOutManageViewModel _viewModel;

        public SellOutManageView()
        {
            InitializeComponent();

            // The keyboard types into txtInput. Each of its button clicks refreshes the list, and
            // its close button hides the popup.
            keyboard.RegisterTextBox(txtInput);
            keyboard.ButtonClick += KeyboardButtonClick;
            keyboard.CloseButtonClick += keyboard_closeKeyboardCtl;
        }

        private void keyboard_closeKeyboardCtl()
        {
            _viewModel.ShowKbPopup = false;
            this.popKeyboard.IsOpen = false;
        }

        public void KeyboardButtonClick()
        {
            _viewModel.RefreshProductList();
        }
       
        private void UCTableProductList_DetailShowLastPage()
        {
            ucTableProducts.ShowLastPage();
        }
        public void Init(Window ownerWindow)
        {
            // GoBack is passed as a delegate, so the view model can leave the page without a
            // reference to it.
            this.DataContext = _viewModel = new SellOutManageViewModel(new Action(GoBack), null);
            _viewModel.OwnerWindow = ownerWindow;
            _viewModel._actDetailShowLastPage = new Action(UCTableProductList_DetailShowLastPage);
        }

        public void GoBack()
        {
            NavigationService navigationService = NavigationService.GetNavigationService(this);
            navigationService.GoBack();
            
        }
        #region st
       
        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Up or Down is ignored. Every other key released, typed characters
            // included, refreshes the list.
            switch (e.Key)
            {
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    _viewModel.RefreshProductList();
                    break;
            }
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string code = _viewModel.InputCode.Trim();
                // Marked handled so Return goes no further than this handler.
                e.Handled = true;

                _viewModel.RefreshProductList();
            }
        }
        #endregion st

        private void lbProduct_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
