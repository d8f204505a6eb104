/*
 * Backs a change-password dialog. OkCommand checks the bound old, new and confirmation password
 * fields in a fixed order. If they pass, it sends the user id and all three values through the
 * login business object and reports the outcome. The user record comes in through the constructor
 * and supplies both the id and the stored password that the old entry is compared with. On success
 * it calls Program.ReStart and then the close action from BaseViewModel.
 */
using DravaTro.View.IndexManage;
using ComBusinessLayer.IWebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.ClientModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class UpdateUserPwdViewModel : BaseViewModel
    {
        #region 参数
        /// <summary>
        /// 操作用户信息
        /// </summary>
        public  sys_userDto userInfo
        {
            get { return _userInfo; }
            set
            {
                _userInfo = value;
                RaisePropertyChanged(() => userInfo);
            }
        }
        /// <summary>
        /// 原始密码
        /// </summary>
        public String UserPwd
        {
            get { return _userPwd; }
            set
            {
                _userPwd = value;
                RaisePropertyChanged(() => UserPwd);
            }
        }
        /// <summary>
        /// 新密码
        /// </summary>
        public String UserNewPwd
        {
            get { return _userNewPwd; }
            set
            {
                _userNewPwd = value;
                RaisePropertyChanged(() => UserNewPwd);
            }
        }
        /// <summary>
        /// 验证新密码
        /// </summary>
        public String UserNewVerifyPwd
        {
            get { return _userNewVerifyPwd; }
            set
            {
                _userNewVerifyPwd = value;
                RaisePropertyChanged(() => UserNewVerifyPwd);
            }
        }
        #endregion

        #region 按钮

        /// <summary>
        /// 确定按钮
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Each read of OkCommand builds a new RelayCommand. The checks below run top to
                // bottom, and the first one that fails shows its message and stops without calling
                // the business layer.
                return new RelayCommand(() =>
                {
                    if (String.IsNullOrWhiteSpace(UserPwd))
                    {
                        CMessageBox.Show("请输入原始密码", 3, "");
                        return;
                    }
                    // This runs before the old password is compared with the stored one and before
                    // the new one is checked for blank. For example, old "abc" and new "abc" stops
                    // here even when "abc" is not the stored password.
                    if (UserPwd == UserNewPwd)
                    {
                        CMessageBox.Show("密码输入与新密码相同", 3, "");
                        return;
                    }
                    // Compares the typed old password with the pwd held on the user record passed
                    // to the constructor, not with any value fetched now.
                    if (UserPwd != _userInfo.pwd)
                    {
                        CMessageBox.Show("请输入正确原始密码", 3, "");
                        return;
                    }
                    if (String.IsNullOrWhiteSpace(UserNewPwd))
                    {
                        CMessageBox.Show("请输入新密码", 3, "");
                        return;
                    }
                    // A plain string comparison, so a null new password and an empty confirmation
                    // count as different. A blank new password has already been stopped by the
                    // check above.
                    if (UserNewPwd != UserNewVerifyPwd)
                    {
                        CMessageBox.Show("新密码与验证密码不同", 3, "");
                        return;
                    }
                    // Both new values are still passed, even though they were already found equal.
                    BusunessResult result = _iLoginBusiness.UpdateUserPwd(_userInfo.userid, UserPwd, UserNewPwd, UserNewVerifyPwd);
                    if (result.Success)
                    {
                        CMessageBox.Show("修改成功", 3, "");
                        // Program.ReStart is called before the dialog's close action, and the
                        // message box above is shown before either.
                        Program.ReStart();
                        _OkcloseAction();
                        return;
                    }
                    // On failure the dialog stays open and shows the message returned by the
                    // business layer.
                    CMessageBox.Show(result.Message, 3, "");
                });
            }
        }
        #endregion

        #region 变量
        /// <summary>
        /// 登录接口
        /// </summary>
        ILoginBusiness _iLoginBusiness = new ComBusinessLayer.WebApiBusiness.LoginBusiness();

        /// <summary>
        /// 操作用户信息
        /// </summary>
        private sys_userDto _userInfo;
        /// <summary>
        /// 旧密码
        /// </summary>
        private String _userPwd;
        /// <summary>
        /// 新密码
        /// </summary>
        private String _userNewPwd;
        /// <summary>
        /// 验证新密码
        /// </summary>
        private String _userNewVerifyPwd;


        #endregion

        #region 构造函数
        public UpdateUserPwdViewModel(sys_userDto userinfo)
        {
            // Goes through the property setter so bindings are notified of the user record.
            this.userInfo = userinfo;
        }
        #endregion

    }
}
