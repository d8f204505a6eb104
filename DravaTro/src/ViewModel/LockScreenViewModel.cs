/*
 * Backs the lock screen. It takes the current user from the shared system parameters, sizes and
 * fills the left image panel based on the primary screen width, and lets the user type a password
 * with on-screen buttons. The button handler edits Password and then asks the view to move focus
 * back through the pwdFocus delegate, which the view needs to assign before the buttons are used.
 * LoginCommand compares the typed text with the stored user's pwd and runs _OkcloseAction on a
 * match. SwitchUserCommand restarts the program instead.
 */
using DravaTro.View.Common;
using DravaTro.View.Login;
using GalaSoft.MvvmLight.Command;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DravaTro.ViewModelHelper;
using DravaTro.ViewModelHelper.Service;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using System.Windows.Controls;
using ComBusinessLayer.PrintBusiness;
using StyleCommon.CommControls.TipMsgWindow;
using Models.ComModel;
using StyleCommon.CommControls.CMessageBox;
using Models.ResultModels;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;

namespace DravaTro.ViewModel
{
    public class LockScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only in the constructor here; its setter raises no change notification, so bindings
        /// see only the value it gets there.
        /// </summary>
        private sys_user _userinfo;

        private string _password;

        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value, so the standard elements show
        /// unless the OEM branch in the constructor collapses them.
        /// </summary>
        private Visibility _standvisible;

        private Visibility _oemvisible = Visibility.Collapsed;

        private string _softname = SelectLangConvertNetData.GetLangText(address: 668);

        private string _version;

        private BitmapImage _bitmap;

        private string _leftimgweight = SelectLangConvertNetData.GetLangText(address: 678);
        private int _loginWindowWeight;

        public sys_user UserInfo
        {
            get { return _userinfo; }
            set { _userinfo = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; RaisePropertyChanged(() => Password); }
        }

        public Visibility StandVisibility
        {
            get { return _standvisible; }
            set { _standvisible = value; RaisePropertyChanged("StandVisibility"); }
        }

        public Visibility OEMVisibility
        {
            get { return _oemvisible; }
            set { _oemvisible = value; RaisePropertyChanged("OEMVisibility"); }
        }

        public string SoftName
        {
            get { return _softname; }
            set { _softname = value; RaisePropertyChanged("SoftName"); }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; RaisePropertyChanged("Version"); }
        }

        public BitmapImage LoginLeftImgUrl
        {
            get { return _bitmap; }
            set { _bitmap = value; RaisePropertyChanged("LoginLeftImgUrl"); }
        }

        /// <summary>
        /// 登录界面左侧图片区域宽度
        /// </summary>
        public string LeftImgWeight
        {
            get { return _leftimgweight; }
            set { _leftimgweight = value; RaisePropertyChanged(() => LeftImgWeight); }
        }

        /// <summary>
        /// 登录界面宽度
        /// </summary>
        public int LoginWindowWeight
        {
            get { return _loginWindowWeight; }
            set { _loginWindowWeight = value; RaisePropertyChanged(() => LoginWindowWeight); }
        }

        /// <summary>
        /// Each read of these properties builds a new RelayCommand, so every binding that reads one
        /// gets its own instance.
        /// </summary>
        public ICommand LoginCommand => new RelayCommand(LoginCommandFuc);

        public ICommand ButtonBaseClickCommand => new RelayCommand<object>(ButtonBaseClick);
        public ICommand SwitchUserCommand => new RelayCommand(SwitchUserCommandFuc);

        public LockScreenViewModel()
        {
            UserInfo = ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.SysUserModel;

            string url = AppDomain.CurrentDomain.BaseDirectory;

            string loginimg = "";
            // Only a primary screen exactly 1024 pixels wide takes the alternate left-image width
            // and image path; any other width, e.g. 1920, keeps the field's default width and uses
            // the other path.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width == 1024)
            {
                LeftImgWeight = SelectLangConvertNetData.GetLangText(address: 679);
                loginimg = System.IO.Path.Combine(url + SelectLangConvertNetData.GetLangText(address: 677), SelectLangConvertNetData.GetLangText(address: 681));
            }
            else
            {
                loginimg = System.IO.Path.Combine(url + SelectLangConvertNetData.GetLangText(address: 680), SelectLangConvertNetData.GetLangText(address: 682));
            }


            // If the image file does not exist, LoginLeftImgUrl stays null.
            if (System.IO.File.Exists(loginimg))
            {
                LoginLeftImgUrl = new BitmapImage(new Uri(loginimg, UriKind.Absolute));
            }


            // A positive OEMID replaces the title with the OEM ticket title and shows the OEM
            // elements in place of the standard ones.
            if (ComBusinessLayer.BaseBusiness.OEMService.OEMID > 0)
            {
                SoftName = ComBusinessLayer.BaseBusiness.OEMService.TicketTitle;
                OEMVisibility = Visibility.Visible;
                StandVisibility = Visibility.Collapsed;
            }
            // The window width is set to the full primary screen width in pixels.
            LoginWindowWeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        }


        private void LoginCommandFuc()
        {
            // Plain string equality on the typed text; a mismatch shows a message box and leaves
            // Password as typed so the user can correct it.
            if (UserInfo.pwd == Password)
            {
                _OkcloseAction();
            }
            else
            {
                CMessageBox.Show(SelectLangConvertNetData.GetLangText(address: 683), 3);
            }
        }
        private void ButtonBaseClick(object sender)
        {
            // Buttons pass themselves as the command parameter; any sender that is not a Button is
            // ignored.
            Button temp =sender as Button;
            if (temp != null)
            {
                // The button's Name is matched against localized texts to pick the backspace or
                // clear action, and each of these returns early so nothing is appended.
                if (temp.Name == SelectLangConvertNetData.GetLangText(address: 142))//backspace
                {
                    // Backspace drops the last character, e.g. "123" becomes "12"; a
                    // one-character, empty or null Password becomes empty.
                    if (Password != null && Password.Length > 1)
                    {
                        Password = Password.Substring(0, Password.Length - 1);
                    }
                    else
                    {
                        Password = string.Empty;
                    }
                    pwdFocus();
                    return;
                }
                if (temp.Name == SelectLangConvertNetData.GetLangText(address: 143))//Clear
                {
                    Password = string.Empty;
                    pwdFocus();
                    return;
                }
                // Any other button appends its Content text; C# concatenation treats a null
                // Password as empty, so a first press of "5" gives "5".
                Password = Password + temp.Content.ToString();
                // Focus goes back to the password box after each key except those whose content
                // contains a dot.
                if (!temp.Content.ToString().Contains("."))
                {
                    pwdFocus();
                }
            }
        }

        /// <summary>
        /// Assigned by the view and invoked after each edit to return focus to the password box.
        /// </summary>
        public LoginViewModel.TxtFocus pwdFocus;

        /// <summary>
        /// 切换账号
        /// </summary>
        private void SwitchUserCommandFuc()
        {
            // Switching account is done by restarting the program through Program.ReStart.
            Program.ReStart();
        }


    }
}
