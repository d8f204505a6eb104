/*
 * Table-list screen control that shows tables in lbTable, filters them through the inputcode box
 * and an on-screen keyboard, and turns shortcut keys and clicks on a table into
 * TableManageViewModel calls. The shortcut list is read once in the constructor from the parameter
 * business layer. The view model only exists after Init, so Init must run before any key, click or
 * keyboard event reaches handlers that use vm. Loaded schedules focus on the input box at
 * background priority so it happens after loading has finished.
 */
namespace DravaTro.View.TableManage
{
    using DravaTro.ViewModel.TableManage;
    using DravaTro.ViewModelHelper;
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using Models.DBModels;
    using SeviceLayer;
    using StyleCommon.CommControls.KeyBoard;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// TableManageView.xaml 的交互逻辑
    /// </summary>
    public partial class TableManageView : UserControl
    {
        /// <summary>
        /// TableManageView
        /// </summary>
        public TableManageViewModel vm = null;

        /// <summary>
        /// Used only in the constructor to read the table screen's shortcut key settings.
        /// </summary>
        private IParamBusiness nsBusiness = new ParamBusiness();

        public TableManageView()
        {
            this.InitializeComponent();

            // Keys typed on the on-screen keyboard go into inputcode; its confirm button refreshes
            // the table list and its close button hides the popup.
            this.keyboard.RegisterTextBox(this.inputcode);
            this.keyboard.ButtonClick += this.KeyboardButtonClick;
            this.keyboard.CloseButtonClick += this.Keyboard_CloseButtonClick;
            this.Loaded += this.TableManageView_Loaded;
            this.ShortcutkeyList = this.nsBusiness.GetShortcutkeyList(Constants.SYS_TableshortcutKeyPARAMETER);
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <param name="ownerWindow"></param>
        public void Init(Window ownerWindow)
        {
            // Each call creates a new view model and replaces the data context, so earlier view
            // model state is dropped; ReInit keeps the same instance.
            this.DataContext = this.vm = new TableManageViewModel();
            // A null owner leaves OwnerWindow unset; the F1 dialog uses it as its owner.
            if (ownerWindow != null)
            {
                vm.OwnerWindow = ownerWindow;
            }
        }

        public void ReInit()
        {
            // Requires Init to have run, since vm is null until then.
            this.vm.ReInit();
        }

        /// <summary>
        /// 加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableManageView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Deferred to Background priority so focus and SelectAll run after the control has
            // finished loading.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                FocusInput();//设置输入焦点
            }), DispatcherPriority.Background);
        }

        private void TbManageListOne_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SeviceLayer.Log4NetService.NotesToFile("---进入TableManageView ");
            try
            {
                // This is a preview event, so SelectedIndex is still the row selected before this
                // press; the code acts only when that same row is under the pointer, and a press
                // on another row passes through to normal selection.
                int nIndex = lbTable.SelectedIndex;
                if (nIndex != -1)
                {
                    // ContainerFromIndex gives null for a row with no generated container, which
                    // the null check covers.
                    ListBoxItem container = (ListBoxItem)this.lbTable.ItemContainerGenerator.ContainerFromIndex(nIndex);
                    if (container != null && container.IsMouseOver && e.ChangedButton == MouseButton.Left)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("---QQQQQQQQQQQQQQQQQQQQ --左键\r\n---    并且是双击事件");

                        Models.DtoModels.tableMasterTmpDto tableTmpDto = (Models.DtoModels.tableMasterTmpDto)container.DataContext;
                        // CurrentTable is set on every press on the selected row; the table is
                        // opened only when the DoubleClickTable parameter is "2".
                        this.vm.CurrentTable = tableTmpDto;
                        if (CommBusiness.tableParam.DoubleClickTable == "2")//桌态开台
                        {
                            this.vm.TableOrderFinal(true);
                        }
                        // Marking the press handled keeps the ListBox from processing it further.
                        e.Handled = true;
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("---TableManageView 开台失败: " + ex.ToString());
            }
        }
        /// <summary>
        /// Rows read in the constructor; each row's key text must name a Key member and
        /// modifierskeyshow names at most one modifier.
        /// </summary>
        private List<t_bi_shortcutkey> ShortcutkeyList { get; set; }
        /// <summary>
        /// 应用界面所有快捷键功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbManageView_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F1 is checked before the configured list and ignores modifiers, so any configured
            // shortcut on F1 never fires.
            if (e.Key == Key.F1)
            {//快捷键示

                var shortcutKeyView = new View.IndexManage.ShortcutKeyView();
                shortcutKeyView.ShowDialog(this.vm.OwnerWindow);
                return;
            }

            if (ShortcutkeyList == null || ShortcutkeyList.Count == 0)
            {
                return;
            }
            // The first row whose key text parses to the pressed key and whose modifier equals the
            // whole modifier state wins. A row "S" with "Ctrl" matches Ctrl+S but not
            // Ctrl+Shift+S, whose state is Control|Shift. Enum.Parse throws on key text that is
            // not a Key name, and nothing here catches it.
            var data = ShortcutkeyList.FirstOrDefault(kb => (Key)Enum.Parse(typeof(Key), kb.key.Trim()) == e.Key && StringToshortcutKeyModifierKeys(kb.modifierskeyshow) == e.KeyboardDevice.Modifiers);
            if (data != null)
            {
                // The matched row's code picks the action inside the view model.
                this.vm.ShortcutKeyCommand(data.code);
            }

        }

        /// <summary>
        /// 转换为快捷键的功能键
        /// </summary>
        /// <param name="keyModifier"></param>
        /// <returns></returns>
        private ModifierKeys StringToshortcutKeyModifierKeys(string keyModifier)
        {
            ModifierKeys modifier = ModifierKeys.None;
            // Case and surrounding spaces are ignored; null, empty or unknown text, including a
            // combination such as "Ctrl+Shift", maps to None, so such a row matches only a key
            // pressed with no modifier.
            switch (keyModifier?.ToUpper().Trim())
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

                default:
                    modifier = ModifierKeys.None;
                    break;
            }
            return modifier;

        }

        /// <summary>
        /// 键盘关闭
        /// </summary>
        private void Keyboard_CloseButtonClick()
        {
            // Clears the view model's flag as well as closing the popup directly.
            this.vm.ShowKbPopup = false;
            this.popKeyboard.IsOpen = false;
        }

        /// <summary>
        /// 键盘确定点击事件
        /// </summary>
        public void KeyboardButtonClick()
        {
            // Runs when the on-screen keyboard's confirm button is pressed, reloading the table
            // list through the view model.
            this.vm.RefreshTableList();
        }

        /// <summary>
        /// 设置输入焦点
        /// </summary>
        private void FocusInput()
        {
            // Selecting all after focusing means the next typed text replaces the old code.
            this.inputcode.Focus();
            this.inputcode.SelectAll();
        }
    }
}
