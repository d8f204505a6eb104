/*
 * Shows the logged-in user's details and opens the password-change dialog for that user.
 */
using AutoMapper;
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using ComBusinessLayer.BaseBusiness;
using DravaTro.View.ReportManage;
using DravaTro.ViewModel.ReportManage;
using DravaTro.View.IndexManage;
using DravaTro.Controls;

namespace DravaTro.ViewModel.IndexManage
{
    public class UserInfoViewModel : BaseViewModel
    {
        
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

        public ICommand UpdatePwdCommand
        {
            get
            {
                return new RelayCommand(_UpdatePwdCommand);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public UserInfoViewModel()
        {
            // Converts the logged-in sys_user to a sys_userDto once, at construction; the password
            // dialog later checks the typed current password against this object's pwd.
            userInfo = CommBusiness.systemParam.SysUserModel.Convert<sys_user, sys_userDto>();
        }

        private void _UpdatePwdCommand()
        {
            // The dialog is owned by this view's window. This view closes only when ShowDialog
            // returns true, so a cancelled or failed change leaves it open.
            bool? isOk = new UpdateUserPwdView(userInfo).ShowDialog(OwnerWindow);
            if (isOk == true)
            {
                _closeAction();
            }
        }
    }
}
