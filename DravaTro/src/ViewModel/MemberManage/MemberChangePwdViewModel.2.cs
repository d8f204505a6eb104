/*
 * Drives a change-password dialog for one member. Validate checks the typed passwords locally, the
 * user confirms in a message box, and ApiMemberBusinessInstance sends the change. On success
 * Member is replaced by the returned data, a success box is shown, a log line is written and the
 * dialog closes via BaseOKClose. Any failure shows a message and leaves the dialog open for
 * another try.
 */
namespace DravaTro.ViewModel.MemberManage
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight;
    using System;
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.WebApiBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using ComBusinessLayer.IWebApiBusiness;
    using Models.DtoModels;
    using SeviceLayer;
    using StyleCommon.CommControls.CMessageBox;
    using System.Windows.Input;

    /// <summary>
    /// 会员管理 -修改密码 ViewModel
    /// </summary>
    public class MemberChangePwdViewModel : BaseViewModel
    {
        /// <summary>
        /// 接口会员管理业务逻辑实例
        /// </summary>
        private IApiMemberBusiness ApiMemberBusinessInstance = new ApiMemberBusiness();

        /// <summary>
        /// 本地数据库会员管理业务逻辑实例
        /// </summary>
        private IMemberBusinss MemberBusinssInstance = new MemberBusinss();

        /// <summary>
        /// 编辑会员实例
        /// </summary>
        private t_vip_infoDto _Member;
        public t_vip_infoDto Member
        {
            get { return _Member; }
            set
            {
                _Member = value;
                RaisePropertyChanged(() => Member);
            }
        }

        private string _OrgPassword;
        /// <summary>
        /// 密码
        /// </summary>
        public string OrgPassword
        {
            get { return _OrgPassword; }
            set
            {
                _OrgPassword = value;
                RaisePropertyChanged(() => OrgPassword);
            }
        }

        private string _NewPassword = "";
        /// <summary>
        /// 密码
        /// </summary>
        public string NewPassword
        {
            get { return _NewPassword; }
            set
            {
                _NewPassword = value;
                RaisePropertyChanged(() => NewPassword);
            }
        }

        private string _ReNewPassword = "";
        /// <summary>
        /// 密码
        /// </summary>
        public string ReNewPassword
        {
            get { return _ReNewPassword; }
            set
            {
                _ReNewPassword = value;
                RaisePropertyChanged(() => ReNewPassword);
            }
        }

        /// <summary>
        /// Focus callbacks set from outside, which may stay null. Of the three, only _reNewFocus is
        /// invoked here, when the confirmation is blank.
        /// </summary>
        public Action _orgFocus;

        public Action _newFocus;

        public Action _reNewFocus;

        public MemberChangePwdViewModel(t_vip_infoDto member)
        {
            Member = member;
        }

        #region 点击取消按钮

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CancelCommandAction); }
        }

        /// <summary>
        /// 取消方法
        /// </summary>
        private void CancelCommandAction()
        {
            BaseClose();
        }

        #endregion
        
        #region 点击确定按钮

        /// <summary>
        /// 点击确定按钮命令
        /// </summary>
        public ICommand OkCommand
        {
            get { return new RelayCommand(OkCommandAction); }
        }

        /// <summary>
        /// 确定命令方法
        /// </summary>
        private void OkCommandAction()
        {
            // Validate returns -1 on the first rule that fails and 1 when all pass, so any
            // negative result stops before the confirmation box.
            if (Validate() < 0)
            {
                return;
            }
            if (CMessageBox.Show(ConstantMessages.ConfirmChangePassword, "操作提示", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            // The API receives OrgPassword as typed and untrimmed, while the two new-password
            // values were trimmed in Validate.
            var resultModel = ApiMemberBusinessInstance.MemberChangePwd(Member, OrgPassword, NewPassword);
            if (!resultModel.Success)
            {
                CMessageBox.Show(resultModel.Message, 3);
                return;
            }
            Member = (t_vip_infoDto)resultModel.Data;

            CMessageBox.ShowOK(ConstantMessages.SaveSuccessfully, "操作成功", 3);
            Log4NetService.NotesToFile("会员密码修改成功！");
            BaseOKClose();
        }

        #endregion

        #region 验证

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        private int Validate()
        {
            // Trimming writes back through the setters, so the boxes show the trimmed text.
            // OrgPassword is not trimmed.
            NewPassword = NewPassword.Trim();
            ReNewPassword = ReNewPassword.Trim();
            // When the new password is non-blank and the confirmation is blank, focus moves to the
            // confirmation box with no message. If both are blank, this check passes and an empty
            // new password goes on.
            if (string.IsNullOrWhiteSpace(ReNewPassword) && !string.IsNullOrWhiteSpace(NewPassword))
            {
                _reNewFocus?.Invoke();
                return -1;
            }
            if (!ReNewPassword.Equals(NewPassword))
            {
                CMessageBox.Show(ConstantMessages.NewPasswordDiffWaring, 3);
                return -1;
            }
            // The old-password rule is skipped only when OrgPassword is blank and Member.password
            // is null or empty. Otherwise the two must match exactly, so a blank entry against a
            // stored password fails. Member must be non-null here.
            if ((!string.IsNullOrWhiteSpace(OrgPassword) || !string.IsNullOrEmpty(Member.password)) && OrgPassword != Member.password)
            {
                CMessageBox.Show(ConstantMessages.OldPasswordError, 3);
                return -1;
            }
            // ReNewPassword equals NewPassword by this point. Example: OrgPassword null, both new
            // boxes empty, stored password empty. The rule above passes and "".Equals(null) is
            // false, so Validate returns 1. With OrgPassword "" instead, this rule rejects it.
            if (ReNewPassword.Equals(OrgPassword))
            {
                CMessageBox.Show(ConstantMessages.NewPasswordEqualOldPass, 3);
                return -1;
            }
            return 1;
        }

        #endregion
    }
}
