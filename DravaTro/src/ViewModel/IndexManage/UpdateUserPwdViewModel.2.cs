/*
 * Lets the signed-in user change their password. The dialog binds the current, new and
 * confirmation fields. The OK command checks these fields against each other and against the
 * password in the passed-in user record, then sends the change to the login business layer. On
 * success it shows a message, calls Program.ReStart and then invokes the inherited close action.
 * On failure it shows the message returned by that call.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;


using System.Windows.Input;


namespace DravaTro.ViewModel.IndexManage
{
    public class UpdateUserPwdViewModel : BaseViewModel
    {
        /// <summary>
        /// Business object created with the view model; only its UpdateUserPwd is used here.
        /// </summary>
        private ILoginBusiness imp = new LoginBusiness();
      
       
        /// <summary>
        /// 当前用户信息
        /// </summary>
        private sys_userDto _userInfo;
        public sys_userDto userInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; RaisePropertyChanged(() => userInfo); }
        }

        /// <summary>
        /// 当前密码
        /// </summary>
        private string _userPwd;
        public string UserPwd
        {
            get { return _userPwd; }
            set { _userPwd = value; RaisePropertyChanged(() => UserPwd); }
        }

        /// <summary>
        /// 新密码
        /// </summary>
        private string _userNewPwd;
        public string UserNewPwd
        {
            get { return _userNewPwd; }
            set { _userNewPwd = value; RaisePropertyChanged(() => UserNewPwd); }
        }

        /// <summary>
        /// 确认密码
        /// </summary>
        private string _userNewVerifyPwd;
        public string UserNewVerifyPwd
        {
            get { return _userNewVerifyPwd; }
            set { _userNewVerifyPwd = value; RaisePropertyChanged(() => UserNewVerifyPwd); }
        }

        /// <summary>
        /// A new RelayCommand is built on each get with no CanExecute, so all validation happens
        /// inside DoOkCommand, which stops at the first failed check with a warning.
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(DoOkCommand); }
        }


        public UpdateUserPwdViewModel(sys_userDto userinfo)
        {
            this.userInfo = userinfo;
        }

        private void DoOkCommand()
        {

            if (string.IsNullOrWhiteSpace(UserPwd))
            {
                CMessageBox.Show("密码不能为空", CMessageBoxIcon.Warning);
                return;
            }

            // This runs before the stored-password match, so entering the same value in both
            // fields, e.g. "abc" and "abc", warns about reuse even when "abc" is not the current
            // password.
            if (UserPwd == UserNewPwd)
            {
                CMessageBox.Show("新密码和当前密码一致,请重新输入", CMessageBoxIcon.Warning);
                return;
            }
            if (UserPwd != userInfo.pwd)
            {
                CMessageBox.Show("原密码错误，请重新确认", CMessageBoxIcon.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(UserNewPwd))
            {
                CMessageBox.Show("新密码不能为空", CMessageBoxIcon.Warning);
                return;
            }
            if (UserNewPwd != UserNewVerifyPwd)
            {
                CMessageBox.Show("确认密码与新密码不一致", CMessageBoxIcon.Warning);
                return;
            }
            // Reached only when all five checks pass; the result's Success flag chooses between
            // restarting and showing rt.Message.
            var rt = imp.UpdateUserPwd(userInfo.userid, UserPwd, UserNewPwd, UserNewVerifyPwd);
            if (rt.Success)
            {
                CMessageBox.Show("修改成功!请重新登录", CMessageBoxIcon.Warning);
                Program.ReStart();
                _OkcloseAction.Invoke();
            }
            else
            {
                CMessageBox.Show(rt.Message, CMessageBoxIcon.Warning);
            }
        }
    }
}
