/*
 * Shows the lock screen window. The constructor binds a LockScreenViewModel and gives it callbacks
 * to focus the password box and to close in two ways. Window_Loaded then shows the OEM logo if
 * there is one, works out the version text, publishes it to CommBusiness and focuses the password
 * box. Each password change moves the caret to the end through reflection. The close icon ends the
 * whole program after a Yes/No prompt.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DravaTro.ViewModel.IndexManage;
using StyleCommon.BaseControls;
using DravaTro.ViewModel.LeftMenu;
using ComBusinessLayer.LeftMenu;
using StyleCommon.CommControls.CMessageBox;
using DravaTro.ViewModel;
using DravaTro.ViewModel.LoginLoading;
using DravaTro.UpdateControls.Controls;
using ComBusinessLayer.BaseBusiness;
using System.Windows.Threading;
using System.Reflection;

namespace DravaTro.View.IndexManage
{
    /// <summary>
    /// LockScreenView.xaml 的交互逻辑
    /// </summary>
    public partial class LockScreenView : BaseWindow
    {
        LockScreenViewModel viewModel;
        string version;
        public LockScreenView()
        {

            InitializeComponent();
            this.DataContext = viewModel = new LockScreenViewModel();
            //绑定密码栏
            viewModel.pwdFocus += TxtFocus;
            viewModel._OkcloseAction = base.BaseOkClose;
            viewModel._closeAction = this.Close;
        }

        #region 方法
        void TxtFocus()
        {
            pstext.Focus();
        }
        #endregion

        #region 事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The OEM logo replaces the default image only when an OEM id is set and LogoPic names
            // a file that exists; otherwise the image from XAML stays.
            if (OEMService.OEMID > 0 && !String.IsNullOrWhiteSpace(OEMService.LogoPic) && File.Exists(OEMService.LogoPic))
            {
                imgLoginPic.Source = new BitmapImage(new Uri(OEMService.LogoPic, UriKind.RelativeOrAbsolute));
            }

            version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (CommBusiness.IsTestVersion)
            {
                var currentVersion = CommBusiness.GetCurrentVersion();
                if (String.IsNullOrWhiteSpace(currentVersion))
                {
                    viewModel.Version = "V" + version;
                }
                else
                {
                    viewModel.Version = currentVersion;
                }
            }
            else
            {
                viewModel.Version = "V" + version;
            }

            CommBusiness.CurrentVersion = viewModel.Version;

            CommBusiness.BuiltinVersion = version = version.Replace(".", "");

            pstext.Focus();
            pstext.SelectAll();
        }

        private void pstext_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var pwd = sender as PasswordBox;
            // Puts the caret past the last character, so after each change the caret sits at the
            // end of the password.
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
            // PasswordBox has no public way to set a selection range, so its non-public
            // Select(start, length) is looked up and called by reflection.
            var type = target.GetType();
            var selectMethod = type.GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            selectMethod.Invoke(target, new object[] { start, length });
        }

        private void pstext_GotFocus(object sender, RoutedEventArgs e)
        {
        }



        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any answer other than Yes leaves the app running; Yes ends the whole program through
            // Program.Exit, not just this window.
            if (CMessageBox.Show("确定关闭软件?",
                "温馨提示", CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
            {
                return;
            }
            Program.Exit();
        }
        #endregion
    }
}
