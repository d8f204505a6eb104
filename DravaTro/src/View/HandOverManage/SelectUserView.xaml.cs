/*
 * Dialog for choosing users from BindUserList, seeded with the selectUserList string passed to the
 * view model. The view model receives this window's OK-close and plain-close routines. A header
 * checkbox selects or clears every user row.
 */
using System.Windows;
using System.Windows.Controls;
using StyleCommon.BaseControls;
using Models.DtoModels;
using DravaTro.ViewModel.HandOverManage;
using StyleCommon;

namespace DravaTro.View.HandOverManage
{
    /// <summary>
    /// SelectUserView.xaml 的交互逻辑
    /// </summary>
    public partial class SelectUserView : BaseWindow
    {
        /// <summary>
        /// The field is public, so code holding the window can reach its view model.
        /// </summary>
        public SelectUserViewModel vm;
        public SelectUserView(string selectUserList)
        {
            InitializeComponent();

            this.DataContext = vm = new SelectUserViewModel(selectUserList);
            vm._OkcloseAction = base.BaseOkClose;
            vm._closeAction = this.Close;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Sets selectAll and marks every user row as selected, whatever state each row had
            // before.
            vm.selectAll = true;
            foreach (sys_userDto item in vm.BindUserList)
            {
                item.IsSelected = true;
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // Clears selectAll and unmarks every user row.
            vm.selectAll = false;
            foreach (sys_userDto item in vm.BindUserList)
            {
                item.IsSelected = false;
            }
        }
    }
}
