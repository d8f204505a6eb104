/*
 * A view-model for an authorization dialog. A user proves who they are either by swiping an ID
 * card or by entering a user code and password. The code then checks that this user may approve
 * the operation named by menuId. On success the approving user is stored in authUser and the
 * dialog closes through BaseOKClose. For the two discount menu ids, the amount passed to the
 * constructor is checked against the user's role discount limits; any other id is checked against
 * the user's menu rights. The view must assign the three focus Actions before OK or ClearInput
 * runs.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.ClientWebApiBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IClientWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.IndexManage
{
    public class AuthOperateViewModel : BaseViewModel
    {
        private IUserBusiness userBus = new UserBusiness();
        private ISysAuthBusiness sysAuthBus = new SysAuthBusiness();
        private IApiAuthorityBusiness ApiAuthorityBusiness = new ApiAuthorityBusiness();
        /// <summary>
        /// For the two discount ids, data is unboxed with a decimal cast, so anything other than a
        /// boxed decimal throws InvalidCastException. For other ids, the menu name is appended to
        /// the title only when GetMenuDto finds the menu.
        /// </summary>
        public AuthOperateViewModel(string menuid, object data)
        {
            this.menuId = menuid;
            WinTitle = "授权操作";
            if (menuid.Equals(Constants.Auth_MAX_REMOVE_AMT))
            {
                this.amount = (decimal)data;
                WinTitle += "-单单折扣授权";
            }
            else if(menuid.Equals(Constants.Auth_TOTAL_REMOVE_AMT))
            {
                this.amount = (decimal)data;
                WinTitle += "-总单折扣授权";
            }
            else
            {
                sys_menuDto menu = sysAuthBus.GetMenuDto(menuid);
                if (menu != null)
                {
                    WinTitle = WinTitle + "-" + menu.name.Trim();
                }
            }
        }

        #region Entity

        private string _InputCode;
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
            }
        }

        private string _Password;
        public string Password
        {
            get { return _Password; }
            set
            {
                _Password = value;
                RaisePropertyChanged(() => Password);
            }
        }


        private string _Rfid;
        public string Rfid
        {
            get { return _Rfid; }
            set
            {
                _Rfid = value;
                RaisePropertyChanged(() => Rfid);
            }
        }


        private int _TabSelectedIndex;
        public int TabSelectedIndex
        {
            get { return _TabSelectedIndex; }
            set
            {
                _TabSelectedIndex = value;
                RaisePropertyChanged(() => TabSelectedIndex);
            }
        }
        /// <summary>
        /// These are set by the view and called after a failed check, to put focus back in the
        /// field the user must fill again.
        /// </summary>
        public Action _txtInputFocus;
        public Action _txtPasswodFocus;
        public Action _txtRfidFocus;
        #endregion

        #region 命令
        /// <summary>
        /// The expression-bodied getter builds a new RelayCommand on every read.
        /// </summary>
        public ICommand CancelCommand => new RelayCommand(Cancel);

        public ICommand OkCommand => new RelayCommand(OK);

        private String menuId;

        /// <summary>
        /// Stays zero for menus other than the two discount ids, since only those constructor
        /// branches set it.
        /// </summary>
        private Decimal amount;
        #endregion

        #region 方法

        private void Cancel()
        {
            BaseClose();
        }

        /// <summary>
        /// The caller reads this after the dialog closes. It stays null on Cancel or when a check
        /// fails.
        /// </summary>
        public sys_userDto authUser = null;
        private void OK()
        {
            sys_userDto userDto = null;
            // Index 0 is the card tab; any other index uses code and password.
            if (TabSelectedIndex == 0)
            {
                if (String.IsNullOrWhiteSpace(Rfid))
                {
                    CMessageBox.Show("请刷ID卡!", 3);
                    _txtRfidFocus();
                    return;
                }
                else
                {
                    if (CommBusiness.systemParam.IsOnline)
                    {
                        BusinessResult result = null;
                        // A card value such as "A-B" is split into "A" and "B" for the API call.
                        // Without a hyphen, the second argument is empty. Parts after a second
                        // hyphen are ignored.
                        if (Rfid.Contains("-"))
                        {
                            String[] arr = Rfid.Split('-');
                            result = ApiAuthorityBusiness.AuthorityCheck(arr[0], arr[1], menuId, amount);
                        }
                        else
                        {
                            result = ApiAuthorityBusiness.AuthorityCheck(Rfid, "", menuId, amount);
                        }
                        // The online card path returns here in every case, so the API result alone
                        // decides. The role and menu checks below run only for offline cards and
                        // code logins.
                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message, 3);
                            Rfid = "";
                            _txtRfidFocus();
                            return;
                        }
                        // On success, authUser is taken from result.Data only when it is non-null,
                        // and the dialog closes either way.
                        if (result.Data != null)
                            authUser = (sys_userDto)result.Data;
                        BaseOKClose();
                        return;
                    }
                    else
                    {
                        // In offline mode the card is looked up locally, and the found user falls
                        // through to the shared checks below.
                        userDto = userBus.QueryUserDtoByRfid(Rfid);
                        if (userDto == null)
                        {
                            CMessageBox.Show("用户ID卡号不存在或未启用!", 3);
                            Rfid = "";
                            _txtRfidFocus();
                            return;
                        }
                    }
                }
            }
            else
            {
                if (String.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show("请输入用户编码!", 3);
                    _txtInputFocus();
                    return;
                }
                userDto = userBus.QueryUserDtoByCode(InputCode);
                if (userDto == null)
                {
                    CMessageBox.Show("000编码：" + InputCode + "的用户不存在或未启用。", 3);
                    InputCode = "";
                    _txtInputFocus();
                    return;
                }
                // The password is compared only when the stored password is non-blank, so a user
                // with a blank stored password passes with any input.
                if (!String.IsNullOrWhiteSpace(userDto.pwd) && !userDto.pwd.Equals(Password))
                {
                    CMessageBox.Show("用户密码不正确!", 3);
                    Password = "";
                    _txtPasswodFocus();
                    return;
                }
            }
            if (menuId.Equals(Constants.Auth_MAX_REMOVE_AMT) || menuId.Equals(Constants.Auth_TOTAL_REMOVE_AMT))
            {
                sys_role role = userBus.GetRoleInfo(userDto.roleid);
                if (role == null)
                {
                    CMessageBox.Show("用户" + userDto.name + "无角色，操作无法进行，请联系管理员！", 3);
                    ClearInput();
                    return;
                }
                else
                {
                    // A user whose code is "000" skips both the single-order limit and the monthly
                    // limit, and is only logged.
                    if (userDto.code != "000")
                    {
                        // The single limit applies only to the per-order id and only when
                        // positive. For example, a limit of 50 and an amount of 80 is rejected,
                        // while a limit of 0 means no limit. Because of the else-if, the monthly
                        // check runs whenever this rejection does not happen.
                        if (menuId.Equals(Constants.Auth_MAX_REMOVE_AMT) && role.orderoncediscount > 0 && role.orderoncediscount < amount)
                        {
                            CMessageBox.Show("用户" + userDto.name + "单次折扣授权不能超过" + role.orderoncediscount.ToString() + "。", 3);
                            ClearInput();
                            return;
                        }
                        else if (role.monthdiscountamt > 0)
                        {
                            // Passes the requested amount and user id, and rejects the approval
                            // when the returned result is not Success.
                            var checkUserDecResult = ClientSynBusiness.CheckUserDec(amount, userDto.userid);
                            if (!checkUserDecResult.Success)
                            {
                                CMessageBox.Show($"用户{userDto.name}当月折扣超过授权范围，月折扣授权额度为：{role.monthdiscountamt}", 3);
                                ClearInput();
                                return;
                            }
                        }
                    }
                    SeviceLayer.Log4NetService.NotesToFile($"用户{userDto.name}-{amount.ToString()}授权通过");
                }
            }
            else
            {
                // Any menu id other than the two discount ids is approved only if the user holds
                // rights for that menu.
                if (!ViewModelHelper.UserAuthManageHelper.CheckUserAuth(menuId, userDto))
                {
                    CMessageBox.Show("该用户无菜单功能权限，操作无法进行，请联系管理员！", 3);
                    ClearInput();
                    return;
                }
            }
            authUser = userDto;
            BaseOKClose();
        }

        /// <summary>
        /// Clears all three inputs after a rejection, so the next attempt starts empty, and focuses
        /// the card or code field to match the current tab.
        /// </summary>
        private void ClearInput()
        {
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
        }
        #endregion
    }
}
