/*
 * Backs a dialog that edits one member record. The constructor folds the record's solar and lunar
 * birthday fields into one displayed date plus a type flag. The OK command reverses that mapping
 * before sending the record to the member web API, and restores the displayed date if the update
 * fails. Cancel closes the dialog. Change-password opens a nested dialog on a deep copy of the
 * member. Reset-password asks for confirmation, calls the API and clears the local password on
 * success.
 */
namespace DravaTro.ViewModel.MemberManage
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight;
    using ComBusinessLayer.BaseBusiness;
    using ComBusinessLayer.WebApiBusiness;
    using ComBusinessLayer.IBaseBusiness;
    using ComBusinessLayer.IWebApiBusiness;
    using System.Collections.ObjectModel;
    using Models.DtoModels;
    using StyleCommon.CommControls.CMessageBox;
    using System.Windows.Input;
    using System;
    using DravaTro.View.MemberManage;

    /// <summary>
    /// 会员管理 -编辑 ViewModel
    /// </summary>
    public class MemberEditViewModel : BaseViewModel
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

        /// <summary>
        /// Both sex options carry the same code "Sex", so the entries differ only by name and
        /// position; the birthday-type list below follows the same pattern.
        /// </summary>
        private ObservableCollection<object> _SexList = new ObservableCollection<object>();
        public ObservableCollection<object> SexList
        {
            get { return _SexList; }
            set
            {
                _SexList = value;
                RaisePropertyChanged(() => SexList);
            }
        }

        private ObservableCollection<object> _BirthTypeList = new ObservableCollection<object>();
        public ObservableCollection<object> BirthTypeList
        {
            get { return _BirthTypeList; }
            set
            {
                _BirthTypeList = value;
                RaisePropertyChanged(() => BirthTypeList);
            }
        }

        /// <summary>
        /// Keeps the passed record as Member and edits it in place, so its birthday fields are
        /// rewritten here before the view binds to them.
        /// </summary>
        public MemberEditViewModel(t_vip_infoDto member)
        {
            Member = member;
            SexList.Add(new { code = "Sex", name = "该会员性别：男" });
            SexList.Add(new { code = "Sex", name = "该会员性别：女" });
            BirthTypeList.Add(new { code = "BirthType", name = "该会员生日为：阳历出生日" });
            BirthTypeList.Add(new { code = "BirthType", name = "该会员生日为：阴历出生日" });
            // A birthday counts as set only when it is non-null, not default(DateTime) and later
            // than the business default date. A set solar birthday gives type 0. Otherwise a set
            // lunar birthday gives type 1 and is copied into birthday, so the view edits a single
            // date field. If neither is set, birthdaytype keeps whatever value the record arrived
            // with.
            if(Member.birthday!=null&&Member.birthday!=default(DateTime)&& Member.birthday>CommBusiness.GetDefaultDateTime())
            {
                Member.birthdaytype = 0;
            }else if (Member.birthdaylan != null && Member.birthdaylan != default(DateTime) && Member.birthdaylan > CommBusiness.GetDefaultDateTime())
            {
                Member.birthdaytype = 1;
                Member.birthday = Member.birthdaylan;
            }
        }
        
        #region 点击取消按钮

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        public ICommand CancelCommand
        {
            // Each read of the property builds a new RelayCommand; no state is held between reads.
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
            // The mobile number is the only field checked here, and a whitespace-only value is
            // rejected the same as an empty one.
            if (String.IsNullOrWhiteSpace(Member.mobile))
            {
                CMessageBox.Show("请输入有效的手机号。", 3);
                return;
            }
            // Undoes the constructor's mapping. For type 1 the edited date moves to birthdaylan
            // and birthday becomes the default date. Any other type is treated as solar, and
            // birthdaylan is reset instead.
            if(Member.birthdaytype==1)
            {
                Member.birthdaylan = Member.birthday;
                Member.birthday = CommBusiness.GetDefaultDateTime();
            }
            else
            {
                Member.birthdaylan = CommBusiness.GetDefaultDateTime();
            }
            var resultModel = ApiMemberBusinessInstance.MemberUpdate(Member);
            if (!resultModel.Success)
            {
                // birthday was reset before the call, so a failed lunar update copies the date
                // back for display. birthdaylan still holds the date, so a retry maps it the same
                // way.
                if (Member.birthdaytype == 1)
                {
                    Member.birthday = Member.birthdaylan;
                }
                CMessageBox.Show(resultModel.Message, 3);
                return;
            }
            
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully,"", 3);
            BaseOKClose();
        }
        #endregion

        #region 点击修改密码按钮

        /// <summary>
        /// 点击修改密码按钮
        /// </summary>
        public ICommand ChangePwdCommand
        {
            get { return new RelayCommand(ChangePwdCommandAction); }
        }

        /// <summary>
        /// 修改密码方法
        /// </summary>
        private void ChangePwdCommandAction()
        {
            // The password dialog works on a deep copy, so its edits never touch this Member.
            MemberChangePwdView memberChangePwdView = new MemberChangePwdView(Member.DeepClone());
            var dialog = memberChangePwdView.ShowDialog(this.OwnerWindow);
            // Only an explicit false result returns early; any other dialog result closes this
            // editor as confirmed.
            if (dialog==false)
            {
                return;
            }
            MemberChangePwdViewModel vm = (MemberChangePwdViewModel)memberChangePwdView.DataContext;
            BaseOKClose();
        }

        #endregion

        #region 点击初始化密码按钮

        /// <summary>
        /// 点击初始化密码按钮
        /// </summary>
        public ICommand InitPwdCommand
        {
            get { return new RelayCommand(InitPwdCommandAction); }
        }

        /// <summary>
        /// 初始化密码方法
        /// </summary>
        private void InitPwdCommandAction()
        {
            if (CMessageBox.Show(ConstantMessages.ConfirmInitPassword, CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            var resultModel = ApiMemberBusinessInstance.MemberResetPwd(Member);
            if (!resultModel.Success)
            {
                CMessageBox.Show(resultModel.Message, 3);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully,"", 3);
            // After a successful reset, the local password field is emptied so the record no
            // longer carries the previous value.
            Member.password = "";
        }

        #endregion
    }
}
