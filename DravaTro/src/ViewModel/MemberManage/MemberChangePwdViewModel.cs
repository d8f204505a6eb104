/*
 * Runs the change-password dialog for one member. The dialog collects the old password, the new
 * password and a repeat of it. When OK is pressed, CheckData checks the fields and the user is
 * asked to confirm. Then memberBus.MemberChangePwd is called, and on success Member is replaced
 * with the returned data before the dialog logs and closes. Any failed check or failed call leaves
 * the dialog open.
 */
using DravaTro.View.MemberManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using System;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;


namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 修改密码页面视图模型
    /// </summary>
    public class MemberChangePwdViewModel : BaseViewModel
    {
        /// <summary>
        /// memberBus sends the password change in BtnOkClick.
        /// </summary>
        IApiMemberBusiness memberBus = new ApiMemberBusiness();
        ComBusinessLayer.IBaseBusiness.IMemberBusinss memberBus1 = new ComBusinessLayer.BaseBusiness.MemberBusinss();

        private t_vip_infoDto mMember;
        public t_vip_infoDto Member
        {
            get { return mMember; }
            set
            {
                mMember = value;
                RaisePropertyChanged(() => this.Member);
            }
        }
        private string mOrgPassword;
        public string OrgPassword
        {
            get { return mOrgPassword; }
            set
            {
                mOrgPassword = value;
                RaisePropertyChanged(() => this.OrgPassword);
            }
        }
        

        /// <summary>
        /// These two start as empty strings rather than null, so the Trim calls in CheckData work
        /// before the user types. OrgPassword starts as null, and CheckData only compares it, so
        /// null does not throw.
        /// </summary>
        private string mNewPassword = "";
        public string NewPassword
        {
            get { return mNewPassword; }
            set
            {
                mNewPassword = value;
                RaisePropertyChanged(() => this.NewPassword);
            }
        }

        private string mReNewPassword = "";
        public string ReNewPassword
        {
            get { return mReNewPassword; }
            set
            {
                mReNewPassword = value;
                RaisePropertyChanged(() => this.ReNewPassword);
            }
        }

        public ICommand CancelCommand
        {
            get { return new RelayCommand(BtnCancelClick); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(BtnOkClick); }
        }

        /// <summary>
        /// The view assigns these focus callbacks. This class invokes only _reNewFocus, and it uses
        /// ?. so an unassigned callback is skipped.
        /// </summary>
        public Action _orgFocus;
        public Action _newFocus;
        public Action _reNewFocus;

        public MemberChangePwdViewModel(t_vip_infoDto member)
        {
            this.Member = member;
        }

        private void BtnCancelClick()
        {
            BaseClose();
        }
        /// <summary>
        /// The steps run in this order: check the fields, ask to confirm, call the service. A
        /// cancelled confirmation or a failed result returns early, and the service message is
        /// shown on failure.
        /// </summary>
        private void BtnOkClick()
        {
            if (CheckData() < 0)
            {
                return;
            }

            if (CMessageBox.Show(ConstantMessages.ConfirmChangePassword, "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            var res = memberBus.MemberChangePwd(Member, OrgPassword, NewPassword);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3, "");
                return;
            }
            // The as cast yields null if res.Data is not a t_vip_infoDto.
            Member = res.Data as t_vip_infoDto;

            CMessageBox.ShowOK(ConstantMessages.SaveSuccessfully, "", 3);
            Log4NetService.NotesToFile("database update");
            BaseOKClose();
        }

        /// <summary>
        /// 增 修 验证
        /// </summary>
        /// <returns></returns>
        private int CheckData()
        {
            // The trimmed values are written back through the setters, so the view shows them.
            // OrgPassword is not trimmed.
            NewPassword = NewPassword.Trim();
            ReNewPassword = ReNewPassword.Trim();

            // A blank repeat with a non-blank new password moves focus to the repeat box and fails
            // with no message. If both are blank, the check falls through to the later rules.
            if (string.IsNullOrWhiteSpace(ReNewPassword))
            {
                if (!string.IsNullOrWhiteSpace(NewPassword))
                {    
                    _reNewFocus?.Invoke();
                    return -1;
                }
            }

            if (!ReNewPassword.Equals(NewPassword))
            {
                CMessageBox.Show(ConstantMessages.NewPasswordDiffWaring, 3, "");
                return -1;
            }

            // This check is skipped only when OrgPassword and Member.password are both null or
            // whitespace. Otherwise they must match exactly. For example, a stored "123" against
            // an entered "123 " fails.
            if ((!string.IsNullOrWhiteSpace(OrgPassword) || !string.IsNullOrWhiteSpace(Member.password))
                && OrgPassword != Member.password)
            {
                CMessageBox.Show(ConstantMessages.OldPasswordError, 3, "");
                return -1;
            }

            // This rejects a new password equal to the old one that was entered. A null
            // OrgPassword never matches here.
            if (ReNewPassword.Equals(OrgPassword))
            {
                CMessageBox.Show(ConstantMessages.NewPasswordEqualOldPass, 3, "");
                return -1;
            }
            return 1;
        }
    }
}
