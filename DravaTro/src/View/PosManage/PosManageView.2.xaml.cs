/*
 * Code-behind for a point-of-sale screen that links an on-screen keyboard to the input box, builds
 * the view model in Init and passes typed or scanned codes to it. Key presses refresh the product
 * list. Return starts payment when the box is empty, or sends the code to the barcode handler. A
 * timer pulls focus back to the input box every three seconds. Init must run before any key
 * handler, because only Init sets viewModel.
 */
using DravaTro.ViewModel.PosManage;
using ComBusinessLayer.BaseBusiness;
using log4net;
using StyleCommon.CommControls;
using StyleCommon.CommControls.KeyBoard;
using StyleCommon.BaseControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// PosManageView.xaml 的交互逻辑
    /// </summary>
    public partial class PosManageView : BaseUserControl
    {
        private PosManageViewModel viewModel;
        public DispatcherTimer focusTimer = new DispatcherTimer();
        public PosManageView()
        {
            InitializeComponent();
            keyboard.RegisterTextBox(txtInput);
            keyboard.ButtonClick += new ALLKeyBoard.KeyboardAllButtonClickHander(KeyboardButtonClick);
            keyboard.CloseButtonClick += new ALLKeyBoard.closeKeyboardAllCtlHander(CloseKeyboard_Click);
            focusTimer.Tick += new EventHandler(aggressiveFocus);
            focusTimer.Interval = new TimeSpan(0, 0, 3);
            // The timer already ticks before Loaded. Unloaded stops it and Loaded restarts it, so
            // focus-pulling pauses while the control is off screen.
            focusTimer.Start();
            this.Loaded += (s, e) => focusTimer.Start();
            this.Unloaded += (s, e) => focusTimer.Stop();
        }

        private void aggressiveFocus(object sender, EventArgs e)
        {
            // Any exception from Focus is swallowed, so a failed tick never escapes the timer.
            try
            {
                if (!txtInput.IsFocused)
                {
                    txtInput.Focus();
                }
            }
            catch
            {

            }
        }

        private void ActDetailShowLastPage()
        {
            this.ucTableProducts.ShowLastPage();
        }


        public void Init(Window ownerWindow)
        {
            // A value of 2 uses the button-style list; any other value uses the pad style.
            if (CommBusiness.orderDishesParam.ProductShowType == 2) //选择显示品种
            {
                this.lbProduct.Style = (Style)this.FindResource("ListBoxButton");
            }
            else
            {
                this.lbProduct.Style = (Style)this.FindResource("ListboxPad");
            }
            this.DataContext = viewModel = new PosManageViewModel(GoBack, null);
            viewModel.OwnerWindow = ownerWindow;
            // Lets the view model move the product table to its last page.
            viewModel._actDetailShowLastPage = ActDetailShowLastPage;
            // When this flag is 1, the plain pay button is replaced by the online pay button,
            // which matches the Return handling below.
            if (CommBusiness.cashRegisterParam.KcOnlyApplyWeChat == 1)
            {
                //二维码扫描为微信领域
                btnPay.Visibility = Visibility.Collapsed;
                btnOnlinePay.Visibility = Visibility.Visible;
            }
        }


        public void GoBack()
        {
            NavigationService.GetNavigationService(this).GoBack();
        }

        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                // Arrow keys are ignored so that moving through the list does not rebuild it.
                case Key.Up: break;
                case Key.Down: break;
                default://勾选选菜时不刷新菜品
                    if (CommBusiness.orderDishesParam.SelectLike != 1)
                    {
                        this.viewModel.RefreshProductList();
                    }
                    break;
            }
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                string inputcode = this.viewModel.InputCode.Trim();
                // An empty Return starts payment only if at least one detail line exists;
                // otherwise it does nothing.
                if (string.IsNullOrWhiteSpace(inputcode))
                {
                    if (this.viewModel.DetailList.Count() > 0)
                    {
                        if (CommBusiness.cashRegisterParam.KcOnlyApplyWeChat == 1)
                        {
                            //二维码扫描为微信领域
                            this.viewModel.ActionOnlinePay();
                            return;
                        }
                        this.viewModel.ActionPay();
                    }
                    return;
                }
                // The box is cleared before the code is processed, ready for the next scan, and
                // Handled keeps Return from reaching other handlers.
                this.viewModel.InputCode = "";
                e.Handled = true;
                this.viewModel.CalulateBarcode(inputcode);
                // Here the refresh is skipped only for SelectLike 3, while key-up skips it for 1.
                if (CommBusiness.orderDishesParam.SelectLike != 3)
                {//勾选选菜
                    this.viewModel.RefreshProductList();
                }
            }
        }

        private void PosManageViewLoadedHandler(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
            txtInput.SelectAll();
        }

        private void CloseKeyboard_Click()
        {
            this.viewModel.ShowKbPopup = false;
            this.popKeyboard.IsOpen = false;
        }

        /// <summary>
        /// Every on-screen key click refreshes the list, whatever SelectLike holds.
        /// </summary>
        public void KeyboardButtonClick()
        {
            this.viewModel.RefreshProductList();
        }
    }
}
