/*
 * Shows the current user's details, converted into a DTO from the system parameter's user model on
 * construction. It also opens the password-change dialog from a command, and when that dialog
 * reports true it invokes its inherited close action.
 */
using ComBusinessLayer.BaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using System;

using System.Windows.Input;
using DravaTro.View.IndexManage;

namespace DravaTro.ViewModel.IndexManage
{
    public class UserInfoViewModel : BaseViewModel
    {

        /// <summary>
        /// 当前用户信息
        /// </summary>
        private sys_userDto _userInfo;
        public sys_userDto userInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; RaisePropertyChanged(() => userInfo); }
        }

        public ICommand UpdatePwdCommand
        {
            get { return new RelayCommand(UpdatePwdDo); }
        }


        public UserInfoViewModel()
        {
            userInfo = DtoMapper.Convert<sys_user, sys_userDto>(CommBusiness.systemParam.SysUserModel);
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        private void UpdatePwdDo()
        {
           // Comparing with true leaves this view open unless the dialog reports success.
           var views= new UpdateUserPwdView(userInfo).ShowDialog(OwnerWindow);
            if (views == true)
            {
                _closeAction.Invoke();
            }
        }
    }
}
