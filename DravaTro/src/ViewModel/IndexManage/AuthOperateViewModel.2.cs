/*
 * Asks the user to prove their identity and their right to use one menu before an operation goes
 * ahead. The check is done either by card number or by account and password, depending on which
 * tab is selected. Ok looks the user up through the user business object. When the account tab is
 * used, it also compares the stored password. It then checks the user's role against the menu id
 * given to the constructor. Each failure shows a warning, clears the bad input and moves focus
 * back through a callback that the view supplies. Only a passing check closes the window with an
 * OK result.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Linq.Expressions;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class AuthOperateViewModel : BaseViewModel
    {
        /// <summary>
        /// Created per instance: user lookups by card or by code, and the menu lookup that builds
        /// the window title.
        /// </summary>
        private IUserBusiness _bUser = new ComBusinessLayer.BaseBusiness.UserBusiness();
        private ISysAuthBusiness _bSysAuth = new ComBusinessLayer.BaseBusiness.SysAuthBusiness();
        private string _inputCode;
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        private string _rfid;
        public string Rfid
        {
            get { return _rfid; }
            set
            {
                _rfid = value;
                RaisePropertyChanged(() => Rfid);
            }
        }
        private int _tabSelectedIndex;
        /// <summary>
        /// Index 0 selects the card tab in Ok; any other value selects the account and password
        /// tab.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                _tabSelectedIndex = value;
                RaisePropertyChanged(() => TabSelectedIndex);
            }
        }

        public sys_userDto authUser;
        private string menuID;
        /// <summary>
        /// Appends the trimmed menu name when the menu is found, e.g. a menu named " Refund " gives
        /// the title "权限确认[Refund]"; an unknown id leaves the bare title.
        /// </summary>
        public AuthOperateViewModel(string menuid)
        {
            menuID = menuid;
            WinTitle = "权限确认";

            var menuDto = _bSysAuth.GetMenuDto(menuid);
            if (menuDto != null)
            {
                WinTitle += "[" + menuDto.name.Trim() + "]";
            }
        }

        /// <summary>
        /// Ok invokes these focus callbacks with no null check, so the view must assign them before
        /// OkCommand can run.
        /// </summary>
        public System.Action _txtInputFocus;
        public System.Action _txtPasswodFocus;

        public System.Action _txtRfidFocus;

        public ICommand CancelCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Cancel); }
        }

        private void Cancel()
        {
            // 关闭窗口
            BaseClose();
        }

        public ICommand OkCommand
        {
            get { return new GalaSoft.MvvmLight.Command.RelayCommand(Ok); }
        }

        private void Ok()
        {
            sys_user myuser = null;

            if (TabSelectedIndex == 0)
            {
                // 未输入
                if (string.IsNullOrWhiteSpace(Rfid))
                {
                    CMessageBox.Show("请输入卡号！", StyleCommon.CommControls.NotifyType.Warning);
                    _txtRfidFocus();
                    return;
                }

                myuser = _bUser.QueryUserByRfid(Rfid);
                if (myuser == null)
                {
                    CMessageBox.Show("卡号不在该系统，请重新输入或者更换账号！", StyleCommon.CommControls.NotifyType.Warning);
                    Rfid = "";
                    _txtRfidFocus();
                    return;
                }
            }
            else
            {
                // 未输入
                if (string.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show("请输入账号！", StyleCommon.CommControls.NotifyType.Warning);
                    _txtInputFocus();
                    return;
                }
                // 查询账号
                myuser = _bUser.QueryUserByCode(InputCode);
                if (myuser == null)
                {
                    CMessageBox.Show("系统中不存在账号【" + InputCode + "】！", StyleCommon.CommControls.NotifyType.Warning);
                    InputCode = "";
                    _txtInputFocus();
                    return;
                }

                // 密码检验
                if (!string.IsNullOrWhiteSpace(myuser.pwd) && !myuser.pwd.Equals(Password))
                {
                    CMessageBox.Show("密码错误！", StyleCommon.CommControls.NotifyType.Warning);
                    Password = "";
                    _txtPasswodFocus();
                    return;
                }
            }

            //菜单权限检验
            if (!UserAuthManageHelper.CheckMenuAuthByRoleID(menuID, myuser.roleid))
            {
                CMessageBox.Show("您无操作权限！", StyleCommon.CommControls.NotifyType.Warning);
                InputCode = "";
                Password = "";
                Rfid = "";
                if (TabSelectedIndex == 0)
                    _txtRfidFocus();
                else
                    _txtInputFocus();

                return;
            }

            BaseOKClose();
        }
        
    }
}
