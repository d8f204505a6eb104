/*
 * Order-entry control that connects a PosManageViewModel to an input text box, an on-screen
 * keyboard and configurable shortcut keys. The constructor loads the shortcut list, binds the
 * keyboard to txtInput and starts a 3-second timer that keeps pulling focus back to that box, so
 * scanned codes land there. Init must run before anything else touches the view model: it picks
 * the product list style, creates the view model, and hands it callbacks for navigating back,
 * showing the last detail page and refocusing. Pressing Enter in the box either sends the trimmed
 * code to CalulateBarcode or, if the box is empty, starts payment. Window-level key presses are
 * matched against the shortcut list and forwarded as codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for PosManageView.xaml
    /// </summary>
    public partial class PosManageView : BaseUserControl
    {
        /// <summary>
        /// Assigned only in Init, so the Enter, shortcut and keyboard handlers below depend on Init
        /// having run first.
        /// </summary>
        private PosManageViewModel _vm;
        #region 求列表
        /// <summary>
        ///     求列表
        /// </summary>
        private IParamBusiness _paramBusiness = new ParamBusiness();

        /// <summary>
        /// Filled once in the constructor with the order-dishes shortcut entries and read by the
        /// PreviewKeyDown handler.
        /// </summary>
        private List<t_bi_shortcutkey> _shortcutKeyList
        {
            get; set;
        }

        #endregion 求列表
        /// <summary>
        ///     定时器
        /// </summary>
        public System.Windows.Threading.DispatcherTimer focusTimer = new System.Windows.Threading.DispatcherTimer();

        public PosManageView()
        {
            InitializeComponent();
            // Loaded before any handler is attached, so shortcut matching has its list from the
            // first key press.
            _shortcutKeyList = _paramBusiness.GetShortcutkeyList(Constants.SYS_OrderDishesKeyPARAMETER);
            keyboard.RegisterTextBox(txtInput);
            // A keyboard button press asks the view model to refresh the product list; closing the
            // keyboard goes to DoCloseKeyboard.
            keyboard.ButtonClick += this.KeyboardButtonClick;
            keyboard.CloseButtonClick += this.DoCloseKeyboard;
            focusTimer.Tick += new EventHandler(this.focus);
            focusTimer.Interval = new System.TimeSpan(0, 0, 3);
            focusTimer.Start();
            this.Loaded += (s, e) => focusTimer.Start();
            this.Unloaded += (s, e) => focusTimer.Stop();
        }

        private void focus(object sender, EventArgs e)
        {
            textBoxFocus();
        }

        /// <summary>
        /// Calls Focus only when the box does not already have it, so a tick does not disturb text
        /// being typed; any exception is swallowed so a timer tick cannot crash the screen. The
        /// view model also calls this through _actionTxtFocus.
        /// </summary>
        private void textBoxFocus()
        {
            try
            {
                if (!txtInput.IsFocused)
                {
                    txtInput.Focus();
                }
            }
            catch { }
        }

        /// <summary>
        /// Handed to the view model as _actDetailShowLastPage, so it can jump the ucTableProducts
        /// pager to its last page.
        /// </summary>
        private void actDetailShowLastPage()
        {
            ucTableProducts.ShowLastPage();
        }

        /// <summary>
        ///     初始化
        /// </summary>
        public void Init(Window ownerWindow)
        {
            // Only ProductShowType "1" (the list setting) gets the list style; any other
            // value, including null, gets the paged style.
            if (CommBusiness.orderDishesParam.ProductShowType == "1")
            {
                this.lbProduct.Style = (Style)this.FindResource("allListViewStyle");
            }
            else
            {
                this.lbProduct.Style = (Style)this.FindResource("ucPageStyleT");
            }
            // GoBack is passed in so the view model can leave this screen without referencing the
            // view.
            this.DataContext = _vm = new PosManageViewModel(GoBack);
            _vm.OwnerWindow = ownerWindow;
            _vm._actDetailShowLastPage = this.actDetailShowLastPage;
            _vm._actionTxtFocus = this.textBoxFocus;
            // With KcOnlyApplyWeChat set to "1", only online payment is offered; txtInput_KeyDown
            // checks the same flag so Enter on an empty box follows the same route.
            if (CommBusiness.cashRegisterParam.KcOnlyApplyWeChat == "1")
            {
                this.btnPay.Visibility = Visibility.Collapsed;
                this.btnOnlinePay.Visibility = Visibility.Visible;
                this.btnMembePay.Visibility = Visibility.Collapsed;
            }

        }
        /// <summary>
        ///     刷新快速选餐，此方法必须在Init之后
        /// </summary>
        public void RefreshFastFood()
        {
            _vm.RefreshFastFood();
        }

        /// <summary>
        ///     返回主菜单
        /// </summary>
        public void GoBack()
        {
            // The service is looked up from the element tree, so this works only while the control
            // is hosted inside a navigation container.
            var nv = NavigationService.GetNavigationService(this);
            nv.GoBack();
        }

       
        private void PosManageView_UserControl_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    
                    break;
                default:
                    break;
            }
        }
        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                #region 条形码
                string barcode = this._vm.InputCode.Trim();

                // An empty or blank box means "pay": with at least one detail line it starts
                // online or normal payment, and with none, Enter does nothing.
                if (string.IsNullOrWhiteSpace(barcode))
                {
                    if (this._vm.DetailList.Count() > 0)
                    {
                        if (CommBusiness.cashRegisterParam.KcOnlyApplyWeChat == "1")
                        {
                            _vm.ActionOnlinePay();
                            return;
                        }
                        _vm.ActionPay();
                    }
                    return;
                }

                // The box is cleared before the code is handled, so the next scan starts from an
                // empty box. Handled is set only on this path. Example: "  6901 " plus Enter sends
                // "6901".
                _vm.InputCode = "";
                e.Handled = true;

                _vm.CalulateBarcode(barcode);
                #endregion
            }
        }

        private void posManageView_UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            txtInput.Focus();
            txtInput.SelectAll();
        }

        /// <summary>
        /// 关闭键盘
        /// </summary>
        private void DoCloseKeyboard()
        {
            this._vm.ShowKbPopup = false;
            popKeyboard.IsOpen = false;
        }
        /// <summary>
        /// 数量项点击键盘
        /// </summary>
        public void KeyboardButtonClick()
        {
            this._vm.RefreshProductList();
        }


        /// <summary>
        /// PreviewKeyDown reaches this control before its children, so shortcuts work wherever
        /// focus is.
        /// </summary>
        private void posMangeView_UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((this._shortcutKeyList == null
                || this._shortcutKeyList.Count == 0))
            {
                return;
            }
            // An entry matches when its type is the order-dishes parameter, its key name equals
            // Key or SystemKey (SystemKey carries the key while Alt is held), and its modifier
            // matches exactly. Example: "F5" with "CTRL" fires on Ctrl+F5 but not on
            // Ctrl+Shift+F5. The first match wins, and every entry of that type must hold a valid
            // Key name for Enum.Parse.
            var kb = this._shortcutKeyList.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.shortcutkeytype)
                                                        && x.shortcutkeytype.Equals(Constants.SYS_OrderDishesKeyPARAMETER)
                                                        && ((Key)Enum.Parse(typeof(Key), x.key.Trim()) == e.Key || (Key)Enum.Parse(typeof(Key), x.key.Trim()) == e.SystemKey)
                                                        && this.GetModifierKeys(x.modifierskeyshow) == e.KeyboardDevice.Modifiers);
            if (kb != null)
            {
                this._vm.ShortcutKeyCommand(kb.code);
            }

        }

        /// <summary>
        /// Trims the text and ignores case; null, empty or unknown text gives None. Only one
        /// modifier is recognised, so "CTRL+SHIFT" also gives None.
        /// </summary>
        private ModifierKeys GetModifierKeys(string modifierKeystr)
        {
            ModifierKeys modifier = ModifierKeys.None;
            switch (modifierKeystr?.ToUpper().Trim())
            {
                case "ALT":
                    modifier = ModifierKeys.Alt;
                    break;
                case "CTRL":
                    modifier = ModifierKeys.Control;
                    break;
                case "SHIFT":
                    modifier = ModifierKeys.Shift;
                    break;
            }
            return modifier;
        }

    }
}
