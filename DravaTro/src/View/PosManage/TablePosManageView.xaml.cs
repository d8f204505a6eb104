/*
 * Code-behind for the table ordering page. Init picks the product list style from a parameter and
 * builds the view model for a table, a union-order flag and optional preloaded detail rows.
 * Handlers then send barcode entry, shortcut keys and keyboard clicks to that view model. On load,
 * the page refocuses the input box. For an occupied table with nothing saved, or for fast food, it
 * runs the must-order check. A timer pulls focus back to the input every three seconds. GoBack
 * leaves the page and then unlocks the table through the host business layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.HostBusiness;
using Models.DtoModels;
using DravaTro.ViewModelHelper;
using DravaTro.ViewModel.PosManage;
using StyleCommon.BaseControls;
using System.Windows.Threading;
using Models.DtoModels.WabApi;
using Models.DBModels;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// TablePosManageView.xaml 的交互逻辑
    /// </summary>
    public partial class TablePosManageView : BaseUserControl
    {
        private PosManageViewModel _viewModel;
        #region property
        IParamBusiness _paramBusiness = new ParamBusiness();
        List<t_bi_shortcutkey> shortcutkeyList
        {
            get;
            set;
        }

        #endregion property

        public DispatcherTimer focusTimer = new DispatcherTimer();

        public TablePosManageView()
        {
            InitializeComponent();

            // Shortcut keys are read once here, so later parameter changes take effect only in a
            // newly built page.
            shortcutkeyList = _paramBusiness.GetShortcutkeyList(Constants.SYS_PoshortcutKeyPARAMETER);

            keyboard.RegisterTextBox(txtInput);
            keyboard.ButtonClick += KeyboardButtonClick;
            keyboard.CloseButtonClick += keyboard_closeKeyboardCtl;


            focusTimer.Tick += FocusTimer_Tick;
            // Three seconds: hours, minutes, seconds.
            focusTimer.Interval = new TimeSpan(0, 0, 3);
            focusTimer.Start();
            this.Loaded += (s, e) => focusTimer.Start();
            this.Unloaded += (s, e) => focusTimer.Stop();
        }

        private void FocusTimer_Tick(object sender, EventArgs e)
        {
            // Exceptions are swallowed so a failing Focus call does not escape the tick handler.
            try
            {
                if (!txtInput.IsFocused)
                {
                    txtInput.Focus();
                }
            }
            catch
            { }
        }

        private void UCTableProductList_DetailShowLastPage()
        {
            ucTableProducts.ShowLastPage();
        }
        public void Init(Window ownerWindow, tableMasterTmpDto tableMaster, DelegateTableOrderSuccess delegateTableOrderSuccess, bool unionOrderFlag, int uniontables=1, bool orderFlag = false,List<t_sale_detail_tmpDto> newSaleDetailTmpDtos=null)
        {
            // The value "2" selects productListStyle2; any other value, null included, selects
            // productListStyle1.
            if (CommBusiness.orderDishesParam.ProductShowType == "2")
            {
                lbProduct.Style = (System.Windows.Style)FindResource("productListStyle2");
            }
            else
            {
                lbProduct.Style = (System.Windows.Style)FindResource("productListStyle1");
            }


            this.DataContext = _viewModel = new PosManageViewModel(new Action(GoBack), tableMaster, unionOrderFlag,newSaleDetailTmpDtos);
            _viewModel.OwnerWindow = ownerWindow;
            _viewModel._actDetailShowLastPage = new Action(UCTableProductList_DetailShowLastPage);
            _viewModel.TableOrderSuccessFunc = delegateTableOrderSuccess;
            // uniontables defaults to 1 when the caller gives no count.
            _viewModel.uniontables = uniontables;
        }

        public void GoBack()
        {
            NavigationService navigationService = NavigationService.GetNavigationService(this);
            // Navigation happens before unlocking. The union flag chooses which host call unlocks,
            // and both get the same final true argument.
            navigationService.GoBack();

            IHostTableMasterTmpBusiness _host = new HostTableMasterTmpBusiness();
            if (_viewModel.UnionOrderFlag)
            {
                _host.TableLockByUnion(_viewModel.CurrentTable, (int)TableLock.UnLock, true);
            }
            else
            {
                _host.TableLock(_viewModel.CurrentTable, (int)TableLock.UnLock, true);

            }

        }
        #region st
        /// <summary>
        /// 按键事件合集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInput_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                case Key.Left:

                    break;
                case Key.Right:
                    break;
                default:
                    break;
            }
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // InputCode is trimmed on every key press, so it must be non-null while the box has
            // focus.
            string code = _viewModel.InputCode.Trim();
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(code))
            {
                // The box is cleared before the code is processed, so the next scan starts empty;
                // Return on blank input is left unhandled.
                _viewModel.InputCode = "";
                e.Handled = true;
                _viewModel.CalulateBarcode(code);
            }

        }

        private void PosManageView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // With no shortcut keys configured, every key passes through untouched.
            if (this.shortcutkeyList == null || this.shortcutkeyList.Count == 0)
            {
                return;
            }
            // Each stored key name is parsed into Key by name, e.g. "F5" gives Key.F5, so every
            // entry must be a valid Key name. The modifier must also match exactly, so
            // Ctrl+Shift+F5 matches no entry.
            t_bi_shortcutkey shortcutKey = this.shortcutkeyList.FirstOrDefault(kb => (Key)Enum.Parse(typeof(Key), kb.key.Trim()) == e.Key
                 && getModifierKeys(kb.modifierskeyshow) == e.KeyboardDevice.Modifiers);
            if (shortcutKey != null)
            {
                // When entries duplicate, only the first match runs.
                _viewModel.ShortcutKeyCommand(shortcutKey.code);
            }
        }

        private ModifierKeys getModifierKeys(string value)
        {
            ModifierKeys modiKeys = ModifierKeys.None;
            var modifierkeyshow = value?.ToUpper().Trim();
            // Only ALT, CTRL and SHIFT are recognised, in any case. Null, empty or combined text
            // such as "CTRL+ALT" gives None, so that entry matches only a press with no modifier.
            switch (modifierkeyshow)
            {
                case "ALT":
                    modiKeys = ModifierKeys.Alt;
                    break;
                case "CTRL":
                    modiKeys = ModifierKeys.Control;
                    break;
                case "SHIFT":
                    modiKeys = ModifierKeys.Shift;
                    break;

            }

            return modiKeys;
        }
        #endregion st

        /// <summary>
        /// 页面加载完成后聚焦输入框并检查必点商品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PosManageView_Loaded(object sender, RoutedEventArgs e)
        {
            // Background priority runs the focus call after loading and layout, so later work does
            // not take focus back.
            this.Dispatcher.BeginInvoke(new Action(ForceTextBoxFocus), System.Windows.Threading.DispatcherPriority.Background);


            #region 加载完成后桌台、快餐判断是否有消费情况
            // Only a table (FastFoodFlag 0) whose status is Consume checks for saved products.
            if (_viewModel.FastFoodFlag == 0 && _viewModel.CurrentTable != null
                && _viewModel.CurrentTable.tmp.tablestatus == (EnumTableStatus)EnumTableStatus.Consume)
            {
                //未点菜
                bool isNoProductFlag = true;
                var orderResult = _viewModel.hostTableDetailTmpBusiness.GetSaveProductList(_viewModel.CurrentTable, _viewModel.UnionOrderFlag);


                //判断查询出来的返回
                if (orderResult.Success)
                {
                    if (orderResult.Data != null)
                    {
                        var tmpSendOrderModel = orderResult.Data as UpSaleMasterTmpParmDto;
                        // A null model, or data that is not this type, makes the comparison false,
                        // so the table still counts as having no products.
                        if (tmpSendOrderModel?.detailList.Count > 0)
                        {
                            isNoProductFlag = false;
                        }
                    }
                }

                if (isNoProductFlag)
                {
                    // The must-order check takes the table's area and guest count.
                    _viewModel.MustProcutCheck(_viewModel.CurrentTable.areaid, _viewModel.CurrentTable.tmp.personnum);
                }
            }
           else if (_viewModel.FastFoodFlag == 1)
            {
                // Fast food has no area and counts as one person.
                _viewModel.MustProcutCheck("", 1);
            }
            #endregion 加载完成后桌台、快餐判断是否有消费情况
        }

        private void keyboard_closeKeyboardCtl()
        {
            _viewModel.ShowKbPopup = false;
            this.popKeyboard.IsOpen = false;
        }

        private void ForceTextBoxFocus()
        {
            txtInput.Focus();
            // Select all so the next scan overwrites any leftover text.
            txtInput.SelectAll();
        }

        public void KeyboardButtonClick()
        {
            _viewModel.RefreshProductList();
        }
    }
}
