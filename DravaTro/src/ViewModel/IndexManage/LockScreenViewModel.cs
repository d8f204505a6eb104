/*
 * Backs a lock screen that closes when the typed Password equals the stored pwd of the current
 * user. The password is built from on-screen buttons: one named button removes the last character,
 * another clears it, and any other button appends its content. The view must assign pwdFocus
 * before any button is pressed, since every branch calls it directly.
 */
using DravaTro.Common;
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models.DBModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 前台管理vm业务类
    /// </summary>
    public class LockScreenViewModel : BaseViewModel
    {
        #region 变量/属性/命令
        /// <summary>
        /// 用户信息
        /// </summary>
        private sys_user _userInfo;
        /// <summary>
        /// Set in the constructor from the shared system parameters; it raises no change
        /// notification, so later assignments do not refresh bindings.
        /// </summary>
        public sys_user UserInfo
        {
            get { return this._userInfo; }
            set { this._userInfo = value; }
        }

        private string _password;
        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                this.RaisePropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// 门店登录左边图片
        /// </summary>
        private BitmapImage _loginLeftImgUrl;
        /// <summary>
        /// Stays null when the image file is missing, leaving the view without a left image.
        /// </summary>
        public BitmapImage LoginLeftImgUrl
        {
            get { return _loginLeftImgUrl; }
            set
            {
                _loginLeftImgUrl = value;
                RaisePropertyChanged("LoginLeftImgUrl");
            }
        }

        /// <summary>
        /// 登录的Command
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                return new RelayCommand(this.Login);
            }
        }


        /// <summary>
        /// 账号密码的Focus事件
        /// </summary>
        public LoginViewModel.TxtFocus pwdFocus;

        /// <summary>
        /// 按钮的点击事件
        /// </summary>
        public ICommand ButtonBaseClickCommand
        {
            get
            {
                return new RelayCommand<object>(ButtonBaseClick);
            }
        }
        #endregion
        public LockScreenViewModel()
        {
            UserInfo = CommBusiness.systemParam.SysUserModel;
            // Joins the application base directory plus a folder segment with a file name; both
            // segments come from a string helper.
            string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + GkA59OJvsfgOuPYa4bD.mls9OBvRtcApdD7DuI1("Âæsýʺ¡ÿÅÖñäι"), GkA59OJvsfgOuPYa4bD.mls9OBvRtcApdD7DuI1("¸×ÏÉÓù°Ô±§Ú½ÓëÅ"));
            if (File.Exists(fullPath))
            {
                this.LoginLeftImgUrl = new BitmapImage(new Uri(fullPath, UriKind.Absolute));
            }
        }

        /// <summary>
        /// 登录
        /// </summary>
        private void Login()
        {
            // Plain string equality, so a null Password never matches a non-null pwd. On a match
            // the close action runs and the message is skipped.
            if (UserInfo.pwd == Password)
            {
                _OkcloseAction();
                return;
            }
            CMessageBox.Show("", 3, "");
        }

        /// <summary>
        /// 按钮的点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void ButtonBaseClick(object obj)
        {
            // Parameters that are not a Button are ignored.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == GkA59OJvsfgOuPYa4bD.mls9OBvRtcApdD7DuI1("Çã"))
                {
                    //退格按钮
                    if (this.Password != null && this.Password.Length > 1)
                    {
                        // For example, "123" becomes "12"; a null value or one of length 0 or 1
                        // falls to the else branch and becomes empty.
                        this.Password = this.Password.Substring(0, this.Password.Length - 1);
                    }
                    else
                    {
                        this.Password = string.Empty;
                    }
                    this.pwdFocus();
                }
                else if (btn.Name == GkA59OJvsfgOuPYa4bD.mls9OBvRtcApdD7DuI1("ÚÈ"))
                {
                    //清空按钮
                    this.Password = string.Empty;
                    this.pwdFocus();
                }
                else
                {
                    //数字按钮
                    this.Password = this.Password + btn.Content.ToString();
                    // Focus returns to the password box after each press, except when the content
                    // contains '.'.
                    if (!btn.Content.ToString().Contains('.'))
                    {
                        this.pwdFocus();
                    }
                }
            }
        }
    }
}
