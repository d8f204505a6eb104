/*
 * Drives a table-management screen: the constructor attaches an on-screen keyboard to the
 * inputcode box and loads the configured shortcut keys, and Init must then create the view model,
 * since every handler except Loaded reads vm. Double-clicking a list row makes it the current
 * table and, when the double-click setting is "jump", calls TableOrderFinal. Key presses open a
 * help dialog on F1 or pass a matched shortcut's code to the view model, and on-screen key clicks
 * refresh the table list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DravaTro.ViewModel.TableManage;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.KeyBoard;


namespace DravaTro.View.TableManage
{
    /// <summary>
    /// TableManageView.xaml 的交互逻辑
    /// </summary>
    public partial class TableManageView
    {
        public TableManageViewModel vm;

        private ComBusinessLayer.BaseBusiness.ParamBusiness _paramBusiness = new ComBusinessLayer.BaseBusiness.ParamBusiness();
        /// <summary>
        /// Shortcut definitions are read once at construction; each entry's key names a Key enum
        /// member, and modifierskeyshow names one modifier or none.
        /// </summary>
        private List<t_bi_shortcutkey> kblist;
        public TableManageView()
        {
            InitializeComponent();
            keyboard.RegisterTextBox(inputcode);
            keyboard.ButtonClick += KeyboardButtonClick;
            keyboard.CloseButtonClick += CloseKeyboard;
            Loaded += TableManageView_Loaded;

            kblist = _paramBusiness.GetShortcutkeyList(Constants.SYS_TableshortcutKeyPARAMETER);
        }
        public void Init(Window ownerWindow)
        {
            DataContext = vm = new TableManageViewModel();
            // A null owner leaves the view model's OwnerWindow as it was; the F1 dialog later uses
            // it as its owner.
            if (ownerWindow != null) vm.OwnerWindow = ownerWindow;
        }

        /// <summary>
        ///  初始化
        /// </summary>
        #region private Methon
        private void TableManageView_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus is deferred to Background priority so it runs after pending higher-priority
            // work; select-all lets the first typed character replace old text.
            Dispatcher.BeginInvoke(new Action(delegate
            {
                inputcode.Focus();
                inputcode.SelectAll();
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        #endregion

        #region event
        private void lb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                int idx = lbTable.SelectedIndex;
                if (idx == -1) return;
                ListBoxItem item = lbTable.ItemContainerGenerator.ContainerFromIndex(idx) as ListBoxItem;
                // IsMouseOver ignores double-clicks away from the selected row, where
                // SelectedIndex may still point at an earlier selection.
                if (item != null && item.IsMouseOver)
                {
                    if (e.ChangedButton == MouseButton.Left)
                    {
                        tableMasterTmpDto table = (tableMasterTmpDto)(item.DataContext);
                        vm.CurrentTable = table;
                        if (CommBusiness.tableParam.DoubleClickTable == "jump")
                            vm.TableOrderFinal(true);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                View.IndexManage.ShortcutKeyView view = new View.IndexManage.ShortcutKeyView();
                view.ShowDialog(vm.OwnerWindow);
                return;
            }
            // F1 is handled before this check, so the help dialog opens even with no shortcuts
            // configured.
            if (kblist == null || kblist.Count == 0) return;
            // Both the key and the exact modifier state must match, and the first match wins; for
            // example, an entry with key "F5" and modifier "Ctrl" fires on Ctrl+F5 but not on
            // plain F5 or Ctrl+Shift+F5.
            var p = kblist.FirstOrDefault(kb => (Key)Enum.Parse(typeof(Key), kb.key.Trim()) == e.Key
            && GetmodifierByString(kb.modifierskeyshow) == e.KeyboardDevice.Modifiers);
            if (p != null)
                vm.ShortcutKeyCommand(p.code);

        }
        /// <summary>
        /// 根据快捷键配置字符串 获取对应组合键
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private ModifierKeys GetmodifierByString(string str)
        {
            ModifierKeys k = ModifierKeys.None;
            // Matching ignores case and surrounding spaces; null or unrecognised text yields None,
            // so such entries fire only when no modifier is held.
            string strupper = str?.ToUpper().Trim();
            if (strupper == "ALT") k = ModifierKeys.Alt;
            else if (strupper == "CTRL") k = ModifierKeys.Control;
            else if (strupper == "SHIFT") k = ModifierKeys.Shift;
            return k;
        }
        #region keyboard
        private void CloseKeyboard()
        {
            vm.ShowKbPopup = false;
            popKeyboard.IsOpen = false;
        }

        /// <summary>
        /// 键盘操作
        /// </summary>
        public void KeyboardButtonClick()
        {
            // Runs on every on-screen key click, so the table list is refreshed after each typed
            // character.
            vm.RefreshTableList();
        }
        #endregion
    }
}
