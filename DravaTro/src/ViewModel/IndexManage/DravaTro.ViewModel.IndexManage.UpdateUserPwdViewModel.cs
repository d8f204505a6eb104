/*
 * Changes the logged-in user's password after local checks, then restarts the program on success.
 * The typed current password is compared with the pwd held in the userInfo passed to the
 * constructor. The server call receives the user id together with all three entered values.
 * Validation stops at the first failed check and shows its message.
 */
using AutoMapper;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.ClientModels;
using SeviceLayer.Print;
using StyleCommon.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using DravaTro.View.ReportManage;
using DravaTro.ViewModel.ReportManage;
using ComBusinessLayer.WebApiBusiness;
using Models.ReportModels;

namespace DravaTro.ViewModel.IndexManage
{
    public class UpdateUserPwdViewModel : BaseViewModel
    {
        private ComBusinessLayer.IWebApiBusiness.ILoginBusiness loginBusiness = new LoginBusiness();

        public sys_userDto userInfo
        {
            get
            {
                return _userInfo;
            }
            set
            {
                _userInfo = value;
                this.RaisePropertyChanged(() => userInfo);
            }
        }
        private sys_userDto _userInfo;

        public string UserPwd
        {
            get
            {
                return _UserPwd;
            }
            set
            {
                _UserPwd = value;
                this.RaisePropertyChanged(() => UserPwd);
            }
        }
        private string _UserPwd;

        public string UserNewPwd
        {
            get
            {
                return _UserNewPwd;
            }
            set
            {
                _UserNewPwd = value;
                this.RaisePropertyChanged(() => UserNewPwd);
            }
        }
        private string _UserNewPwd;

        public string UserNewVerifyPwd
        {
            get
            {
                return _UserNewVerifyPwd;
            }
            set
            {
                _UserNewVerifyPwd = value;
                this.RaisePropertyChanged(() => UserNewVerifyPwd);
            }
        }
        private string _UserNewVerifyPwd;

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(_OkCommand);
            }
        }

        public UpdateUserPwdViewModel(sys_userDto userinfo)
        {
            // userInfo must be non-null, because _OkCommand reads its pwd and userid.
            userInfo = userinfo;
        }

        private void _OkCommand()
        {
            if (string.IsNullOrWhiteSpace(UserPwd))
            {
                CMessageBox.Show("当前密码不能为空", 3, "");
                return;
            }
            // Runs before the current password is verified and before the new one is tested for
            // blank. Entering "abc" in both fields therefore reports only that the passwords
            // match, even if "abc" is not the current password.
            if (UserPwd == UserNewPwd)
            {
                CMessageBox.Show("新密码不能与当前密码相同", 3, "");
                return;
            }
            if (UserPwd != userInfo.pwd)
            {
                CMessageBox.Show("当前密码错误", 3, "");
                return;
            }
            if (string.IsNullOrWhiteSpace(UserNewPwd))
            {
                CMessageBox.Show("新密码不能为空", 3, "");
                return;
            }
            // The comparison is exact, so a difference in case or whitespace counts as a mismatch.
            if (UserNewPwd != UserNewVerifyPwd)
            {
                CMessageBox.Show("两次输入的新密码不一致", 3, "");
                return;
            }

            var result = loginBusiness.UpdateUserPwd(userInfo.userid, UserPwd, UserNewPwd, UserNewVerifyPwd);
            if (result.Success)
            {
                CMessageBox.Show("密码修改成功", 3, "");
                // On success the program is restarted first and this dialog closed after; on
                // failure the dialog stays open with the server's message so the user can try
                // again.
                Program.ReStart();
                _OkcloseAction();
            }
            else
            {
                CMessageBox.Show(result.Message, 3, "");
            }

        }
    }
}
