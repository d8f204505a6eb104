/*
 * Edits a member's details in a dialog bound to Member and offers a sex choice list built in the
 * constructor. Ok requires a mobile number, then sends the whole member to the web API update and
 * closes with an OK result on success. The change-password command opens the password dialog over
 * this window. Once that dialog succeeds, it also closes this one with an OK result.
 */
using DravaTro.View.MemberManage;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;
namespace DravaTro.ViewModel.MemberManage
{
    public class MemberEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Web API business used for the member update.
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

        /// <summary>
        /// Holds anonymous objects, so bindings reach Id and Name only by property path.
        /// </summary>
        ObservableCollection<object> _sexList = new ObservableCollection<object>();
        public ObservableCollection<object> SexList
        {
            get { return _sexList; }
            set
            {
                _sexList = value;
                RaisePropertyChanged(() => SexList);
            }
        }

        #endregion
        public ICommand CancelCommand => new RelayCommand(CancelCommandExecute);
        public ICommand OkCommand => new RelayCommand(Ok);
        public ICommand ChangePwdCommand => new RelayCommand(ChangePassword);

        #region 构造函数

        /// <summary>
        /// Member is stored as passed, not copied, so binding edits change the caller's object even
        /// if the update fails or the dialog is cancelled.
        /// </summary>
        public MemberEditViewModel(t_vip_infoDto member)
        {
            this.Member = member;
            // Id is the code and Name the displayed label for each choice.
            SexList.Add(new { Id = "male", Name = "男" });
            SexList.Add(new { Id = "female", Name = "女" });
        }
        #endregion
        #region 方法
        private void CancelCommandExecute()
        {
            this.BaseClose();
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Ok()
        {
            //验证
            if (string.IsNullOrWhiteSpace(Member.mobile))
            {
                CMessageBox.Show("请输入手机号！", CMessageBoxIcon.Information);
                return;
            }

            // The mobile number is the only field checked before this call; any other rejection
            // comes back as result.Message from the API.
            var result = _IWebApiMemberBusiness.MemberUpdate(Member);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxIcon.Information);
                return;
            }
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully, "", CMessageBoxIcon.Information);
            BaseOKClose();
        }
        /// <summary>
        /// 改密码
        /// </summary>
        private void ChangePassword()
        {
            // 打开修改密码窗口
            MemberChangePwdView window = new MemberChangePwdView(Member.DeepClone());
            // The password dialog is modal over OwnerWindow; a false result means it was
            // cancelled, and this editor stays open.
            var result = window.ShowDialog(OwnerWindow);
            if (result == false)
            {
                return;
            }
            var vm = (MemberChangePwdViewModel)window.DataContext;
            // Closing as OK here skips MemberUpdate, so the caller sees success from the password
            // change alone.
            BaseOKClose();
        }
        #endregion
    }


}
