/*
 * Drives the sign-in window: the constructor hands a LoginViewModel this window and its Close
 * method, and the Loaded handler sets focus, records the window size and publishes the version
 * string. Loaded then starts a background thread that asks CommBusiness for an update and marshals
 * any result back to the UI thread, where an update dialog is shown. Key filtering and caret
 * placement are handled here, while the keypad target and focus mode are passed to the view model
 * through FocusText and FucsType.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VelmeVel.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using SeviceLayer;
using StyleCommon.BaseControls;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Screen = System.Windows.Forms.Screen;
using TextBox = System.Windows.Controls.TextBox;


namespace DravaTro.View
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : BaseWindow
    {
        private ViewModel.LoginViewModel _vm;
        public LoginView()
        {
            _paramBusiness = new ParamBusiness();
            InitializeComponent();
            DataContext = _vm = new ViewModel.LoginViewModel();
            // Handing over Close lets the view model shut this window; OwnerWindow gives it a
            // reference to this window.
            _vm._closeAction = Close;
            _vm.OwnerWindow = this;
        }

        /// <summary>
        /// Runs CheckUpdateExec; marked as a background thread so it never keeps the process alive
        /// on exit.
        /// </summary>
        public Thread thread;

        private IParamBusiness _paramBusiness;
        private void Login_Loaded(object sender, RoutedEventArgs e)
        {
            _vm.Init();
            // After Init, an empty merchant number puts focus there with FucsType 0; otherwise
            // focus goes to the password with FucsType 1, and KeyBoard_Click later resets it to 0.
            if (string.IsNullOrWhiteSpace(txtInput.Text))
            {
                merchant_Focus();
                _vm.FucsType = 0;
            }
            else
            {
                pstext_Focus();
                _vm.FucsType = 1;
            }
            t_bi_parameter after = _paramBusiness.GetParameter("IsFreeDPI");
            PresentationSource source = PresentationSource.FromVisual(Application.Current.MainWindow);
            // M11 and M22 are the device-pixel scale per axis; a zero is replaced by 1 so the
            // divisions below never divide by zero.
            double dpiX = source.CompositionTarget.TransformToDevice.M11 == 0 ? 1 : source.CompositionTarget.TransformToDevice.M11;
            double dpiY = source.CompositionTarget.TransformToDevice.M22 == 0 ? 1 : source.CompositionTarget.TransformToDevice.M22;

            var screen = System.Windows.Forms.Screen.PrimaryScreen;
            // With IsFreeDPI set to "1" the size is divided by the scale: at 150% scaling, M11 is
            // 1.5 and an ActualWidth of 1200 gives MainWidth 800; any other value stores
            // ActualWidth unchanged.
            if (after.value == "1")
            {
                ViewModel.CommViewModel.MainWidth = this.ActualWidth / dpiX;
                ViewModel.CommViewModel.MainHeight = this.ActualHeight / dpiY;
            }
            else
            {
                ViewModel.CommViewModel.MainWidth = this.ActualWidth;
                ViewModel.CommViewModel.MainHeight = this.ActualHeight;
            }
            SeviceLayer.Log4NetService.NotesToFile(string.Format("WIDTH:{0} HEIGHT:{1}", ViewModel.CommViewModel.MainWidth,
                ViewModel.CommViewModel.MainHeight));
            if (OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(OEMService.LogoPic) && System.IO.File.Exists(OEMService.LogoPic))
                imgLoginPic.Source = new BitmapImage(new Uri(OEMService.LogoPic, UriKind.RelativeOrAbsolute));

            versionText = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (CommBusiness.IsTestVersion)
            {
                _vm.Version = "测试版本:V" + versionText;
            }
            else
            {
                _vm.Version = "正式版本:V" + versionText;
            }
            
            CommBusiness.CurrentVersion = _vm.Version;
            CommBusiness.BuiltinVersion = versionText = versionText.Replace(".", "");
            try
            {  
                thread = new System.Threading.Thread(CheckUpdateExec);
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (System.Exception err)
            {
                Log4NetService.NotesToFile("检查更新异常--" + err.Message);
            }
        }

        private void Close_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _vm.Exit();
        }
        
        private void passwordbox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox psd = sender as PasswordBox;
            // PasswordBox has no public way to place the caret, so after each change its
            // non-public Select method is invoked through reflection with positions past the
            // password length, leaving the caret at the end.
            SelectionStart(psd, psd.Password.Length + 1, psd.Password.Length + 1);
        }

        private void SelectionStart(PasswordBox passwordBox, int start, int length)
        {
            var select = passwordBox.GetType().GetMethod("Select",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            select.Invoke(passwordBox, new object[] { start, length });
        }

        private void KeyBoard_Click(object sender, RoutedEventArgs e)
        {
            _vm.FucsType = 0;
        }

        private void merchant_Focus()
        {
            txtInput.Focus();
            txtInput.Select(txtInput.Text.Length, 0);
        }

        private void pstext_Focus()
        {
            pstext.Focus();
        }

        public versioninfo version;
        private string versionText;
        /// <summary>
        /// Runs on the background thread started in Login_Loaded; a null result from CheckUpdate
        /// ends it without touching the UI.
        /// </summary>
        private void CheckUpdateExec()
        {
    
            SeviceLayer.Log4NetService.NotesToFile("检查程序更新:" + versionText);
            versionText = versionText.Replace(".", "");
            this.version = CommBusiness.CheckUpdate(versionText);
            if (this.version != null)
            {
                string updatemsg = string.Empty;
                // Update notes are split on semicolons and each item is prefixed with three
                // spaces, so "a;b" becomes "   a   b".
                if (!string.IsNullOrWhiteSpace(this.version.updateinfo))
                {
                    var list = this.version.updateinfo.Split(';');
                    foreach (var item in list)
                    {
                        updatemsg = updatemsg + "   " + item;
                    }
                }
                // Windows must be created on the UI thread, so the dialog and its settings check
                // run inside Dispatcher.Invoke, which blocks this thread until they finish.
                base.Dispatcher.Invoke((() =>
                {
                    if (!string.IsNullOrWhiteSpace(this.version.updateaddress))
                    {
                        // Only optional updates consult LastUpdateTime: "update" skips the dialog,
                        // and a date still in the future skips it until that time passes; "99", a
                        // blank value, a past date or unparseable text lets the dialog appear, a
                        // parse failure only being logged.
                        if (this.version.forceupdate != 1)
                        {
                            var lastupdatetime = SettingsHelper.ReadSetting("LastUpdateTime");
                            try
                            {
                                if (lastupdatetime != "99" && !string.IsNullOrWhiteSpace(lastupdatetime))
                                {
                                    if (lastupdatetime== "update")
                                    {
                                        return;
                                    }
                                    DateTime updaTime = System.Convert.ToDateTime(lastupdatetime);
                                    if (DateTime.Now < updaTime)
                                    {
                                        return;
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                SeviceLayer.Log4NetService.NotesToFile("enter the LastUpdateTime" + lastupdatetime + "\r\n" +err.Message);
                            }
                        }
                        var win = new UpdateMessageView(this.version.vname, updatemsg, this.version);
                        win.Topmost = true;
                        // Only a false result counts as refusal; for a forced update it ends the
                        // program, while refusing an optional one leaves the login window open.
                        if (win.ShowDialog() ==false )
                        {
                            if (this.version.forceupdate == 1)
                            {
                                Program.Exit();
                            }
                        }
                    }
                }));
            }
        }

        private void btnBQ_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ContentItem_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            _vm.FocusText = sender;
        }

        private void imgMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            this.WindowState= WindowState.Minimized;
        }


        /// <summary>
        /// Digit keys from both the main row and the number pad pass through, as do Back, Delete,
        /// Left, Right, Tab, LeftCtrl, C and V; every other key is marked handled, which stops it
        /// reaching the text box.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //拦截非数字输入
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
            }
            else if (e.Key == Key.Back || e.Key == Key.Delete||e.Key == Key.Left||e.Key == Key.Right||e.Key==Key.Tab||
                     e.Key == Key.LeftCtrl|| e.Key == Key.C || e.Key == Key.V)
            {
                //ignore this
            }
            else
            {
                e.Handled = true;
            }
        }
    }
}
