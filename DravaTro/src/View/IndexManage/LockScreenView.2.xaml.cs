/*
 * PIN lock window. The view model raises pwdFocus to put focus back in the PIN box, and closes the
 * window through BaseOkClose or Close. On load the box is focused with its content selected. Each
 * password change moves the caret through the PasswordBox's non-public Select method, and clicking
 * the image asks for confirmation before the whole program exits.
 */
using StyleCommon.BaseControls;
using DravaTro.ViewModel.IndexManage;
using System.Windows;
using System.Windows.Controls;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// LockScreenView.xaml 的交互逻辑
    /// </summary>
    public partial class LockScreenView : BaseWindow
    {
        LockScreenViewModel ViewModel;
        public LockScreenView()
        {
            InitializeComponent();

            DataContext = ViewModel = new LockScreenViewModel();
            ViewModel.pwdFocus += txtFocus;
            ViewModel._OkcloseAction = BaseOkClose;
            ViewModel._closeAction = Close;

        }

        private void txtFocus()
        {
            // Shows in the box what the keypad put into the view model.
            pstext.Password = ViewModel.Password;
            pstext.Focus();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pstext.Focus();
            pstext.SelectAll();
        }

        /// <summary>
        /// 保证输入不会InvalidOperationException
        /// </summary>
        private void PasswordBoxTexta_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = sender as PasswordBox;
            ViewModel.Password = box.Password;
            // Both arguments are the length plus one; after four digits are typed, Select(5, 5) is
            // called.
            SetSelection(box, box.Password.Length + 1, box.Password.Length + 1);
        }

        private void SetSelection(PasswordBox box, int start, int length)
        {
            // PasswordBox has no public Select, so the non-public instance method is found by
            // reflection; if none is found, methodInfo is null and Invoke below throws.
            var methodInfo = box.GetType().GetMethod("Select",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            methodInfo.Invoke(box, new object[] { start, length });
        }

        private void pstext_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Yes ends the whole program through Program.Exit, not just this window.
            if (CMessageBox.Show("强制关闭软件，请与管理员联系！", "提示", CMessageBoxButton.YesNo) == CMessageBoxResult.Yes)
            {
                Program.Exit();
            }
        }
    }
}
