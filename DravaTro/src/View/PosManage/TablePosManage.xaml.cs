/*
 * Point-of-sale ordering page for a table or a fast-food order. The constructor loads shortcut
 * keys, binds the on-screen keyboard to the input box, and runs a three-second timer that pulls
 * focus back to that box. Unloaded stops the timer and Loaded restarts it. Init must run before
 * use, because it picks the product list style and creates the view model that every handler uses.
 * Typing refreshes products, Enter looks up a barcode and configured shortcuts dispatch commands.
 * GoBack navigates away and then calls a table lock method.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.BaseControls;
using StyleCommon.CommControls.KeyBoard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using DravaTro.ViewModel.PosManage;
using System.Windows.Threading;
using StyleCommon.CommControls;

namespace DravaTro.View.PosManage
{
    /// <summary>
    /// Interaction logic for TablePosManage.xaml
    /// </summary>
    public partial class TablePosManageView
    {
        private PosManageViewModel _viewModel;
        /// <summary>
        /// Used only in the constructor, to read the shortcut key list.
        /// </summary>
        private IParamBusiness _paramBusiness = new ParamBusiness();
        /// <summary>
        /// Read once at construction; a null or empty list turns off shortcut handling in
        /// PreviewKeyDown.
        /// </summary>
        private List<t_bi_shortcutkey> _shortcutKeyList;

        /// <summary>
        /// 输入框焦点重新获取定时器
        /// </summary>
        public DispatcherTimer focusTimer = new DispatcherTimer();

        public TablePosManageView()
        {
            InitializeComponent();

            //读取本地所有快捷键配置
            _shortcutKeyList = _paramBusiness.GetShortcutkeyList(Constants.SYS_PoshortcutKeyPARAMETER);

            //注册键盘控件
            keyboard.RegisterTextBox(txtInput);
            // Each on-screen key press refreshes the product list through KeyboardButtonClick,
            // without the SelectLike check that PreviewKeyUp applies to physical keys.
            keyboard.ButtonClick += KeyboardButtonClick;
            // Closing the keyboard clears the view model's ShowKbPopup flag and also closes the
            // popup, so the flag and the popup stay in step.
            keyboard.CloseButtonClick += () =>
            {
                this._viewModel.ShowKbPopup = false;
                popKeyboard.IsOpen = false;
            };

            //扫码枪输入时有其他热键，定时重新获取焦点

            focusTimer.Tick += new EventHandler(delegate(object s, EventArgs a)
            {
                // Any exception from Focus is swallowed, so one failed attempt does not stop later
                // ticks.
                try
                {
                    if (!this.txtInput.IsFocused)
                    {
                        this.txtInput.Focus();
                    }
                }
                catch { }
            });
            // With a 3-second interval, focus returns to the input box at most about three seconds
            // after it is lost.
            focusTimer.Interval = new TimeSpan(0, 0, 3);
            // The timer starts immediately and again on every Loaded, because Unloaded stops it
            // when the page is navigated away from.
            focusTimer.Start();
            this.Loaded += (s, e) => focusTimer.Start();
            this.Unloaded += (s, e) => focusTimer.Stop();
        }

        #region 页面事件

        /// <summary>
        /// 明细列表显示最后一页
        /// </summary>
        private void UCOpenTable_LoadMoreLngProduct()
        {
            this.ucTableProducts.ShowLastPage();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ownerWindow"></param>
        /// <param name="tableMaster"></param>
        /// <param name="delegateTableOrderSuccess"></param>
        /// <param name="unionOrderFlag"></param>
        /// <param name="uniontables"></param>
        public void Init(Window ownerWindow, tableMasterTmpDto tableMaster, DelegateTableOrderSuccess delegateTableOrderSuccess, bool unionOrderFlag, int uniontables = 1)
        {
            // A ProductShowType of "1" selects lbStyleImage2ListBox; any other value, including
            // null, falls back to lbStyleImageListBox.
            if (CommBusiness.orderDishesParam.ProductShowType == "1")
            {
                this.lbProduct.Style = (Style)FindResource("lbStyleImage2ListBox");
            }
            else
            {
                this.lbProduct.Style = (Style)FindResource("lbStyleImageListBox");
            }
            // The view model is created here, not in the constructor, so Init must be called
            // before the page loads or receives keys; all handlers dereference _viewModel.
            this.DataContext = _viewModel = new PosManageViewModel(GoBack, tableMaster);
            _viewModel.OwnerWindow = ownerWindow;
            _viewModel._actDetailShowLastPage = UCOpenTable_LoadMoreLngProduct;
            _viewModel.TableOrderSuccessFunc = delegateTableOrderSuccess;
            _viewModel.UnionOrderFlag = unionOrderFlag;
            // uniontables defaults to 1 when the caller omits it.
            _viewModel.uniontables = uniontables;
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void GoBack()
        {
            // Navigation happens first, and then the lock call runs on the view model's
            // CurrentTable with 0 and true. Union orders use TableLockByUnion and all other orders
            // use TableLock.
            NavigationService.GetNavigationService(this).GoBack();

            IHostTableMasterTmpBusiness iBll = new HostTableMasterTmpBusiness();
            if (_viewModel.UnionOrderFlag)
            {
                iBll.TableLockByUnion(_viewModel.CurrentTable, 0, true);
            }
            else
            {
                iBll.TableLock(_viewModel.CurrentTable, 0, true);
            }
        }
        #endregion

        /// <summary>
        /// If SelectLike equals YRSelectLike_2, typing alone does not query the list, and the
        /// refresh waits for Enter in txtInput_KeyDown.
        /// </summary>
        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Up:
                    break;
                case Key.Down:
                    break;
                default:
                    if (CommBusiness.orderDishesParam.SelectLike != Constants.YRSelectLike_2)
                    {
                        //默认 or 模糊查询
                        _viewModel.RefreshProductList();
                    }
                    break;
            }
        }

        private void txtInput_KeyDown(object sender, KeyEventArgs e)
        {
            // InputCode is trimmed before the key is checked, so it must be non-null on every
            // KeyDown, not only on Enter.
            var code = _viewModel.InputCode.Trim();
            // Enter with empty or whitespace-only input falls through unhandled.
            if (e.Key == Key.Enter && !string.IsNullOrWhiteSpace(code))
            {
                // The box is emptied before the lookup runs; the trimmed copy held in code is what
                // gets processed.
                _viewModel.InputCode = "";
                e.Handled = true;

                //查询条码
                _viewModel.CalulateBarcode(code);

                //刷新一次权限菜色
                _viewModel.RefreshProductList();
            }
        }

        private void TablePosManageView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // With no configured shortcuts, every key passes through untouched.
            if (_shortcutKeyList == null || _shortcutKeyList.Count == 0)
            {
                return;
            }

            // Each entry's key text is trimmed and parsed to a Key by name, and its modifier text
            // goes through GetModifierKey. The first entry whose key and modifier set both equal
            // the pressed ones wins. For example, an entry F5 with Ctrl text matches Ctrl+F5 but
            // not F5 or Ctrl+Shift+F5.
            var key = _shortcutKeyList.FirstOrDefault(kb => (Key)Enum.Parse(typeof(Key), kb.key.Trim()) == e.Key && GetModifierKey(kb.modifierskeyshow) == e.KeyboardDevice.Modifiers);
            if (key!=null)
            {
                // The key event is not marked handled, so after the command runs the key still
                // reaches the focused control.
                _viewModel.ShortcutKeyCommand(key.code);
            }
        }

        /// <summary>
        /// 转换实体快捷键
        /// </summary>
        /// <param name="keyExpress">字符</param>
        /// <returns></returns>
        private ModifierKeys GetModifierKey(string keyExpress)
        {
            // Only one modifier can result: the text is upper-cased, trimmed and compared with the
            // Alt, Ctrl and Shift constants, and anything else gives None. A shortcut that needs
            // two modifiers, such as Ctrl+Shift, therefore never matches.
            ModifierKeys mod = ModifierKeys.None;
            // For null input, ?. propagates through ToUpper and Trim and yields null, which
            // matches no constant and returns None.
            var expUpper = keyExpress?.ToUpper().Trim();
            if (expUpper == Constants.YRModifierKeys_Alt)
            {
                mod = ModifierKeys.Alt;
                return mod;
            }
            if (expUpper == Constants.YRModifierKeys_Ctrl)
            {
                mod = ModifierKeys.Control;
                return mod;
            }
            if (expUpper == Constants.YRModifierKeys_Shift)
            {
                mod = ModifierKeys.Shift;
                return mod;
            }
            return mod;
        }

        private void TablePosManageView_Loaded(object sender, RoutedEventArgs e)
        {
            //默认焦点在菜名上，支持扫码枪输入菜色
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                txtInput.Focus();
                txtInput.SelectAll();
            }), DispatcherPriority.Background, null);

            //如果是开台吧，看桌数是否等组数量，是否在弹组菜
            if (_viewModel.FastFoodFlag == 0 && _viewModel.CurrentTable == null)
            {
                return;
            }
            // A table order in ToBeOrder status checks against the table's area id and person
            // count. A fast-food order (flag 1) checks with an empty area and a count of 1. Any
            // other flag value, or a table in another status, skips the check.
            if (_viewModel.FastFoodFlag == 0 && _viewModel.CurrentTable.tmp.tablestatus == EnumTableStatus.ToBeOrder)
            {
                _viewModel.MustProcutCheck(_viewModel.CurrentTable.areaid, _viewModel.CurrentTable.tmp.personnum);
            }
            else if (_viewModel.FastFoodFlag == 1)
            {
                _viewModel.MustProcutCheck("", 1);
            }
        }

        public void KeyboardButtonClick()
        {
            _viewModel.RefreshProductList();
        }
    }
}
