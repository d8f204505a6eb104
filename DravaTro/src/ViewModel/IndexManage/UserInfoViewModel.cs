/*
 * Backs the current-user info view. The constructor maps the signed-in user's sys_user record from
 * CommBusiness.systemParam into a sys_userDto. UpdatePwdCommand opens the change-password dialog
 * modally for that user.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class UserInfoViewModel : BaseViewModel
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
        #endregion


        #region 按钮

        /// <summary>
        /// 修改密码
        /// </summary>
        public ICommand UpdatePwdCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The dialog gets this view model's userInfo, so its old-password check uses
                    // the pwd value copied in by the constructor.
                    View.IndexManage.UpdateUserPwdView view = new View.IndexManage.UpdateUserPwdView(userInfo);
                    var result = view.ShowDialog(OwnerWindow);
                    // ShowDialog returns a nullable bool, so a false or null result leaves this
                    // view open. Only true closes it.
                    if (result == true)
                    {
                        _closeAction();
                    }
                });
            }
        }


        #endregion



        /// <summary>
        /// 操作用户信息
        /// </summary>
        private sys_userDto _userInfo;


        #region 构造函数
        public UserInfoViewModel()
        {
            // Maps the record once at construction, so later changes to the stored system user are
            // not reflected here.
            this.userInfo = DtoMapper.Convert<sys_user, sys_userDto>(CommBusiness.systemParam.SysUserModel);
        }
        #endregion

    }
}
