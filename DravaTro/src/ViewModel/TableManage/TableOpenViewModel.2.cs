/*
 * Runs the dialog that opens a table, changes the guest count of an open table, or, in DaTai mode,
 * runs the DaTai save for a table. The constructor works on CurrentTable, set from
 * table.DeepClone(), and fixes the mode, the title and which panels show. ActionOk then sends the
 * mode to OpenTable, EditTable or OpenTableDaTai, and each returns 1 or -1. The window closes only
 * on a positive result. Both open paths copy any searched member into CurrentTable.tmp through
 * MemberBindingChange. When the area has required items, they build those dish lines with a
 * PosManageViewModel and save them together with the table through hostBll.
 */
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.DtoModels;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.IBaseBusiness;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using StyleCommon.CommControls.CMessageBox;
using System.Windows;
using DravaTro.ViewModel.PosManage;
using Newtonsoft.Json;
using log4net;
using Models.DtoModels.PrintDto;
using Models.PrintCodeAll;
using ComBusinessLayer.PrintBusiness;
using Models.DtoModels.BluetoothScaleDto;
using ComBusinessLayer.Wx.WxData;

namespace DravaTro.ViewModel.TableManage
{
    public class TableOpenViewModel : BaseViewModel
    {
        IUserBusiness userBusiness = new UserBusiness();
        ITableBusiness tableBusiness = new TableBusiness();
        ComBusinessLayer.IWebApiBusiness.IApiTableBusiness apiTableBusiness = new ComBusinessLayer.WebApiBusiness.ApiTableBusiness();
        ComBusinessLayer.IWebApiBusiness.IApiSaleMasterTmpBusiness api = new ComBusinessLayer.WebApiBusiness.ApiSaleMasterTmpBusiness();
        ComBusinessLayer.IHostBusiness.IHostTableMasterTmpBusiness hostBll = new ComBusinessLayer.HostBusiness.HostTableMasterTmpBusiness();
        ISaleMasterTmpBusiness tablesaleBll = new SaleMasterTmpBusiness();

        /// <summary>
        /// Set to true only by the two successful paths of ActionOpenOrder, just before the window
        /// closes; ActionOk never sets it.
        /// </summary>
        public bool OrderFlag = false;

        #region 会员

        private string _MemberWaterMark = "卡号/手机号搜索";
        /// <summary>
        /// 会员搜索框工作
        /// </summary>
        public string MemberWaterMark
        {
            get { return _MemberWaterMark; }
            set
            {
                _MemberWaterMark = value;
                RaisePropertyChanged(() => this.MemberWaterMark);
            }
        }

        /// <summary>
        /// The last member found by ActionMemberSearch. It stays set when the user later edits the
        /// card number, so MemberBindingChange overwrites the typed number with this member's vipno
        /// unless the number is blank.
        /// </summary>
        private t_vip_infoDto Member;

        #endregion

        #region 绑定

