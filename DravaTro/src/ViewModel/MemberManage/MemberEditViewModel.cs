/*
 * Backs a member-edit dialog. It holds one member record, fills three option lists for sex,
 * birthday type and original-member flag, and offers commands to save, cancel, change the password
 * and reset the password. The constructor folds the solar and lunar birthday fields into one
 * editable date plus a type flag. Saving splits that date back into the right field before calling
 * the API member business's update. Closing the dialog goes through the base class's close
 * methods.
 */
using DravaTro.View.MemberManage;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.DtoModels;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using StyleCommon.CommControls.CMessageBox;
using SeviceLayer;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace DravaTro.ViewModel.MemberManage
{
    /// <summary>
    /// 会员编辑视图模型
    /// </summary>
    public class MemberEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Used for both the update and the password reset calls.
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
                // Raising the change lets bound controls pick up a record that is replaced as a
                // whole, not only edits to its fields.
                RaisePropertyChanged(() => this.Member);
            }
        }

        /// <summary>
        /// 性别列表
        /// </summary>
        private ObservableCollection<object> mSexList = new ObservableCollection<object>();
        public ObservableCollection<object> SexList
        {
            get { return mSexList; }
            set { mSexList = value; RaisePropertyChanged(() => this.SexList); }
        }

        /// <summary>
        /// 出生类型
        /// </summary>
        private ObservableCollection<object> mBirthTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> BirthTypeList
        {
            get { return mBirthTypeList; }
            set { mBirthTypeList = value; RaisePropertyChanged(() => this.BirthTypeList); }
        }
        /// <summary>
        /// 原会员标志
        /// </summary>
        private ObservableCollection<object> mOverFlagTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> OverFlagTypeList
        {
            get { return mOverFlagTypeList; }
            set { mOverFlagTypeList = value; RaisePropertyChanged(() => this.OverFlagTypeList); }
        }


        public ICommand CancelCommand
        {
            // Each read builds a new RelayCommand with no can-execute check, so these commands are
            // always enabled.
            get { return new RelayCommand(BtnCancelClick); }
        }
        public ICommand OkCommand
        {
            get { return new RelayCommand(BtnOkClick); }
        }
        public ICommand ChangePwdCommand
        {
            get { return new RelayCommand(BtnChangePwdClick); }
        }
        public ICommand InitPwdCommand
        {
            get { return new RelayCommand(BtnInitPwdClick); }
        }
        public MemberEditViewModel(t_vip_infoDto member)
        {
            // The member must not be null, since the code below reads it at once. The passed
            // object itself is stored and edited in place, so the caller sees every change.
            this.Member = member;

            SexList.Add(new { code = "男", name = "男" });
            SexList.Add(new { code = "女", name = "女" });

            BirthTypeList.Add(new { code = "阳历", name = "0" });
            BirthTypeList.Add(new { code = "农历", name = "1" });

            OverFlagTypeList.Add(new { code = "非原会员", name = "0" });
            OverFlagTypeList.Add(new { code = "原会员", name = "1" });



            //判断阳历日期是否为空,不为空则为阳历日期
            if ( Member.birthday != null && Member.birthday!=default(DateTime) && Member.birthday > CommBusiness.GetDefaultDateTime())
            {
                // A solar date counts as set only if it is not null, not default(DateTime) and
                // later than the common default date. Such a date selects type 0.
                Member.birthdaytype = 0;
            }
            else
            {

                //判断阴历日期是否为空,不为空则为阴历日期
                if (Member.birthdaylan != null && Member.birthdaylan != default(DateTime) && Member.birthdaylan > CommBusiness.GetDefaultDateTime())
                {
                    // With no solar date, a set lunar date selects type 1. It is copied into
                    // birthday so the single date editor shows it. If neither date is set,
                    // birthdaytype keeps its incoming value.
                    Member.birthdaytype = 1;
                    Member.birthday = Member.birthdaylan;
                }
            }
        }

        private void BtnCancelClick()
        {
            BaseClose();
        }
        private void BtnOkClick()
        {
            // A blank or whitespace-only mobile number stops the save before any birthday field is
            // touched.
            if (string.IsNullOrWhiteSpace(Member.mobile))
            {
                CMessageBox.Show("手机号码不能为空", 3, "");
                return;
            }

            // For example, a lunar birthday edited to 1990-03-05 is saved as birthdaylan =
            // 1990-03-05 with birthday set to the default date. A solar birthday keeps its value,
            // and birthdaylan is set to the default date.
            if (Member.birthdaytype == 1)
            {
                Member.birthdaylan = Member.birthday;
                Member.birthday = Convert.ToDateTime(CommBusiness.GetDefaultDateTime());
            }
            else
            {
                Member.birthdaylan = Convert.ToDateTime(CommBusiness.GetDefaultDateTime());
            }

            var res = memberBus.MemberUpdate(Member);
            if (!res.Success)
            {
                // On failure the lunar date is put back into birthday so the form still shows what
                // was edited. In the solar case birthday was never changed.
                if (Member.birthdaytype == 1)
                {
                    Member.birthday = Member.birthdaylan;
                }
                CMessageBox.Show(res.Message, 3, "");
                return;
            }

            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);
            BaseOKClose();
        }

        /// <summary>
        /// 修改登陆密码
        /// </summary>
        private void BtnChangePwdClick()
        {
            MemberChangePwdView wind = new MemberChangePwdView(Member.DeepClone());

            var res = wind.ShowDialog(OwnerWindow);
            // Only an explicit false result keeps this editor open. A true or null result closes
            // it with an OK result.
            if (res != null && (bool)res == false)
            {
                return;
            }

            BaseOKClose();
        }

        private void BtnInitPwdClick()
        {
            // Any answer other than OK cancels the reset.
            if (CMessageBox.Show("是否确定重置会员密码?", "", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            var res = memberBus.MemberResetPwd(Member);
            if (!res.Success)
            {
                CMessageBox.Show(res.Message, 3, "");
                return;
            }
            // After a successful reset the dialog stays open, unlike a save, and the in-memory
            // password is emptied.
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", 3);

            //清空密码
            Member.password = "";
        }
    }
}
