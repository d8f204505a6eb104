/*
 * Dialog for opening or editing a table. The view model receives the table, the operation type,
 * and the window's BaseOkClose and Close methods. On load, focus goes to the input box, and in
 * edit mode the member box is disabled. A TextBox that raises keyboardInput is attached to the
 * on-screen keyboard. Focusing any box other than tbMember hides the member list, and Enter in
 * tbMember runs the member search.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DravaTro.ViewModel.TableManage;
using Models.DtoModels;
using StyleCommon.BaseControls;


namespace DravaTro.View.TableManage
{
    /// <summary>
    /// TableOpenView.xaml 的交互逻辑
    /// </summary>
    public partial class TableOpenView : BaseWindow
    {
        private TableOpenViewModel vm;
        public TableOpenView(tableMasterTmpDto tableInfo, EnumTableOpenOperType operType)
        {
            InitializeComponent();
            DataContext = vm = new TableOpenViewModel(tableInfo, operType);
            vm._OkcloseAction = BaseOkClose;
            vm._closeAction = Close;

            // Focus and the enabled state are applied in Loaded, once the elements are part of a
            // displayed window.
            Loaded += TableOpenView_Loaded;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        #region private Methon
        private void TableOpenView_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
            if (vm.enumOperType == EnumTableOpenOperType.EditTable)
            {
                // In edit mode the member cannot be changed from this dialog.
                tbMember.IsEnabled = false;
            }
        }
        #endregion
        /// <summary>
        /// 键盘赋值
        /// </summary>
        private void keyboardInput(object sender, RoutedEventArgs e)
        {
            // As a routed handler this sees OriginalSource, the inner element that raised the
            // event, so only actual TextBoxes get registered.
            if (e.OriginalSource is TextBox)
            {
                var tb = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(tb);

                // The name check keeps the member list open while tbMember itself is being typed
                // into.
                if (tb.Name != "tbMember" && vm.userListVisibility == Visibility.Visible)
                {
                    vm.userListVisibility = Visibility.Collapsed;
                }
            }
        }

        private void tbMember_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                vm.ActionMemberSearch();
            }
        }
    }
}
