/*
 * Verifies that a person may use one menu function, either by card number or by work code plus
 * password, and closes with an OK result only when that user's role passes the menu check. The
 * constructor stores the menu id and looks the menu up to add its name to the window title.
 * OkAction finds a user through IUserBusiness according to the selected tab, then passes the menu
 * id and the user's role id to UserAuthManageHelper. On each failure it shows a message, clears
 * the relevant input and moves focus back through a callback supplied by the view.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    /// <summary>
    /// 权限验证Model
    /// </summary>
    public class AuthOperateViewModel : BaseViewModel
    {
        /// <summary>
        /// 定义业务层接口对象
        /// </summary>
        IUserBusiness _iUserBusiness = new UserBusiness();
        /// <summary>
        /// 定义业务层接口对象
        /// </summary>
        ISysAuthBusiness _iSysAuthBusiness = new SysAuthBusiness();

        public String InputCode
        {
            get
            {
                return _inputCode;
            }
            set
            {
                _inputCode = value;
                this.RaisePropertyChanged(() => this.InputCode);
            }
        }
        private String _inputCode;

        public String Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }
        private String _Password;

        /// <summary>
        /// Rfid卡
        /// </summary>
        public String Rfid
        {
            get
            {
                return _Rfid;
            }
            set
            {
                _Rfid = value;
                this.RaisePropertyChanged(() => this.Rfid);
            }
        }
        private String _Rfid;

        /// <summary>
        /// Selects the verification mode: 0 means card verification, and any other value means work
        /// code plus password.
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return _TabSelectedIndex;
            }
            set
            {
                _TabSelectedIndex = value;
                this.RaisePropertyChanged(() => this.TabSelectedIndex);
            }
        }
        private int _TabSelectedIndex;

        /// <summary>
        /// 权限对象
        /// </summary>
        public sys_userDto authUser;

        #region Command

        /// <summary>
        /// Each read builds a new RelayCommand with no CanExecute predicate, so the bound button is
        /// never disabled by the command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(CancelAction);
            }
        }

        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(OkAction);
            }
        }

        #endregion

        #region 私有属性

        /// <summary>
        /// 菜单ID
        /// </summary>
        private String _menuId;

        #endregion

        /// <summary>
        /// 权限验证页面
        /// </summary>
        /// <param name="menuid">权限页面Id</param>
        public AuthOperateViewModel(String menuid)
        {
            _menuId = menuid;
            WinTitle = "权限验证";
            // If no menu is found the title stays the plain text set above; otherwise the trimmed
            // menu name is appended in parentheses.
            sys_menuDto menuDto = _iSysAuthBusiness.GetMenuDto(menuid);
            if (menuDto != null)
            {
                WinTitle = WinTitle + ";菜单(" + menuDto.name.Trim() + ")";
            }
        }

        #region 事件

        /// <summary>
        /// 取消事件
        /// </summary>
        private void CancelAction()
        {
            this.BaseClose();
        }

        /// <summary>
        /// The view must assign these focus callbacks; OkAction invokes them without a null check,
        /// so an unassigned callback throws when its branch runs.
        /// </summary>
        public Action _txtInputFocus;
        public Action _txtPasswodFocus;
        public Action _txtRfidFocus;

        /// <summary>
        /// 验证事件
        /// </summary>
        private void OkAction()
        {
            Models.DBModels.sys_user user = null;
            if (TabSelectedIndex == 0)
            {
                if (String.IsNullOrWhiteSpace(Rfid))
                {
                    CMessageBox.Show("卡号未检测到!", 3);
                    _txtRfidFocus();
                    return;
                }
                // Card path: no password is asked, and a matching card alone identifies the user.
                user = _iUserBusiness.QueryUserByRfid(Rfid);
                if (user == null)
                {
                    CMessageBox.Show("卡号无效!", 3);
                    Rfid = "";
                    _txtRfidFocus();
                    return;
                }
            }
            else
            {
                if (String.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show("工号未填写!", 3);
                    _txtInputFocus();
                    return;
                }
                user = _iUserBusiness.QueryUserByCode(InputCode);
                if (user == null)
                {
                    CMessageBox.Show("工号(" + this.InputCode + ")不存在!", 3);
                    InputCode = "";
                    _txtInputFocus();
                    return;
                }
                // A user whose stored pwd is null or blank passes with any Password; otherwise the
                // typed value must match exactly with ordinal, case-sensitive Equals, so pwd "abc"
                // rejects "ABC".
                if (!String.IsNullOrWhiteSpace(user.pwd) && !user.pwd.Equals(Password))
                {
                    CMessageBox.Show("密码不正确!", 3);
                    Password = "";
                    _txtPasswodFocus();
                    return;

                }
            }
            // Both paths reach here with a non-null user, and the menu check receives only that
            // user's role id.
            bool hasauth = UserAuthManageHelper.CheckMenuAuthByRoleID(_menuId, user.roleid);
            if (!hasauth)
            {
                CMessageBox.Show("当前功能暂无操作权限!", 3);
                // All three inputs are cleared whichever tab is active, so a retry starts fresh,
                // and focus then returns to the field of the active tab.
                InputCode = "";
                Password = "";
                Rfid = "";
                if (TabSelectedIndex == 0)
                {
                    _txtRfidFocus();
                }
                else
                {
                    _txtInputFocus();
                }

                return;
            }
            // Reached only after a user was found, the password matched or was not required, and
            // the role passed the menu check.
            BaseOKClose();
        }
        #endregion

    }
}
