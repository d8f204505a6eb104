/*
 * Dialog to open a table or edit its opening details, with the operation type passed on to
 * TableOpenViewModel. On load, focus goes to txtInput, and in edit mode the member box tbMember is
 * disabled. Every TextBox that gains focus is attached to the on-screen keyboard, and moving to
 * any other box hides the member list. Enter in the member box runs the member search.
 */
namespace DravaTro.View.TableManage
{
    using DravaTro.ViewModel.TableManage;
    using Models.DtoModels;
    using StyleCommon.BaseControls;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    /// <summary>
    /// TableOpenView.xaml 的交互逻辑
    /// </summary>
    public partial class TableOpenView : BaseWindow
    {
        TableOpenViewModel vm;

        public TableOpenView(tableMasterTmpDto tableInfo, EnumTableOpenOperType operType)
        {
            this.InitializeComponent();
            this.DataContext = vm = new TableOpenViewModel(tableInfo, operType);
            vm._OkcloseAction = this.BaseOkClose;
            vm._closeAction = this.Close;
            this.Loaded += TableOpenView_Loaded;
        }

        /// <summary>
        /// 开台窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableOpenView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            txtInput.Focus();
            // Editing an existing opening keeps the member fixed by disabling its box.
            if (vm.enumOperType == EnumTableOpenOperType.EditTable)
            {//编辑开台信息
                this.tbMember.IsEnabled = false;
            }

        }

        /// <summary>
        /// 界面获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TableOpenView_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // GotFocus bubbles up from child controls, so OriginalSource is the element that
            // actually took focus; elements that are not TextBoxes are ignored.
            if (e.OriginalSource is TextBox)
            {
                TextBox tbEle = (TextBox)e.OriginalSource;
                keyboard.RegisterTextBox(tbEle);
                // Boxes are compared by name: focusing any other text box collapses a visible
                // member list, while the member box itself leaves it open.
                if (tbEle.Name != this.tbMember.Name && vm.userListVisibility == System.Windows.Visibility.Visible)
                {
                    vm.userListVisibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 会员卡查询回车
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbMember_PrewviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter triggers the search; other keys pass through to the box.
            if (e.Key == Key.Return)
            {//会员卡查询
                vm.ActionMemberSearch();
            }
        }
    }
}
