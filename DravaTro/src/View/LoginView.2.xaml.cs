/*
 * Runs the login window: the constructor creates the view model and gives it this window's Close
 * and itself as owner, and the Loaded handler does the start-up work in order. On load it chooses
 * which box gets focus, stores the primary screen size in shared statics, builds the version text
 * and starts a background thread for the update check. The thread writes the shared version field,
 * then hands control to the UI thread through the Dispatcher, where CheckVersion decides whether
 * to show the update dialog. The password handlers keep the caret at the end of the password box
 * through a non-public PasswordBox method.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using SeviceLayer;
using DravaTro.ViewModel;
using System.Windows.Forms;
using Models.DtoModels;
using VelmeVel.ViewModelHelper;
using System.Reflection;
using ComBusinessLayer.BaseBusiness;

namespace DravaTro.View {
    /// <summary>
    /// 登录界面
    /// </summary>
    public partial class LoginView : StyleCommon.BaseControls.BaseWindow {
        /// <summary>
        /// Update-check thread created in View_Loaded; if it fails to start, the failure is logged
        /// and login works without an update check.
        /// </summary>
        public Thread thread;
        /// <summary>
        /// Written by ThreadCheckUpdate on the background thread and read by CheckVersion on the UI
        /// thread; it stays null when no update is returned, and then CheckVersion is never called.
        /// </summary>
        public versioninfo version;
        LoginViewModel viewmodel;
        string tempVersion;

        /// <summary>
        /// 构造函数
        /// </summary>
        public LoginView() {

            this.InitializeComponent();

            this.DataContext = viewmodel = new LoginViewModel();
            // Lets the view model close this window, for example from Exit.
            viewmodel._closeAction = this.Close;
            viewmodel.OwnerWindow = this;
        }

        /// <summary>
        /// 界面载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void View_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            // An empty account box gets focus with the caret at its end and FucsType 0, the same
            // value the input mouse-down handler sets; otherwise the password box gets focus with
            // FucsType 1.
            if (string.IsNullOrWhiteSpace(txtInput.Text)) {
                this.txtInput.Focus();
                this.txtInput.Select(txtInput.Text.Length, 0);
                this.viewmodel.FucsType = 0;
            }
            else {
                this.pstext.Focus();
                this.viewmodel.FucsType = 1;
            }

            // Screen comes from Windows Forms; its Bounds are in pixels and are kept in
            // CommViewModel statics for other screens to read.
            var v = Screen.PrimaryScreen;

            CommViewModel.MainWidth = v.Bounds.Width;
            CommViewModel.MainHeight = v.Bounds.Height;

            Log4NetService.NotesToFile("screen width:" + CommViewModel.MainWidth + "*height:" + CommViewModel.MainHeight);
            tempVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (CommBusiness.IsTestVersion) {
                string ver = CommBusiness.GetCurrentVersion();
                if (string.IsNullOrWhiteSpace(ver)) {
                    this.viewmodel.Version = "internal version " + tempVersion.Substring(0, tempVersion.Length - 4);
                }
                else {
                    this.viewmodel.Version = ver;
                }
            }
            else {
                this.viewmodel.Version = "version " + tempVersion.Substring(0, tempVersion.Length - 4);
            }

            CommBusiness.CurrentVersion = this.viewmodel.Version;
            // Sets both BuiltinVersion and tempVersion to the dot-less form before the thread
            // starts, so the thread reads the stripped value.
            CommBusiness.BuiltinVersion = tempVersion = tempVersion.Replace(".", "");
            try {
                thread = new Thread(ThreadCheckUpdate);
                // IsBackground means this thread does not keep the process alive once the windows
                // close.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception excep) {
                Log4NetService.NotesToFile("启动免安装更新线程失败：" + excep.Message);
            }

        }

        /// <summary>
        /// 关闭按鈕事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {

            this.viewmodel.Exit();

        }

        /// <summary>
        /// 密码框文本改动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pstext_PasswordChanged(object sender, System.Windows.RoutedEventArgs e) {
            PasswordBox pstext = sender as PasswordBox;
            // Hands the typed password to the view-model property that the box's Tag is bound to.
            pstext.SetCurrentValue(TagProperty, pstext.Password);

            // Runs after every change so that the next key typed lands at the end of the password.
            this.SetPasswordBoxSelection(pstext, pstext.Password.Length + 1, pstext.Password.Length + 1);
        }

        /// <summary>
        /// 获取焦点控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e) {
            this.viewmodel.FocusText = sender;
        }

        /// <summary>
        /// 最小化按键鼠标按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void btn_min_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// 设置密码框选择（为了保证输入密码界面，光标移动到输入框末尾）
        /// </summary>
        /// <param name="passwordBox"></param>
        /// <param name="start"></param>
        /// <param name="length"></param>
        private void SetPasswordBoxSelection(PasswordBox passwordBox, int start, int length) {
            // PasswordBox has no public Select, so the non-public instance method is found and
            // invoked by reflection; this throws if that method cannot be found.
            passwordBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(passwordBox, new object[] { start, length });
        }

        /// <summary>
        /// 输入內容鼠标点击事件，点击输入内容编辑框时，由数字键盘或者手写键盘切换回普通键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviewMouseDown(object sender, System.Windows.RoutedEventArgs e) {
            this.viewmodel.FucsType = 0;
        }

        /// <summary>
        /// 检查更新线程执行方法
        /// </summary>
        private void ThreadCheckUpdate() {
            Log4NetService.NotesToFile("检查更新参数：" + tempVersion);
            tempVersion = tempVersion.Replace(".", "");
            version = CommBusiness.CheckUpdate(tempVersion);
            if (version != null) {
                string msg = "";
                if (!string.IsNullOrWhiteSpace(version.updateinfo)) {
                    // Notes are ';'-separated and each one goes on its own line, e.g. "a;b" gives
                    // "\r\na\r\nb"; UpdateMessageView trims the leading break.
                    foreach (var item in version.updateinfo.Split(';')) {
                        msg += "\r\n" + item;
                    }
                }

                // Invoke is synchronous, so this thread waits until CheckVersion returns, which
                // includes the modal dialog closing.
                this.Dispatcher.Invoke(new Action<string>(CheckVersion), msg);
            }
        }

        /// <summary>
        /// 检查版本
        /// </summary>
        private void CheckVersion(string msg) {
            // With no update address, no dialog is shown even though an update was returned.
            if (!string.IsNullOrWhiteSpace(version.updateaddress)) {
                // A forced update (forceupdate == 1) skips the saved skip setting and always shows
                // the dialog.
                if (version.forceupdate != 1) {
                    var lastUpdateTime = SettingsHelper.ReadSetting("NewVersionUpdateCueDspantime");
                    try {
                        // The setting holds either a marker or a date. Empty or the first marker
                        // falls through to the dialog, the second marker suppresses it
                        // permanently, and a date suppresses it until that time. An unparsable
                        // value is logged and the dialog is shown.
                        if (lastUpdateTime != "暂时忽略" && !string.IsNullOrWhiteSpace(lastUpdateTime)) {
                            if (lastUpdateTime == "永久忽略") {
                                return;
                            }
                            if (DateTime.Now < Convert.ToDateTime(lastUpdateTime)) {
                                return;
                            }
                        }
                    }
                    catch (Exception excep) {
                        Log4NetService.NotesToFile("判断有忽略免安装更新：" + lastUpdateTime + "，读取出现异常：" + excep.Message);
                    }
                }


                UpdateMessageView view = new UpdateMessageView(version.vname, msg, version);
                view.ShowDialog();
            }
        }

        
    }
}
