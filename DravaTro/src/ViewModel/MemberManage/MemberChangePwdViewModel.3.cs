/*
 * Drives the change-password dialog for one member. The bound fields hold the original, new and
 * repeated passwords. The OK command runs local validation, asks for confirmation, then sends the
 * change through the web API member business. On success the member returned by the API replaces
 * Member, a log line is written, and the dialog closes with an OK result; Cancel closes without
 * one. Focus callbacks let the view move the cursor to whichever field a check rejected.
 */
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using System.Windows.Input;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;

namespace DravaTro.ViewModel.MemberManage
{
    public class MemberChangePwdViewModel : BaseViewModel
    {
        /// <summary>
        /// Web API business that performs the password change in Ok.
        /// </summary>
        IApiMemberBusiness _IWebApiMemberBusiness = new ApiMemberBusiness();
        IMemberBusinss _IMemberBusinss = new MemberBusinss();
        #region 属性

        t_vip_infoDto member;
        public t_vip_infoDto Member
        {
            get { return member; }
            set
            {
                member = value;
                RaisePropertyChanged(() => Member);
            }
        }

        string orgPassword;
        public string OrgPassword
        {
            get { return orgPassword; }
            set
            {
                orgPassword = value;
                RaisePropertyChanged(() => OrgPassword);
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null because Validation calls Trim on it directly;
        /// the same holds for the confirmation field below.
        /// </summary>
        string newPassword = "";
        public string NewPassword
        {
            get { return newPassword; }
            set
            {
                newPassword = value;
                RaisePropertyChanged(() => NewPassword);
            }
        }
        string reNewPassword = "";
        public string ReNewPassword
        {
            get { return reNewPassword; }
            set
            {
                reNewPassword = value;
                RaisePropertyChanged(() => ReNewPassword);
            }
        }

        #endregion
        /// <summary>
        /// Expression-bodied, so each read builds a new RelayCommand wrapping the same handler.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(CancelCommandExecute);
        public ICommand OkCommand => new RelayCommand(Ok);
        /// <summary>
        ///  焦点：原密码
        /// </summary>
        public System.Action _orgFocus;

        /// <summary>
        /// 焦点：新密码
        /// </summary>
        public System.Action _newFocus;

        /// <summary>
        /// 焦点 ：确认密码
        /// </summary>
        public System.Action _reNewFocus;

        #region 构造函数

        /// <summary>
        /// The caller supplies the member whose password field Validation checks the typed original
        /// password against.
        /// </summary>
        public MemberChangePwdViewModel(t_vip_infoDto member)
        {
            this.Member = member;
        }
        #endregion
        #region 方法
        private void CancelCommandExecute()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 更改会员密码
        /// </summary>
        private void Ok()
        {
            //验证
            if (Validation() < 0) return;
            // Runs only after Validation returns a non-negative value; any answer but Yes leaves
            // the dialog open with its inputs intact.
            if (CMessageBox.Show(ConstantMessages.ConfirmChangePassword, Title, CMessageBoxButton.YesNo) != CMessageBoxResult.Yes)
                return;

            var result = _IWebApiMemberBusiness.MemberChangePwd(Member, OrgPassword, NewPassword);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return;
            }
            // The API result's Data is cast to the member type, so a successful call must return
            // the updated member there.
            Member = (t_vip_infoDto)result.Data;
            CMessageBox.ShowOK(ConstantMessages.SaveSuccessfully, "", CMessageBoxIcon.Information);
            Log4NetService.NotesToFile("更改会员密码");
            BaseOKClose();
        }
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        private int Validation()
        {
            // Trimming writes back through the setters, so the view shows the trimmed text too.
            NewPassword = NewPassword.Trim();
            ReNewPassword = ReNewPassword.Trim();
            // A filled new password with an empty confirmation only focuses the confirmation box,
            // with no message. If both are empty, this check passes and the next comparison sees
            // two equal empty strings.
            if (string.IsNullOrWhiteSpace(ReNewPassword) && !string.IsNullOrWhiteSpace(NewPassword))
            {
                _reNewFocus?.Invoke();
                return -1;
            }
            if (!ReNewPassword.Equals(NewPassword))
            {

                CMessageBox.Show(ConstantMessages.NewPasswordDiffWaring, CMessageBoxIcon.Information);
                return -1;
            }
            // The typed original password is compared with the member's stored password here. Null
            // on either side counts as an empty string, so two nulls pass.
            if ((OrgPassword ?? "") != (Member.password ?? ""))
            {
                CMessageBox.Show(ConstantMessages.OldPasswordError, CMessageBoxIcon.Information);
                _orgFocus?.Invoke();
                return -1;
            }
            // Reached only when the new password and its confirmation match, so comparing the
            // confirmation with the original is the same as comparing the new password.
            if (ReNewPassword.Equals(OrgPassword))
            {
                CMessageBox.Show(ConstantMessages.NewPasswordEqualOldPass, CMessageBoxIcon.Information);
                return -1;
            }
            // Ok only tests for a negative result; every rejection returns -1 and success returns
            // 1.
            return 1;
        }
        #endregion
    }
}