        /// <summary>
        /// Each command getter builds a new RelayCommand every time the view reads it.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                return new RelayCommand(ActionOk);
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(ActionCancel);
            }
        }

        public ICommand OpenOrderCommand
        {
            get
            {
                return new RelayCommand(ActionOpenOrder);
            }
        }

        public ICommand SelectedItemCommand
        {
            get
            {
                return new RelayCommand(ActionSelectedItem);
            }
        }

        /// <summary>
        /// 用户下拉框切换操命令
        /// </summary>
        public ICommand ShowUserListCommand
        {
            get
            {
                return new RelayCommand(ActionChangeUserOpen);
            }
        }

        public ICommand MemberSearchCommand
        {
            get
            {
                return new RelayCommand(ActionMemberSearch);
            }
        }

        public ICommand MemberSearchKeyDownCommand
        {
            get
            {
                return new RelayCommand<KeyEventArgs>(ActionKeyDownMemberSearch);
            }
        }

        #endregion

        #region 属性

        public EnumTableOpenOperType enumOperType;
        private tableMasterTmpDto _CurrentTable;
        public tableMasterTmpDto CurrentTable
        {
            get { return _CurrentTable; }
            set
            {
                _CurrentTable = value;
                RaisePropertyChanged(() => this.CurrentTable);
            }
        }
        private ObservableCollection<sys_user> _UserList;
        public ObservableCollection<sys_user> UserList
        {
            get { return _UserList; }
            set
            {
                _UserList = value;
                RaisePropertyChanged(() => this.UserList);
            }
        }
        private sys_user _SelectedUser;
        /// <summary>
        /// 选中的用户
        /// </summary>
        public sys_user SelectedUser
        {
            get { return _SelectedUser; }
            set
            {
                _SelectedUser = value;
                RaisePropertyChanged(() => this.SelectedUser);
            }
        }

        private Visibility _userListVisibility = Visibility.Collapsed;
        /// <summary>
        /// 用户下拉框
        /// </summary>
        public Visibility userListVisibility
        {
            get { return _userListVisibility; }
            set
            {
                _userListVisibility = value;
                RaisePropertyChanged(() => userListVisibility);
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as Visibility.Visible (the enum's zero value). Only the
        /// EditTable branch of the constructor hides the open panel and shows the save panel.
        /// </summary>
        private Visibility _ShowTableOpenVisibility;
        /// <summary>
        /// 开台界面显示
        /// </summary>
        public Visibility ShowTableOpenVisibility
        {
            get { return _ShowTableOpenVisibility; }
            set
            {
                _ShowTableOpenVisibility = value;
                RaisePropertyChanged(() => this.ShowTableOpenVisibility);
            }
        }
        private Visibility _ShowSaveVisibility = Visibility.Collapsed;
        /// <summary>
        /// 编辑桌台显示
        /// </summary>
        public Visibility ShowSaveVisibility
        {
            get { return _ShowSaveVisibility; }
            set
            {
                _ShowSaveVisibility = value;
                RaisePropertyChanged(() => ShowSaveVisibility);
            }
        }

        private string _OKButtonContent = "保 存";
        /// <summary>
        /// OK按钮显示内容
        /// </summary>
        public string OKButtonContent
        {
            get { return _OKButtonContent; }
            set
            {
                _OKButtonContent = value;
                RaisePropertyChanged(() => OKButtonContent);
            }
        }

        /// <summary>
        /// Assigned only in the EditTable branch of the constructor. EditTable reads its
        /// tmp.personnum, so for other modes it stays null.
        /// </summary>
        private tableMasterTmpDto _OldTable;
        #endregion

        public TableOpenViewModel(tableMasterTmpDto table, EnumTableOpenOperType operType)
        {
            CurrentTable = table.DeepClone();
            // Later code writes through CurrentTable.tmp without null checks, so an empty sale
            // record is created here.
            if (CurrentTable.tmp == null)
            {
                CurrentTable.tmp = new t_sale_master_tmpDto();
            }
            // A blank saleid means no sale exists on the table yet, so the new sale record takes
            // its table code and name from the table itself.
            if (string.IsNullOrWhiteSpace(CurrentTable.tmp.saleid))
            {
                CurrentTable.tmp.tablecode = CurrentTable.code;
                CurrentTable.tmp.tablename = CurrentTable.name;
            }
            enumOperType = operType;

            // EditTable skips tablesaleBll.InitData. The default branch handles Open and any other
            // mode value.
            switch (enumOperType)
            {
                case EnumTableOpenOperType.EditTable:
                    WinTitle = "修改人数";
                    OKButtonContent = "保 存";
                    _OldTable = table;
                    ShowTableOpenVisibility = Visibility.Collapsed;
                    ShowSaveVisibility = Visibility.Visible;
                    MemberWaterMark = "会员搜索";
                    break;
                case EnumTableOpenOperType.DaTai:
                    WinTitle = "拉取单据-" + CurrentTable.name + "桌台";
                    tablesaleBll.InitData(CurrentTable);
                    break;
                default:
                    WinTitle = "桌台开台";
                    tablesaleBll.InitData(CurrentTable);
                    break;
            }

            UserList = userBusiness.QueryUserList().ToObservableCollection();
        }

        #region 事件方法

        /// <summary>
        /// 点击保存
        /// </summary>
        private void ActionOk()
        {
            // Stays 0 for a mode that the switch does not list. The result <= 0 test then leaves
            // the window open, as it does for the -1 failure results.
            int result = 0;
            switch (enumOperType)
            {
                case EnumTableOpenOperType.Open:
                    result = OpenTable();
                    break;
                case EnumTableOpenOperType.EditTable:
                    result = EditTable();
                    break;
                case EnumTableOpenOperType.DaTai:
                    result = OpenTableDaTai();
                    break;
            }

            if (result <= 0)
            {
                return;
            }
            BaseOKClose();
        }

        /// <summary>
        /// 保存开台桌台信息
        /// </summary>
        /// <returns></returns>
        private int OpenTable()
        {
            // Syncs the member fields before saving. After this call the vip test further down
            // holds only when a member was actually copied in.
            MemberBindingChange();
            PosManageViewModel pm = new PosManageViewModel(null, CurrentTable);
            // The second argument is passed as 0. A null or empty list means the area has no
            // required items, and the table is opened directly through TableOpeFull.
            List<t_must_masterDto> mustList = MustHelper.GetMustList(pm.CurrentTable.areaid, 0);
            if (mustList == null || mustList.Count == 0)//无必点商品
            {
                BusinessResult brr = hostBll.TableOpeFull(CurrentTable, true);
                if (!brr.Success)
                {
                    CMessageBox.Show(brr.Message);
                    return -1;
                }
            }
            else//有必点菜
            {

                // When the required-item check fails, -1 is returned without a message from this
                // method, so the dialog stays open.
                if (pm.MustProcutCheck(CurrentTable.areaid, CurrentTable.tmp.personnum, mustList))
                {
                    pm.CalcMasterTotal();
                    // The required dish lines are built from pm after CalcMasterTotal. The master
                    // fields set below then give a new sale id, billno "0", and the logged-in user
                    // as operator, cashier and server.
                    List<t_sale_detail_tmpDto> lst = pm.OpenTableMustActionOrder();
                    // Unlike ActionOpenOrder, the new sale id is written only to
                    // pm.CurrentTable.tmp here, not to CurrentTable.tmp.
                    pm.CurrentTable.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                    pm.CurrentTable.tmp.billno = "0";
                    pm.CurrentTable.tmp.operid = CommBusiness.systemParam.SysUserModel.userid;
                    pm.CurrentTable.tmp.opername = CommBusiness.systemParam.SysUserModel.name;
                    pm.CurrentTable.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
                    pm.CurrentTable.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                    pm.CurrentTable.tmp.servername = CommBusiness.systemParam.SysUserModel.name;
                    pm.CurrentTable.tmp.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                    pm.CurrentTable.tmp.personnum = CurrentTable.tmp.personnum;
                    if (Member != null && !string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno))
                    {
                        pm.CurrentTable.tmp.vipid = Member.vipid;
                        pm.CurrentTable.tmp.vipname = Member.vipname;
                        pm.CurrentTable.tmp.vipno = Member.vipno;
                        pm.CurrentTable.tmp.vipmobile = Member.mobile;
                    }
                    // Each detail line takes the master's saleid and billno, so the lines saved by
                    // TableOpeFullOrderDishes belong to the sale created above.
                    foreach (var item in lst)
                    {
                        item.saleid = pm.CurrentTable.tmp.saleid;
                        item.billno = pm.CurrentTable.tmp.billno;
                    }

                    BusinessResult br = hostBll.TableOpeFullOrderDishes(pm.CurrentTable, lst, EnumTableStatus.Open);
                    if (!br.Success)
                    {
                        CMessageBox.Show(br.Message);
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Saves edits to an already opened table. Unlike the open paths, it does not call
        /// MemberBindingChange first, so the member fields are saved as they stand.
        /// </summary>
        private int EditTable()
        {
            if (CurrentTable.tmp == null)
            {
                return -1;
            }
            // Once the table has the HaveMeals status, the guest count is locked. For example, an
            // original count of 4 changed to 6 shows the message, resets CurrentTable to 4 and
            // returns -1. The same count of 4 passes on to the pre-check.
            if (CurrentTable.tmp.tablestatus == EnumTableStatus.HaveMeals &&
                CurrentTable.tmp.personnum != _OldTable.tmp.personnum)
            {
                CMessageBox.Show("非空台不可修改人数");
                CurrentTable.tmp.personnum = _OldTable.tmp.personnum;
                return -1;
            }
            BusinessResult brr = tablesaleBll.TableOpenPreCheck(CurrentTable);
            if (!brr.Success)
            {
                CMessageBox.Show(brr.Message);
                return -1;
            }
            // The pre-check must succeed before the update runs. The second argument is null.
            BusinessResult br = hostBll.updateSaleMasterTmp(CurrentTable, null);
            if (!br.Success)
            {
                CMessageBox.Show(br.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 保存开台桌台信息
        /// </summary>
        /// <returns></returns>
        private int OpenTableDaTai()
        {
            // Same order as EditTable: the member is synced, then TableOpenPreCheck, then the host
            // call. Any failure shows its message and returns -1.
            MemberBindingChange();
            BusinessResult brr = tablesaleBll.TableOpenPreCheck(CurrentTable);
            if (!brr.Success)
            {
                CMessageBox.Show(brr.Message);
                return -1;
            }
            BusinessResult br = hostBll.TableDaTai(CurrentTable);
            if (!br.Success)
            {
                CMessageBox.Show(br.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 开台并下单
        /// </summary>
        private void ActionOpenOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("jyxd", OwnerWindow))
            {
                return;
            }
            MemberBindingChange();
            // Unlike OpenTable, the required-item list is read from CurrentTable.areaid before any
            // PosManageViewModel exists. That view model is created only when there are required
            // items.
            List<t_must_masterDto> mustList = MustHelper.GetMustList(CurrentTable.areaid, 0);
            if (mustList == null || mustList.Count == 0)//无必点商品
            {
                BusinessResult brr = hostBll.TableOpeFull(CurrentTable, true);
                if (!brr.Success)
                {
                    CMessageBox.Show(brr.Message);
                    return;
                }
                OrderFlag = true;
                BaseOKClose();
            }
            else
            {
                PosManageViewModel PosMode = new PosManageViewModel(null, CurrentTable);
                if (PosMode.MustProcutCheck(CurrentTable.areaid, CurrentTable.tmp.personnum, mustList))
                {
                    PosMode.CalcMasterTotal();
                    List<t_sale_detail_tmpDto> lst = PosMode.OpenTableMustActionOrder();
                    // The new sale id goes to both PosMode's table and this dialog's CurrentTable,
                    // so after closing, CurrentTable carries the id the detail lines were saved
                    // under.
                    PosMode.CurrentTable.tmp.saleid = CurrentTable.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                    PosMode.CurrentTable.tmp.billno = "0";
                    PosMode.CurrentTable.tmp.operid = CommBusiness.systemParam.SysUserModel.userid;
                    PosMode.CurrentTable.tmp.opername = CommBusiness.systemParam.SysUserModel.name;
                    PosMode.CurrentTable.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
                    PosMode.CurrentTable.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                    PosMode.CurrentTable.tmp.servername = CommBusiness.systemParam.SysUserModel.name;
                    PosMode.CurrentTable.tmp.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                    PosMode.CurrentTable.tmp.personnum = CurrentTable.tmp.personnum;
                    if (Member != null && !string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno))
                    {
                        PosMode.CurrentTable.tmp.vipid = Member.vipid;
                        PosMode.CurrentTable.tmp.vipname = Member.vipname;
                        PosMode.CurrentTable.tmp.vipno = Member.vipno;
                        PosMode.CurrentTable.tmp.vipmobile = Member.mobile;
                    }
                    foreach (var item in lst)
                    {
                        item.saleid = PosMode.CurrentTable.tmp.saleid;
                        item.billno = PosMode.CurrentTable.tmp.billno;
                    }

                    // Failures, including a failed required-item check, return without setting
                    // OrderFlag or closing.
                    BusinessResult br = hostBll.TableOpeFullOrderDishes(PosMode.CurrentTable, lst, EnumTableStatus.Open);
                    if (!br.Success)
                    {
                        CMessageBox.Show(br.Message);
                        return;
                    }
                }
                else
                {
                    return;
                }
                OrderFlag = true;
                BaseOKClose();
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void ActionCancel()
        {
            BaseClose();
        }

        /// <summary>
        /// 收款员下拉框切换操作按钮
        /// </summary>
        private void ActionChangeUserOpen()
        {
            userListVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 用户选择事件
        /// </summary>
        private void ActionSelectedItem()
        {
            // With no user selected, nothing changes and the drop-down stays visible.
            if (SelectedUser != null)
            {
                // Only the server fields change; the operator and cashier fields are left as they
                // are.
                CurrentTable.tmp.serverid = SelectedUser.userid;
                CurrentTable.tmp.servername = SelectedUser.name;
                userListVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 会员查询
        /// </summary>
        public void ActionMemberSearch()
        {
            // A blank number returns before the lookup, so the previously found Member stays in
            // place.
            if (string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno))
            {
                CMessageBox.Show("请输入搜索号码", 3);
                return;
            }
            // The lookup result replaces Member even when it is null. In that case the following
            // MemberBindingChange clears the typed number along with the other member fields.
            Member = MemberManageHelper.QueryMember(CurrentTable.tmp.vipno, OwnerWindow);
            MemberBindingChange();
        }

        private void ActionKeyDownMemberSearch(KeyEventArgs e)
        {
        }

        /// <summary>
        /// 会员数据绑定改变
        /// </summary>
        private void MemberBindingChange()
        {
            // Both conditions must hold to copy the member in. For example, a found member whose
            // number is later erased in the box counts as no member, and all four vip fields
            // become empty strings.
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno) && Member != null)
            {
                CurrentTable.tmp.vipid = Member.vipid;
                CurrentTable.tmp.vipname = Member.vipname;
                CurrentTable.tmp.vipno = Member.vipno;
                CurrentTable.tmp.vipmobile = Member.mobile;
            }
            else//否则清空当前选中会员
            {
                CurrentTable.tmp.vipid = "";
                CurrentTable.tmp.vipname = "";
                CurrentTable.tmp.vipno = "";
                CurrentTable.tmp.vipmobile = "";
            }
        }
        #endregion
    }
}
