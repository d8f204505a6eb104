/*
 * Hosts the password change form for the given user. The view model gets the user record and the
 * two close callbacks. Each change in a password box wired to OldPwd_PasswordChanged moves its
 * caret to the end, using the same reflection call as the lock screen.
 */
using System.Windows;
using System.Windows.Controls;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using Models.DtoModels;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// UpdateUserPwdView.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateUserPwdView : BaseWindow
    {
        UpdateUserPwdViewModel viewModel;
        public UpdateUserPwdView(sys_userDto userinfo)
        {
            InitializeComponent();
            this.DataContext = viewModel = new UpdateUserPwdViewModel(userinfo);
            viewModel._OkcloseAction = this.BaseOkClose;
            viewModel._closeAction = this.Close;
        }
        private void OldPwd_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var pwd = sender as PasswordBox;
            // Hands the typed password to the view-model property that the box's Tag is bound to.
            pwd.SetCurrentValue(TagProperty, pwd.Password);
            SetCaretPosition(pwd, pwd.Password.Length + 1, pwd.Password.Length + 1);
        }
        /// <summary>
        /// 设置光标位置
        /// </summary>
        /// <param name="target"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        private void SetCaretPosition(PasswordBox target, int start, int length)
        {
            var type = target.GetType();
            // Select is non-public on PasswordBox, so it is found with the Instance and NonPublic
            // flags. It is called with start and length both one past the password length, e.g. 5
            // and 5 for a four-character password.
            var selectMethod = type.GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            selectMethod.Invoke(target, new object[] { start, length });
        }

        private void NewPwd_GotFocus(object sender, RoutedEventArgs e)
        {
        }
    }
}
