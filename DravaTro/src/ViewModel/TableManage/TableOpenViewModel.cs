/*
 * Backs the dialog that opens a table, edits its guest count, opens a large table, or opens it
 * together with other tables. The constructor deep-clones the given table, makes sure it has a
 * sale record, and sets the title, button text and button visibility by operation type. OkCommand
 * sends the work to OpenTable, EditTable or DaTai, and each returns 1 on success or -1 after any
 * message is shown. Only a positive result closes the dialog with an OK result. The ordering,
 * deposit and join commands reuse the same opening path and leave OrderFlag or DepositFlag set on
 * close. A member found by ActionMemberSearch is kept in a field and copied onto the sale record
 * by SetMemberMaster before each save.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using DravaTro.ViewModel.PosManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModelHelper;
using Newtonsoft.Json;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;

namespace DravaTro.ViewModel.TableManage
{
    /// <summary>
    /// 开台界面ViewModel
    /// </summary>
    public class TableOpenViewModel : BaseViewModel
    {
        /// <summary>
        /// Each view model instance builds its own set of business and print objects here, so
        /// nothing here is shared between dialog instances.
        /// </summary>
        private IUserBusiness _userBusiness = new UserBusiness();
        private ITableBusiness _tableBusiness = new TableBusiness();
        private IApiTableBusiness _apiTableMasterTmpBusiness = new ApiTableBusiness();
        private IApiSaleMasterTmpBusiness _apiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        private IHostTableMasterTmpBusiness _hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        private ISaleMasterTmpBusiness _saleMasterTmpBusiness = new SaleMasterTmpBusiness();
        private IApiPrintBusiness _apiPrintBusiness = new ApiPrintBusiness();
        private IPrintService _printService = new PrintService();

        /// <summary>
        /// 是否需要开单
        /// </summary>
        public bool OrderFlag = false;
        /// <summary>
        /// 是否需要交预付金
        /// </summary>
        public bool DepositFlag = false;
        //会员信息
        private t_vip_infoDto Member = null;
        /// <summary>
        /// 编辑前的桌台
        /// </summary>
        private tableMasterTmpDto _originalTable = null;

        #region 属性
        /// <summary>
        /// 操作类型，开台，编辑
        /// </summary>
        public EnumTableOpenOperType enumOperType = EnumTableOpenOperType.Open;
        /// <summary>
        /// Holds the deep clone made in the constructor, so edits stay off the caller's table
        /// object; OpenTable may replace it with the table built by the ordering view model.
        /// </summary>
        private tableMasterTmpDto _tableInfo = null;
        /// <summary>
        /// 桌台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get
            {
                return _tableInfo;
            }
            set
            {
                this._tableInfo = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }
        /// <summary>
        /// Filled once, in the constructor, from the user query; it is not refreshed while the
        /// dialog is open.
        /// </summary>
        private ObservableCollection<sys_user> _userList = null;
        /// <summary>
        /// 服务员列表
        /// </summary>
        public ObservableCollection<sys_user> UserList
        {
            get { return _userList; }
            set { _userList = value; RaisePropertyChanged(() => UserList); }
        }
        /// <summary>
        /// Picking a row only sets this value; the sale record gets the waiter when
        /// SelectedItemCommand runs.
        /// </summary>
        private sys_user _user = null;
        /// <summary>
        /// 选中的服务员
        /// </summary>
        public sys_user SelectedUser
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
                RaisePropertyChanged(() => SelectedUser);
            }
        }

        /// <summary>
        /// The waiter list stays hidden until ShowUserListCommand runs, and it hides again once a
        /// waiter is chosen.
        /// </summary>
        private Visibility _userListVisibility = Visibility.Collapsed;
        /// <summary>
        /// 服务员列表控件显示标识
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
        /// Hidden for EditTable and DaTai; only the default case keeps the open button shown.
        /// </summary>
        private Visibility _showTableOpenVisibility = Visibility.Visible;
        /// <summary>
        /// 开台按钮显示标识
        /// </summary>
        public Visibility ShowTableOpenVisibility
        {
            get { return _showTableOpenVisibility; }
            set
            {
                _showTableOpenVisibility = value;
                RaisePropertyChanged(() => ShowTableOpenVisibility);
            }
        }
        /// <summary>
        /// Shown only in the constructor's default case, so joining tables is offered only for a
        /// plain opening.
        /// </summary>
        private Visibility _showTableAddVisibility = Visibility.Collapsed;
        /// <summary>
        /// 并台按钮显示标识
        /// </summary>
        public Visibility ShowTableAddVisibility
        {
            get { return _showTableAddVisibility; }
            set
            {
                _showTableAddVisibility = value;
                RaisePropertyChanged(() => ShowTableAddVisibility);
            }
        }
        /// <summary>
        /// Shown only for EditTable, where it takes the place of the open button.
        /// </summary>
        private Visibility _showSaveVisibility = Visibility.Collapsed;
        /// <summary>
        /// "保存"按钮显示标识
        /// </summary>
        public Visibility ShowSaveVisibility
        {
            get { return _showSaveVisibility; }
            set
            {
                _showSaveVisibility = value;
                RaisePropertyChanged(() => ShowSaveVisibility);
            }
        }
        /// <summary>
        /// Holds the open caption by default; the constructor swaps it for the save caption only
        /// for EditTable.
        /// </summary>
        private string _okButtonContent = "开台";
        /// <summary>
        /// 开台按钮显示文字
        /// </summary>
        public string OKButtonContent
        {
            get
            {
                return _okButtonContent;
            }
            set
            {
                _okButtonContent = value;
                RaisePropertyChanged(() => OKButtonContent);
            }
        }
        /// <summary>
        /// Replaced by a shorter hint for EditTable.
        /// </summary>
        private string _memberWaterMark = "可填写会员账号/手机号搜索";
        /// <summary>
        /// 输入会员账号水印
        /// </summary>
        public string MemberWaterMark
        {
            get
            {
                return _memberWaterMark;
            }
            set
            {
                _memberWaterMark = value;
                RaisePropertyChanged(() => MemberWaterMark);
            }
        }
        /// <summary>
        /// Shown only in the default case, and only when the table parameter TableDepositFlag
        /// equals the string "1".
        /// </summary>
        private Visibility showDepositVisibility = Visibility.Collapsed;
        /// <summary>
        /// 交预付金按钮显示标识
        /// </summary>
        public Visibility ShowDepositVisibility
        {
            get { return showDepositVisibility; }
            set
            {
                showDepositVisibility = value;
                RaisePropertyChanged(() => ShowDepositVisibility);
            }
        }
        #endregion

        /// <summary>
        /// The operation type fixed here decides which command path OkCommand takes for the whole
        /// life of the dialog.
        /// </summary>
        public TableOpenViewModel(tableMasterTmpDto table, EnumTableOpenOperType operType)
        {
            // Cloning means a cancelled dialog leaves the caller's table unchanged; for EditTable
            // the uncloned table is kept in _originalTable to compare against.
            CurrentTable = ObjectCopierExtensions.DeepClone(table);
            // Later code reads CurrentTable.tmp without null checks, so an empty sale record is
            // created when none exists.
            if (CurrentTable.tmp == null)
            {
                CurrentTable.tmp = new t_sale_master_tmpDto();
            }
            // An empty saleid means no sale exists yet, so the new record is tied to this table by
            // its code and name.
            if (string.IsNullOrWhiteSpace(CurrentTable.tmp.saleid))
            {
                CurrentTable.tmp.tablecode = CurrentTable.code;
                CurrentTable.tmp.tablename = CurrentTable.name;
            }
            enumOperType = operType;
            switch (enumOperType)
            {
                case EnumTableOpenOperType.EditTable:
                    WinTitle = "修改人数";
                    OKButtonContent = "保存";
                    // Keeps the caller's copy so EditTable can detect and undo a guest count
                    // change.
                    _originalTable = table;
                    ShowTableOpenVisibility = Visibility.Collapsed;
                    ShowSaveVisibility = Visibility.Visible;
                    MemberWaterMark = "会员账号/手机号";
                    break;
                case EnumTableOpenOperType.DaTai:
                    WinTitle = "大台【" + CurrentTable.name + "】";
                    // InitData runs for large-table and plain opening but not for EditTable, which
                    // keeps the existing sale data as it is.
                    _saleMasterTmpBusiness.InitData(CurrentTable, null);
                    ShowTableOpenVisibility = Visibility.Collapsed;
                    break;
                // Covers Open and any other enum value; OkCommand handles only Open, EditTable and
                // DaTai, so any other type leaves ret at 0 and the dialog stays open.
                default:
                    WinTitle = "开台";
                    _saleMasterTmpBusiness.InitData(CurrentTable, null);
                    if (CommBusiness.tableParam.TableDepositFlag == "1")
                    {
                        ShowDepositVisibility = Visibility.Visible;
                    }
                    ShowTableAddVisibility = Visibility.Visible;
                    break;
            }
            UserList = BaseHelper.ToObservableCollection(_userBusiness.QueryUserList());
        }

        #region 命令
        /// <summary>
        /// ok命令
        /// </summary> 
        public ICommand OkCommand
        {
            get
            {
                // A new RelayCommand is built on every get of the property.
                return new RelayCommand(() =>
                {
                    int ret = 0;
                    switch (enumOperType)
                    {
                        case EnumTableOpenOperType.Open:
                            ret = OpenTable();
                            break;
                        case EnumTableOpenOperType.EditTable:
                            ret = EditTable();
                            break;
                        case EnumTableOpenOperType.DaTai:
                            ret = DaTai();
                            break;
                    }
                    // Zero or less means failure or an unhandled type; the dialog stays open so
                    // the user can correct input and retry.
                    if (ret <= 0)
                    {
                        return;
                    }
                    this.BaseOKClose();
                });
            }
        }
        /// <summary>
        /// 普通开台
        /// </summary>
        /// <returns></returns>
        private int OpenTable()
        {
            // Member fields are written to the sale record before the ordering view model is built
            // from CurrentTable.
            SetMemberMaster();
            PosManageViewModel posManageVM = new PosManageViewModel(null, CurrentTable, false);
            //开台无菜
            List<t_must_masterDto> mustList = MustHelper.GetMustList(posManageVM.CurrentTable.areaid, 0);
            if (mustList == null || mustList.Count == 0)
            {
                BusinessResult businessResult = _hostTableMasterTmpBusiness.TableOpeFull(CurrentTable);
                if (!businessResult.Success)
                {
                    CMessageBox.Show(businessResult.Message, CMessageBoxButton.OK);
                    return -1;
                }
            }
            else if (posManageVM.MustProcutCheck(CurrentTable.areaid, CurrentTable.tmp.personnum, mustList))//开台带菜
            {
                // Totals are calculated before the mandatory order lines are built from the
                // ordering view model.
                posManageVM.CalcMasterTotal();
                List<t_sale_detail_tmpDto> saleDetailList = posManageVM.OpenTableMustActionOrder();
                // The new sale gets a fresh primary id and an empty bill number, and the operator,
                // cashier and waiter are all set to the logged-in user on the ordering view
                // model's table.
                posManageVM.CurrentTable.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                posManageVM.CurrentTable.tmp.billno = "";
                posManageVM.CurrentTable.tmp.operid = CommBusiness.systemParam.SysUserModel.userid;
                posManageVM.CurrentTable.tmp.opername = CommBusiness.systemParam.SysUserModel.name;
                posManageVM.CurrentTable.tmp.cashname = CommBusiness.systemParam.SysUserModel.name;
                posManageVM.CurrentTable.tmp.cashid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                posManageVM.CurrentTable.tmp.servername = CommBusiness.systemParam.SysUserModel.name;
                posManageVM.CurrentTable.tmp.serverid = CommBusiness.systemParam.SysUserModel.userid.ToString();
                // The guest count is taken from the dialog's table so the value entered in this
                // dialog is the one saved.
                posManageVM.CurrentTable.tmp.personnum = CurrentTable.tmp.personnum;

                if (Member != null && !string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno))
                {
                    posManageVM.CurrentTable.tmp.vipid = Member.vipid;
                    posManageVM.CurrentTable.tmp.vipname = Member.vipname;
                    posManageVM.CurrentTable.tmp.vipno = Member.vipno;
                    posManageVM.CurrentTable.tmp.vipmobile = Member.mobile;
                }
                // Mandatory dishes can still yield no lines; in that case this falls back to a
                // plain full opening of the dialog's own table and returns 1.
                if (saleDetailList == null || saleDetailList.Count == 0)
                {
                    BusinessResult businessResult = _hostTableMasterTmpBusiness.TableOpeFull(CurrentTable);
                    if (!businessResult.Success)
                    {
                        CMessageBox.Show(businessResult.Message, CMessageBoxButton.OK);
                        return -1;
                    }
                    return 1;
                }

                // Each line is stamped with the new saleid and billno so it belongs to the sale
                // being opened.
                foreach (var item in saleDetailList)
                {
                    item.saleid = posManageVM.CurrentTable.tmp.saleid;
                    item.billno = posManageVM.CurrentTable.tmp.billno;
                }
                //开台时必点
                BusinessResult businessResultOpe = _hostTableMasterTmpBusiness.TableOpeFullOrderDishes(posManageVM.CurrentTable, saleDetailList, EnumTableStatus.ToBePay);
                if (!businessResultOpe.Success)
                {
                    CMessageBox.Show(businessResultOpe.Message, CMessageBoxButton.OK);
                    return -1;
                }    
                // From here CurrentTable is the opened table, which AddTable then uses as the
                // target of TableUnion.
                CurrentTable = posManageVM.CurrentTable;

                if (saleDetailList != null && saleDetailList.Count > 0)
                {
                    //云端并且在线时，最后才走云打印逻辑
                    if (CommBusiness.systemParam.IsOnline && CurrentTable != null)
                    {
                        _apiPrintBusiness.SendCloudPrintTask(CurrentTable.tmp, saleDetailList, false);
                    }
                    // The bill type is set before SavePrintLog so the log entry records it.
                    CurrentTable.tmp.lastbilltype = 1;
                    _printService.SavePrintLog(CurrentTable, saleDetailList, true);
                }
            }
            else
            {
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 编辑人数
        /// </summary>
        /// <returns></returns>
        private int EditTable()
        {
            // Returns -1 with no message when the sale record is missing.
            if (CurrentTable.tmp == null)
            {
                return -1;
            }
            // While the table is being cleaned the guest count may not change; the value is put
            // back to the original so the dialog shows it again.
            if (CurrentTable.tmp.tablestatus == EnumTableStatus.ToBeCleared && CurrentTable.tmp.personnum != _originalTable.tmp.personnum)
            {
                CMessageBox.Show("清桌中禁止修改就餐人数！", CMessageBoxButton.OK);
                CurrentTable.tmp.personnum = _originalTable.tmp.personnum;
                return -1;
            }
            //本地开台预检
            BusinessResult businessResultAuto = _saleMasterTmpBusiness.TableOpenPreCheck(CurrentTable);
            if (!businessResultAuto.Success)
            {
                CMessageBox.Show(businessResultAuto.Message, CMessageBoxButton.OK);
                return -1;
            }

            // Saves the edited sale record; the second argument is passed as null.
            BusinessResult businessResult = _hostTableMasterTmpBusiness.updateSaleMasterTmp(CurrentTable, null);
            if (!businessResult.Success)
            {
                CMessageBox.Show(businessResult.Message, CMessageBoxButton.OK);
                return -1;
            }

            return 1;
        }
        /// <summary>
        /// 大台
        /// </summary>
        /// <returns></returns>
        private int DaTai()
        {
            // Member fields are applied before the pre-check and save, as in OpenTable.
            SetMemberMaster();
            //本地开台预检
            BusinessResult businessResultAuto = _saleMasterTmpBusiness.TableOpenPreCheck(CurrentTable);
            if (!businessResultAuto.Success)
            {
                CMessageBox.Show(businessResultAuto.Message, CMessageBoxButton.OK);
                return -1;
            }

            // Opens the large table through its own business call rather than TableOpeFull.
            BusinessResult businessResult = _hostTableMasterTmpBusiness.TableDaTai(CurrentTable);
            if (!businessResult.Success)
            {
                CMessageBox.Show(businessResult.Message, CMessageBoxButton.OK);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 点菜命令
        /// </summary>
        public ICommand OpenOrderCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    //判断授权
                    if (!UserAuthManageHelper.CheckMenuAuth("0101", this.OwnerWindow))
                    {
                        return;
                    }
                    SetMemberMaster();

                    // Unlike OpenTable, this path never looks at mandatory dishes; it only sets
                    // the table to full before ordering.
                    BusinessResult businessResult = _hostTableMasterTmpBusiness.TableOpeFull(CurrentTable);
                    if (!businessResult.Success)
                    {
                        CMessageBox.Show(businessResult.Message, CMessageBoxButton.OK);
                        return;
                    }
                    // Set only after a successful open, so a failure leaves the flag false and the
                    // dialog open.
                    OrderFlag = true;
                    this.BaseOKClose();
                });
            }
        }
        /// <summary>
        /// 关闭命令
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Closes without an OK result, so OrderFlag and DepositFlag stay false and
                    // nothing is saved.
                    this.BaseClose();
                });
            }
        }
        /// <summary>
        /// 查询服务员命令
        /// </summary>
        public ICommand ShowUserListCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    userListVisibility = Visibility.Visible;
                });
            }
        }
        /// <summary>
        /// 选中服务员
        /// </summary>
        public ICommand SelectedItemCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // A null selection is ignored and the list stays open.
                    if (SelectedUser != null)
                    {
                        CurrentTable.tmp.serverid = SelectedUser.userid;
                        CurrentTable.tmp.servername = SelectedUser.name;
                        userListVisibility = Visibility.Collapsed;
                    }
                });
            }
        }
        /// <summary>
        /// 查询会员信息
        /// </summary>
        public ICommand MemberSearchCommand
        {
            get { return new RelayCommand(ActionMemberSearch); }
        }
        /// <summary>
        /// 查询会员信息
        /// </summary>
        public void ActionMemberSearch()
        {
            // With an empty account the search stops and any member found earlier is kept.
            if (string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno))
            {
                CMessageBox.Show("请填写会员账号!", CMessageBoxButton.OK);
                return;
            }
            // The lookup result may be null; SetMemberMaster then clears all member fields,
            // including the typed account.
            Member = MemberManageHelper.QueryMember(CurrentTable.tmp.vipno, this.OwnerWindow);
            SetMemberMaster();
        }

        public ICommand MemberSearchKeyDownCommand
        {
            get { return new RelayCommand<KeyEventArgs>(MemberSearchKeyDown); }
        }
        private void MemberSearchKeyDown(KeyEventArgs e)
        {
        }
        /// <summary>
        /// 收值
        /// </summary>
        private void SetMemberMaster()
        {
            // Member data is applied only when an account is typed and a member has been found.
            // For example, an account that is typed but never searched gives a null Member, so all
            // four fields are saved as empty strings. A found member's values also overwrite any
            // account text edited after the search.
            if (!string.IsNullOrWhiteSpace(CurrentTable.tmp.vipno) && Member != null)
            {
                CurrentTable.tmp.vipid = Member.vipid;
                CurrentTable.tmp.vipname = Member.vipname;
                CurrentTable.tmp.vipno = Member.vipno;
                CurrentTable.tmp.vipmobile = Member.mobile;
            }
            else
            {
                CurrentTable.tmp.vipid = "";
                CurrentTable.tmp.vipname = "";
                CurrentTable.tmp.vipno = "";
                CurrentTable.tmp.vipmobile = "";
            }
        }

        /// <summary>
        /// 交预付金命令
        /// </summary>
        public ICommand OpenDepositCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Deposit always goes through the full OpenTable path, mandatory dishes
                    // included, before the flag is set.
                    if (OpenTable() < 0)
                    {
                        return;
                    }
                    DepositFlag = true;
                    this.BaseOKClose();
                });

            }
        }
        /// <summary>
        /// 拼台命令
        /// </summary>
        public ICommand OpenAddTableCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    //本地开台预检
                    BusinessResult businessResultAuto = _saleMasterTmpBusiness.TableOpenPreCheck(this.CurrentTable);
                    if (!businessResultAuto.Success)
                    {
                        CMessageBox.Show(businessResultAuto.Message, CMessageBoxButton.OK);
                        return;
                    }
                    // AddTable is passed to the join dialog as its callback, so this table is
                    // opened only when the join is confirmed there.
                    bool? result = new TableAddTableView(CurrentTable, AddTable).ShowDialog(this.OwnerWindow);
                    // Only an explicit false keeps this dialog open; a true or null result closes
                    // it with OK.
                    if (result == false)
                    {
                        return;
                    }
                    this.BaseOKClose();
                });
            }
        }
        /// <summary>
        /// Makes sure the table is opened only once, even if the join dialog calls AddTable again
        /// after a failed union.
        /// </summary>
        bool isopentable = false;
        public int AddTable(List<tableMasterTmpDto> list)
        {
            if (!isopentable)
            {
                int rt = OpenTable();
                if (rt < 0)
                {
                    return -1;
                }
                isopentable = true;
            }
            // Joins the chosen tables to this table's id; the third argument is always an empty
            // list here.
            BusinessResult businessResult = _hostTableMasterTmpBusiness.TableUnion(CurrentTable.tableid, list, new List<tableMasterTmpDto>());
            if (!businessResult.Success)
            {
                CMessageBox.Show(businessResult.Message, CMessageBoxButton.OK);
                return -1;
            }
            return 1;
        }

        #endregion
    }
}
