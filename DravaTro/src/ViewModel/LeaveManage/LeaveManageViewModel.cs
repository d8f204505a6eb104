/*
 * Runs the reservation screen: it builds a new reservation from picked products, pages through
 * saved reservations, shows the detail or history of the selected one, records collection of
 * reserved goods, and searches the change history. Init loads staff, sets the cashier as default
 * salesperson, sizes pages to the screen and runs the first query. Selecting a reservation then
 * loads its detail or its history, depending on which detail tab is open. Creating and collecting
 * both go through SaveLeave, told apart by opertype, and may then send a print job whose failure
 * is only logged. Every business call runs on the UI thread except the reservation slip print.
 */
using DravaTro.View.LeaveManage;
using DravaTro.View.ReserveManage;
using DravaTro.ViewModel.Resevre;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Leave;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;

namespace DravaTro.ViewModel.LeaveManage
{
    /// <summary>
    /// 预定管理VM
    /// </summary>
    public class LeaveManageViewModel : BaseViewModel
    {
        #region 新增
        /// <summary>
        /// 用户信息
        /// </summary>
        private readonly IUserBusiness _userBusiness = new UserBusiness();
        /// <summary>
        /// 预定接口
        /// </summary>
        private readonly ILeaveBusiness _leaveBusiness = new LeaveBusiness();

        /// <summary>
        /// 打印接口
        /// </summary>
        private readonly IPrnModelBusiness _prnModelBusiness = new PrnModelBusiness();
        /// <summary>
        /// 预定状态列表
        /// </summary>
        public Dictionary<string, string> m_OpertypeList = new Dictionary<string, string>
        {
            { "", ResourceHelper.GetString("ResevreName") },
            { "2", ResourceHelper.GetString("ResevreCancelName") },
            { "3", ResourceHelper.GetString("ResevreCompletedName") },
            { "1", ResourceHelper.GetString("ResevreTakeOutXDName") }
        };
        /// <summary>
        /// 预定状态列表
        /// </summary>
        public Dictionary<string, string> OpertypeList
        {
            get { return m_OpertypeList; }
            set
            {
                m_OpertypeList = value;
                // Replacing the whole dictionary raises the change so a bound status picker
                // rebuilds; adding or removing entries in the existing dictionary raises nothing.
                RaisePropertyChanged(() => OpertypeList);
            }
        }
        /// <summary>
        /// 商品列表
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _productList = new ObservableCollection<t_sale_detail_tmpDto>();
        /// <summary>
        /// 商品列表
        /// </summary>
        public ObservableCollection<t_sale_detail_tmpDto> ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                RaisePropertyChanged(() => ProductList);
            }
        }
        /// <summary>
        /// 预定信息保存参数
        /// </summary>
        private SaveLeaveParameter _saveLeaveInfoParameter = new SaveLeaveParameter();
        /// <summary>
        /// 预定信息保存参数
        /// </summary>
        public SaveLeaveParameter SaveLeaveInfoParameter
        {
            get { return _saveLeaveInfoParameter; }
            set
            {
                _saveLeaveInfoParameter = value;
                RaisePropertyChanged(() => SaveLeaveInfoParameter);
            }
        }
        /// <summary>
        /// 员工信息
        /// </summary>
        private ObservableCollection<sys_user> _userList;
        /// <summary>
        /// The reservation slip flag starts false, so it prints only when the user turns it on; the
        /// pickup slip flag starts true, so pickup slips print unless turned off.
        /// </summary>
        private bool _leavePrintFlag;
        private bool _takeOutPrintFlag = true;
        /// <summary>
        /// Total of qty over ProductList; only the picker callback in AddLeave and Clear write it,
        /// so Add, Subtract and Delete leave it unchanged.
        /// </summary>
        private decimal _leaveCount;
        /// <summary>
        /// 员工信息
        /// </summary>
        public ObservableCollection<sys_user> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged(() => UserList);
            }
        }
        /// <summary>
        /// 员工
        /// </summary>
        private sys_user _selectUser;
        /// <summary>
        /// 员工
        /// </summary>
        public sys_user SelectUser
        {
            get { return _selectUser; }
            set
            {
                _selectUser = value;
                RaisePropertyChanged(() => SelectUser);
            }
        }
        
        /// <summary>
        /// 预定单打印FLAG
        /// </summary>
        public bool LeavePrintFlag
        {
            get { return _leavePrintFlag; }
            set
            {
                _leavePrintFlag = value;
                RaisePropertyChanged(() => LeavePrintFlag);
            }
        }
        /// <summary>
        /// 提货单打印FLAG
        /// </summary>
        public bool TakeOutPrintFlag
        {
            get { return _takeOutPrintFlag; }
            set
            {
                _takeOutPrintFlag = value;
                RaisePropertyChanged(() => TakeOutPrintFlag);
            }
        }
        /// <summary>
        /// 预订数量
        /// </summary>
        public decimal LeaveCount
        {
            get { return _leaveCount; }
            set
            {
                _leaveCount = value;
                RaisePropertyChanged(() => LeaveCount);
            }
        }
        #endregion
        #region 预定单查询
        /// <summary>
        /// 预定信息查询参数
        /// </summary>
        private LeaveQueryParameter _leaveQueryParameter = new LeaveQueryParameter();
        /// <summary>
        /// 预定单列表
        /// </summary>
        private ObservableCollection<LeaveInfoDto> _leaveList;
        private ObservableCollection<LeaveInfoDto> _leaveUserList;
        /// <summary>
        /// 预定单列表
        /// </summary>
        public ObservableCollection<LeaveInfoDto> LeaveUserList
        {
            get { return _leaveUserList; }
            set
            {
                _leaveUserList = value;
                RaisePropertyChanged(() => LeaveUserList);
            }
        }
        /// <summary>
        /// Index of the selected main tab; it is stored and raised here and no query depends on it.
        /// </summary>
        private int _tabSelectedIndex = 0;
        public int TabSelectIndex
        {
            get { return _tabSelectedIndex; }
            set
            {
                _tabSelectedIndex = value;
                RaisePropertyChanged(() => TabSelectIndex);
            }
        }
        /// <summary>
        /// 0 is the reservation detail tab and 1 the change-history tab; SelectLeave reads this
        /// index to decide which of the two to load.
        /// </summary>
        private int _leaveDetailSelectIndex;
        public int LeaveDetailSelectIndex
        {
            get { return _leaveDetailSelectIndex; }
            set
            {
                _leaveDetailSelectIndex = value;
                // Opening the history tab reloads the history of the current SelectLeave; going
                // back to 0 reloads its detail.
                if (value == 1)
                {
                    QueryLeaveFlow();
                }
                else if (value == 0 && SelectLeave != null)
                {
                    QueryLeaveDetailInfo(SelectLeave.billno, SelectLeave.opertype);
                }
                RaisePropertyChanged(() => LeaveDetailSelectIndex);
            }
        }
        /// <summary>
        /// 预定信息查询参数
        /// </summary>
        public LeaveQueryParameter LeaveQueryParameter
        {
            get { return _leaveQueryParameter; }
            set
            {
                _leaveQueryParameter = value;
                RaisePropertyChanged(() => LeaveQueryParameter);
            }
        }
        /// <summary>
        /// 预定单列表
        /// </summary>
        public ObservableCollection<LeaveInfoDto> LeaveList
        {
            get { return _leaveList; }
            set
            {
                _leaveList = value;
                RaisePropertyChanged(() => LeaveList);
            }
        }

        /// <summary>
        /// Backing field for SelectLeave; assigning it directly skips the detail, history, caption
        /// and visibility updates that the property setter performs.
        /// </summary>
        private LeaveInfoDto _seletLeave;
        /// <summary>
        /// 预订信息
        /// </summary>
        public LeaveInfoDto SelectLeave
        {
            get { return _seletLeave; }
            set
            {
                // The field is stored before the queries because QueryLeaveFlow reads SelectLeave
                // and must see the new reservation.
                _seletLeave = value;
                // A null selection leaves the detail, history, caption and pickup visibility as
                // they were.
                if (value != null)
                {
                    // Only the open tab is loaded: index 0 fetches the detail for this bill number
                    // and status, any other index fetches its history.
                    if (LeaveDetailSelectIndex == 0)
                    {
                        QueryLeaveDetailInfo(value.billno, value.opertype);
                    }
                    else
                    {
                        QueryLeaveFlow();
                    }
                    // opertype picks the caption and whether the pickup controls show: 1 shows
                    // them, 2 and 3 hide them, and any other value keeps the previous caption and
                    // visibility.
                    if (value.opertype == 1)
                    {
                        DisplayCQText = ResourceHelper.GetString("ResevreTakeOutResevreReturnName");
                        TakeOutLeaveVisibility = Visibility.Visible;
                    }
                    else if (value.opertype == 2)
                    {
                        DisplayCQText = ResourceHelper.GetString("ResevreCancelReasonName");
                        TakeOutLeaveVisibility = Visibility.Collapsed;
                    }
                    else if (value.opertype == 3)
                    {
                        DisplayCQText = ResourceHelper.GetString("ResevreCompletedResavernName");
                        TakeOutLeaveVisibility = Visibility.Collapsed;
                    }
                }
                RaisePropertyChanged(() => SelectLeave);
            }
        }

        /// <summary>
        /// Caption text chosen in SelectLeave from the selected reservation's opertype.
        /// </summary>
        private string _displayCQText;
        public string DisplayCQText
        {
            get { return _displayCQText; }
            set
            {
                _displayCQText = value;
                RaisePropertyChanged(() => DisplayCQText);
            }
        }
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so the pickup controls show by default
        /// until a reservation with opertype 2 or 3 is selected.
        /// </summary>
        private Visibility _takeOutLeaveVisibility;
        public Visibility TakeOutLeaveVisibility
        {
            get { return _takeOutLeaveVisibility; }
            set
            {
                _takeOutLeaveVisibility = value;
                RaisePropertyChanged(() => TakeOutLeaveVisibility);
            }
        }
        /// <summary>
        /// Detail of the selected reservation; its detailList.list supplies the pickup rows and its
        /// header fields are copied into each pickup request. It is set to null when the list query
        /// returns no rows.
        /// </summary>
        private LeaveDetailInfoDto _leaveDetailInfo;
        public LeaveDetailInfoDto LeaveDetailInfo
        {
            get { return _leaveDetailInfo; }
            set
            {
                _leaveDetailInfo = value;
                RaisePropertyChanged(() => LeaveDetailInfo);
            }
        }
        #endregion
        #region 操作记录
        /// <summary>
        /// 预定操作记录
        /// </summary>
        private ObservableCollection<LeaveFlowDto> _leaveFlowList;
        /// <summary>
        /// 预定操作记录
        /// </summary>
        public ObservableCollection<LeaveFlowDto> LeaveFlowList
        {
            get { return _leaveFlowList; }
            set
            {
                _leaveFlowList = value;
                RaisePropertyChanged(() => LeaveFlowList);
            }
        }
        /// <summary>
        /// 预定信息列宽
        /// </summary>
        private int _leaveColumnWidth;
        /// <summary>
        /// 预定信息列宽
        /// </summary>
        public int LeaveColumnWidth
        {
            get { return _leaveColumnWidth; }
            set
            {
                _leaveColumnWidth = value;
                RaisePropertyChanged(() => LeaveColumnWidth);
            }
        }

        private LeaveProduct _selectDetail;
        public LeaveProduct SelectDetail
        {
            get { return _selectDetail; }
            set
            {
                _selectDetail = value;
                RaisePropertyChanged(() => SelectDetail);
            }
        }
        #endregion
        #region 操作记录查询
        /// <summary>
        /// 预定操作记录查询参数
        /// </summary>
        private QueryLeaveFlowParameter _leaveFlowQueryParameter = new QueryLeaveFlowParameter();
        /// <summary>
        /// 预定操作记录查询参数
        /// </summary>
        public QueryLeaveFlowParameter LeaveFlowQueryParameter
        {
            get { return _leaveFlowQueryParameter; }
            set
            {
                _leaveFlowQueryParameter = value;
                RaisePropertyChanged(() => LeaveFlowQueryParameter);
            }
        }
        /// <summary>
        /// 预定操作记录
        /// </summary>
        private ObservableCollection<LeaveFlowDto> _mLeaveFlowList;
        /// <summary>
        /// 预定操作记录
        /// </summary>
        public ObservableCollection<LeaveFlowDto> MLeaveFlowList
        {
            get { return _mLeaveFlowList; }
            set
            {
                _mLeaveFlowList = value;
                RaisePropertyChanged(() => MLeaveFlowList);
            }
        }
        #endregion
        #region 新增command
        /// <summary>
        /// Every command getter returns a new RelayCommand with no CanExecute, so the commands are
        /// always enabled and each handler does its own guarding.
        /// </summary>
        public ICommand AddLeaveCommand
        {
            get
            {
                return new RelayCommand(AddLeave);
            }
        }
        /// <summary>
        /// tag清空command
        /// </summary>
        public ICommand ClearCommand
        {
            get { return new RelayCommand(Clear); }
        }
        /// <summary>
        /// save默认确定select
        /// </summary>
        public ICommand SaveCommand
        {
            get { return new RelayCommand(Save); }
        }
        /// <summary>
        /// 明细商品删除
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                // The row arrives as the command parameter; Delete, Add and Subtract return early
                // when it is null.
                return new RelayCommand<t_sale_detail_tmpDto>(Delete);
            }
        }

        /// <summary>
        /// 增加数量Command命令
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(Add);
            }
        }
        /// <summary>
        /// 减少数量Command命令
        /// </summary>
        public ICommand SubtractCommand
        {
            get
            {
                return new RelayCommand<t_sale_detail_tmpDto>(Subtract);
            }
        }
        #region 预定单查询
        /// <summary>
        /// 查询预定单列表 Command
        /// </summary>
        public ICommand QueryLeaveCommand
        {
            get
            {
                return new RelayCommand(QueryLeave);
            }
        }
        /// <summary>
        /// 预定单列表 上一页Command
        /// </summary>
        public ICommand UpCommand
        {
            get
            {
                return new RelayCommand(Up);
            }
        }
        /// <summary>
        /// 预定单列表 下一页Command
        /// </summary>
        public ICommand DownCommand
        {
            get
            {
                return new RelayCommand(Down);
            }
        }
        /// <summary>
        /// 提货单增加
        /// </summary>
        public ICommand TakeOutAddCommand
        {
            get
            {
                // The row must be non-null, because TakeOutAdd and TakeOutSubtract read its
                // Displayqty without a null check.
                return new RelayCommand<LeaveProduct>(TakeOutAdd);
            }
        }
        /// <summary>
        /// 提货单减少
        /// </summary>
        public ICommand TakeOutSubtractCommand
        {
            get
            {
                return new RelayCommand<LeaveProduct>(TakeOutSubtract);
            }
        }
        /// <summary>
        /// 提货单
        /// </summary>
        public ICommand TakeOutLeaveCommand
        {
            get
            {
                return new RelayCommand(TakeOutLeave);
            }
        }
        /// <summary>
        /// 直接提货单
        /// </summary>
        public ICommand SelectTakeOutLeaveCommand
        {
            get
            {
                return new RelayCommand<LeaveProduct>(SelectTakeOutLeave);
            }
        }
        #endregion
        #region 预定单操作记录查询
        /// <summary>
        /// 查询预定操作记录列表 Command
        /// </summary>
        public ICommand QueryMLeaveFlowCommand
        {
            get
            {
                return new RelayCommand(() => { LeaveFlowQueryParameter.currentpage = 1; QueryMLeaveFlow(); });
            }
        }
        /// <summary>
        /// 预定操作记录列表 上一页Command
        /// </summary>
        public ICommand UpLeaveFlowCommand
        {
            get
            {
                return new RelayCommand(UpLeaveFlow);
            }
        }
        /// <summary>
        /// 预定操作记录列表 下一页Command
        /// </summary>
        public ICommand DownLeaveFlowCommand
        {
            get
            {
                return new RelayCommand(DownLeaveFlow);
            }
        }
        /// <summary>
        /// Reset and ResetFlow put back default filters and the screen-based page size but run no
        /// query; the next search uses the new values.
        /// </summary>
        public ICommand ResetCommand
        {
            get { return new RelayCommand(Reset); }
        }
        public ICommand ResetFlowCommand
        {
            get { return new RelayCommand(ResetFlow); }
        }
        #endregion
        #endregion
        /// <summary>
        /// 会员查询
        /// </summary>
        public ICommand MemberSearchCommand
        {
            get { return new RelayCommand(MemberSearch); }
        }
        /// <summary>
        /// Opens the separate add page rather than the inline form that Save uses.
        /// </summary>
        public ICommand LeaveAddComand
        {
            get { return new RelayCommand(LeaveAdd); }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            //搜索员工信息
            UserList = _userBusiness.QueryUserList().ToObservableCollection();
            //默认收银员
            SaveLeaveInfoParameter.leave.saleid = CommBusiness.systemParam.SysUserModel.userid;
            // Page sizes must be set before the first query, so that page one comes back with the
            // row count for this screen.
            SetFirstDetailHeight();
            // QueryLeave starts at page 1 and selects the first row, and the SelectLeave setter
            // then loads its detail.
            QueryLeave();
        }

        /// <summary>
        /// Sets page size and column width from the primary screen resolution: height 1080 gives 8
        /// rows per page for both lists, any other height gives 5; width 1024 or less sets
        /// LeaveColumnWidth to 201, wider screens 0. A 1366x768 screen thus gets pagesize 5 and
        /// width 0, a 1024x768 one gets 5 and 201.
        /// </summary>
        private void SetFirstDetailHeight()
        {
            // Windows Forms Screen is used, so only the primary monitor's pixel bounds count,
            // whichever monitor the window is on.
            var height = Screen.PrimaryScreen.Bounds.Height;
            if (height == 1080)
            {
                LeaveQueryParameter.pagesize = 8;
                LeaveFlowQueryParameter.pagesize = 8;
            }
            else if (height == 768)
            {
                LeaveQueryParameter.pagesize = 5;
                LeaveFlowQueryParameter.pagesize = 5;
            }
            else
            {
                LeaveQueryParameter.pagesize = 5;
                LeaveFlowQueryParameter.pagesize = 5;
            }
            var width = Screen.PrimaryScreen.Bounds.Width;
            if (width <= 1024)
            {
                LeaveColumnWidth = 201;
            }
            else
            {
                LeaveColumnWidth = 0;
            }
        }

        /// <summary>
        /// A mobile number is required first; the member is looked up by it with OwnerWindow as
        /// owner. A found member overwrites both mobile and name on the pending reservation, and a
        /// null result leaves the typed fields unchanged.
        /// </summary>
        private void MemberSearch()
        {
            if (string.IsNullOrWhiteSpace(SaveLeaveInfoParameter.leave.mobile))
            {
                CMessageBox.Show(ResourceHelper.GetString("ResevreTelName"));
                return;
            }
            var member = MemberManageHelper.QueryMember(SaveLeaveInfoParameter.leave.mobile, OwnerWindow);
            if (member != null)
            {
                SaveLeaveInfoParameter.leave.mobile = member.mobile;
                SaveLeaveInfoParameter.leave.name = member.vipname;
            }
        }
        /// <summary>
        /// 新增
        /// </summary>
        private void LeaveAdd()
        {
            // The add page is shown in the main window's page host and is owned by this screen's
            // window.
            var view = new LeaveAddView();
            view.Init(OwnerWindow);
            Program.MainViewModel.ShowPage(view);
        }
        /// <summary>
        /// 添加商品商品
        /// </summary>
        private void AddLeave()
        {
            // Opens the product picker, hands it the current products and a callback that runs
            // when the picker reports success.
            var owner = OwnerWindow;
            var resevreTablePosManageView = new ResevreTablePosManageView();
            // The callback replaces ProductList with the picker's DetailList and sets LeaveCount
            // to the sum of qty, so rows of qty 2 and 3 give 5. An empty result leaves LeaveCount
            // at its old value.
            DelegateTableOrderSuccess delegateTableOrderSuccess = delegate ()
            {

                // The picker's view model is read through the view's DataContext when the callback
                // fires, so it must be a ResevrePosManageViewModel at that point, or inner is
                // null.
                var inner = resevreTablePosManageView.DataContext as ResevrePosManageViewModel;
                ProductList = inner.DetailList.ToObservableCollection();
                if (ProductList!=null&&ProductList.Count>0)
                {
                    LeaveCount = ProductList.Sum(i => i.qty);
                }
            };
            // ToList gives the picker its own list, so adding or removing rows there does not
            // touch ProductList until the callback replaces it; the row objects themselves are
            // shared.
            resevreTablePosManageView.Init(owner, delegateTableOrderSuccess, ProductList.ToList());
            Program.MainViewModel.ShowPage(resevreTablePosManageView);
        }
        /// <summary>
        /// Empties the pending product rows and zeroes their total; the customer fields in
        /// SaveLeaveInfoParameter are kept.
        /// </summary>
        private void Clear()
        {
            LeaveCount = 0;
            ProductList.Clear();
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            // CheckSave stops at the first missing item in the order mobile, name, bill number,
            // products, and shows one message for it.
            if (!CheckSave(SaveLeaveInfoParameter))
            {
                return;
            }
            // Rows whose Displayqty is exactly "0" are left out; each remaining row sends its qty,
            // productid and specid.
            SaveLeaveInfoParameter.leave.prolist = ProductList.Where(i => i.Displayqty != "0").Select(i => new LeaveProductDto
            {
                productid = i.productid,
                qty = i.qty,
                specid = i.specid,
            }).ToList();
            // salename comes from the selected staff member, or is null when no one is selected.
            SaveLeaveInfoParameter.leave.salename = SelectUser?.name;
            var result = _leaveBusiness.SaveLeave(SaveLeaveInfoParameter);
            if (result.Success)
            {
                if (LeavePrintFlag)
                {
                    // The parameter is captured before the next steps replace it, so the
                    // background print still sees the reservation just saved.
                    var savedParameter = SaveLeaveInfoParameter;
                    // Printing runs on a pool thread so the success message is not held up by the
                    // printer; a failed print is only logged.
                    Task.Run(() =>
                    {
                        PrintKTChit(savedParameter);
                    });
                }

                // A new parameter object empties the form for the next reservation.
                SaveLeaveInfoParameter = new SaveLeaveParameter();
                SaveLeaveInfoParameter.leave.saleid = CommBusiness.systemParam.SysUserModel.userid;
                LeaveCount = 0;
                ProductList.Clear();
                CMessageBox.Show(ResourceHelper.GetString("ResevreCreateSuccess"));
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }
        
        /// <summary>
        /// 删除
        /// </summary>
        private void Delete(t_sale_detail_tmpDto tmp)
        {
            if (tmp == null)
            {
                return;
            }
            ProductList.Remove(tmp);
            LeaveCount = ProductList.Sum(i => i.qty);
        }
        /// <summary>
        /// Returns true only when mobile, name and billno are non-blank and ProductList has at
        /// least one row; each failure shows its own message first.
        /// </summary>
        private bool CheckSave(SaveLeaveParameter parameter)
        {
            if (string.IsNullOrWhiteSpace(parameter.leave.mobile))
            {
                CMessageBox.Show(ResourceHelper.GetString("ResevreTelEmpty"));
                return false;
            }
            if (string.IsNullOrWhiteSpace(parameter.leave.name))
            {
                CMessageBox.Show(ResourceHelper.GetString("ResevreNameEmpty"));
                return false;
            }
            if (string.IsNullOrWhiteSpace(parameter.leave.billno))
            {
                CMessageBox.Show(ResourceHelper.GetString("ResevreNumberEmpty"));
                return false;
            }
            if (ProductList == null || ProductList.Count == 0)
            {
                CMessageBox.Show(ResourceHelper.GetString("ResevreProductEmpty"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works from qty, not from the displayed text, and writes the result back as Displayqty:
        /// qty 1 gives "0", which Save then leaves out. There is no lower bound here.
        /// </summary>
        private void Subtract(t_sale_detail_tmpDto tmp)
        {
            if (tmp == null)
            {
                return;
            }
            tmp.Displayqty = (tmp.qty - 1).ToString();
        }

        /// <summary>
        /// qty 3 gives Displayqty "4"; there is no upper bound here.
        /// </summary>
        private void Add(t_sale_detail_tmpDto tmp)
        {
            if (tmp == null)
            {
                return;
            }
            tmp.Displayqty = (tmp.qty + 1).ToString();
        }

        /// <summary>
        /// Always restarts at page 1, both for a new search and after a pickup, so the refreshed
        /// list begins at the top.
        /// </summary>
        private void QueryLeave()
        {
            LeaveQueryParameter.currentpage = 1;
            QueryLeaveInfo();
        }
        /// <summary>
        /// 查询预定信息
        /// </summary>
        private void QueryLeaveInfo()
        {
            // If a successful result's Data is not an ObservableCollection<LeaveInfoDto>,
            // LeaveList becomes null and the detail is cleared.
            var result = _leaveBusiness.GetLeaveList(LeaveQueryParameter);
            if (result.Success)
            {
                LeaveList = result.Data as ObservableCollection<LeaveInfoDto>;
                if (LeaveList != null && LeaveList.Count > 0)
                {
                    // Goes through the SelectLeave setter, which loads the detail or history of
                    // the first row.
                    SelectLeave = LeaveList.FirstOrDefault();
                }
                else
                {
                    // With no rows the detail is cleared, but SelectLeave keeps its previous
                    // value.
                    LeaveDetailInfo = null;
                }
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }

        /// <summary>
        /// 查询预定详情
        /// </summary>
        private void QueryLeaveDetailInfo(string billno, int opertype)
        {
            // opertype is sent with billno, so the detail returned is the one for the
            // reservation's status.
            var result = _leaveBusiness.GetLeaveDetailInfo(billno, opertype);
            if (result.Success)
            {
                LeaveDetailInfo = result.Data as LeaveDetailInfoDto;
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }

        /// <summary>
        /// 预定单列表下一页
        /// </summary>
        private void Down()
        {
            // The upper bound is LeaveQueryParameter.pages; on page 3 of 3 the call does nothing.
            if (LeaveQueryParameter.currentpage >= LeaveQueryParameter.pages)
            {
                return;
            }
            LeaveQueryParameter.currentpage++;
            QueryLeaveInfo();
        }
        /// <summary>
        /// 预定单列表上一页
        /// </summary>
        private void Up()
        {
            // Page 1 is the lower bound; from page 2 the list goes to page 1 and is queried again.
            if (LeaveQueryParameter.currentpage <= 1)
            {
                return;
            }
            LeaveQueryParameter.currentpage--;
            QueryLeaveInfo();
        }

        /// <summary>
        /// Unparsable text counts as 0; the value drops by one but never below 0, so "1" becomes
        /// "0" and "0" stays "0".
        /// </summary>
        private void TakeOutSubtract(LeaveProduct product)
        {
            decimal.TryParse(product.Displayqty, out var qty);
            if (qty - 1 >= 0)
            {
                product.Displayqty = (qty - 1).ToString();
            }
        }
        /// <summary>
        /// The ceiling is qty minus decqty: with qty 5 and decqty 2 the display rises to at most 3,
        /// and further presses do nothing.
        /// </summary>
        private void TakeOutAdd(LeaveProduct product)
        {
            decimal.TryParse(product.Displayqty, out var qty);
            if (qty + 1 <= product.qty - product.decqty)
            {
                product.Displayqty = (qty + 1).ToString();
            }
        }
        /// <summary>
        /// Records collection of the ticked rows of the current reservation with opertype 2, then
        /// requeries the list, may print a pickup slip, and confirms.
        /// </summary>
        private void TakeOutLeave()
        {
            // Sums displayqty over the ticked rows; when nothing is ticked or every ticked row
            // shows zero, the user is asked to choose and nothing is sent.
            if (LeaveDetailInfo == null)
            {
                return;
            }
            var detailList = LeaveDetailInfo.detailList.list.Where(i => i.IsSelected).Sum(i => i.displayqty);
            if (detailList <= 0)
            {
                CMessageBox.Show(ResourceHelper.GetString("ResevreTakeOutXz"));
                return;
            }
            // Header fields are copied from LeaveDetailInfo so the request names the same bill,
            // with validate formatted as yyyy-MM-dd. Ticked rows showing "0" are dropped, and
            // Displayqty goes through int.Parse, so it must hold a whole number.
            var ltparam = new SaveLeaveParameter
            {
                opertype = 2,
                leave = new LeaveInfoDto
                {
                    billno = LeaveDetailInfo.billno,
                    name = LeaveDetailInfo.name,
                    mobile = LeaveDetailInfo.mobile,
                    saleid = LeaveDetailInfo.saleid,
                    salename = LeaveDetailInfo.salename,
                    validate = LeaveDetailInfo.validate.ToString("yyyy-MM-dd"),
                    prolist = LeaveDetailInfo.detailList.list.Where(i => i.Displayqty != "0" && i.IsSelected).Select(i => new LeaveProductDto
                    {
                        productid = i.productid,
                        specid = i.size,
                        qty = int.Parse(i.Displayqty),
                        rkflag = i.rkflag
                    }).ToList()
                }
            };
            // The product list in Data is read after this call, and its orderqty and decqty values
            // end up on the pickup slip.
            var result = _leaveBusiness.SaveLeave(ltparam);
            if (result.Success)
            {
                // The list is requeried before printing; the slip is built from ltparam, so
                // reloading the selection does not change it.
                QueryLeave();
                if (TakeOutPrintFlag)
                {
                    // The returned quantities are written into ltparam, matched by productid:
                    // orderqty is copied and qty is replaced by decqty. If a product appears twice
                    // in prolist, only its first entry is updated.
                    var detaninedList = result.Data as List<LeaveProductDto>;
                    foreach (var item in detaninedList)
                    {
                        var minner = ltparam.leave.prolist.FirstOrDefault(i => i.productid == item.productid);
                        if (minner != null)
                        {
                            minner.orderqty = item.orderqty;
                            minner.qty = item.decqty;
                        }
                    }
                    // The second print argument carries only ltparam.leave.remark as memo, which
                    // this method does not fill.
                    var menttermentInfo = new LeaveDetailInfoDto
                    {
                        memo = ltparam.leave.remark
                    };
                    object[] ob = { ltparam, menttermentInfo };
                    // The slip goes to the 打印模版 usage with ltparam and the memo holder as its
                    // data; a failed print is logged and the success message still shows.
                    var printSuccess = _prnModelBusiness.PrintAllTicketInfo(null, (int)PrnUsageChooseModel.打印模版, null, null, ob);
                    if (!printSuccess.Success)
                    {
                        Log4NetService.NotesToFile($"厨房打印失败：{printSuccess.Message}");
                    }
                }
                CMessageBox.Show(ResourceHelper.GetString("ResevreBookCompleted"));
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }
        /// <summary>
        /// Collects one row straight away at its displayed quantity, with no ticked-row or zero
        /// check; after that it follows TakeOutLeave: save with opertype 2, requery, optional slip,
        /// confirmation.
        /// </summary>
        private void SelectTakeOutLeave(LeaveProduct product)
        {
            var ltparam = new SaveLeaveParameter
            {
                opertype = 2,
                leave = new LeaveInfoDto
                {
                    billno = LeaveDetailInfo.billno,
                    name = LeaveDetailInfo.name,
                    mobile = LeaveDetailInfo.mobile,
                    saleid = LeaveDetailInfo.saleid,
                    salename = LeaveDetailInfo.salename,
                    prolist = new List<LeaveProductDto>
                    {
                        new LeaveProductDto
                        {
                            // decimal.Parse throws on empty or non-numeric Displayqty, so the row
                            // must show a number; unlike TakeOutLeave, this request sends no
                            // validate.
                            productid = product.productid,
                            qty =  decimal.Parse(product.Displayqty),
                            specid = product.size,
                            rkflag = product.rkflag
                        }
                    }
                }
            };
            // Data from this call supplies the orderqty and decqty used on the slip below.
            var result = _leaveBusiness.SaveLeave(ltparam);
            if (result.Success)
            {
                QueryLeave();
                if (TakeOutPrintFlag)
                {
                    // Same write-back as in TakeOutLeave: matched by productid, orderqty is copied
                    // and qty becomes decqty.
                    var detaninedList = result.Data as List<LeaveProductDto>;
                    foreach (var item in detaninedList)
                    {
                        var minner = ltparam.leave.prolist.FirstOrDefault(i => i.productid == item.productid);
                        if (minner != null)
                        {
                            minner.orderqty = item.orderqty;
                            minner.qty = item.decqty;
                        }
                    }
                    var menttermentInfo = new LeaveDetailInfoDto
                    {
                        memo = ltparam.leave.remark
                    };
                    object[] ob = { ltparam, menttermentInfo };
                    var printSuccess = _prnModelBusiness.PrintAllTicketInfo(null, (int)PrnUsageChooseModel.打印模版, null, null, ob);
                    if (!printSuccess.Success)
                    {
                        Log4NetService.NotesToFile($"厨房打印失败：{printSuccess.Message}");
                    }
                }
                CMessageBox.Show(ResourceHelper.GetString("ResevreTakeOutCompleted"));
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }
        /// <summary>
        /// Loads the history of the selected reservation only, with a new parameter holding just
        /// its bill number, so LeaveFlowQueryParameter and its paging are not used. It passes false
        /// as the second argument, where the screen-wide search passes true.
        /// </summary>
        private void QueryLeaveFlow()
        {
            if (SelectLeave == null)
            {
                return;
            }
            
            var result = _leaveBusiness.GetLeaveFlowList(new QueryLeaveFlowParameter
            {
                billno = SelectLeave.billno
            }, false);
            if (result.Success)
            {
                LeaveFlowList = result.Data as ObservableCollection<LeaveFlowDto>;
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }
        /// <summary>
        /// Searches the whole history with the user's filter at its currentpage; the search command
        /// starts it at page 1, the page commands move it.
        /// </summary>
        private void QueryMLeaveFlow()
        {
            var result = _leaveBusiness.GetLeaveFlowList(LeaveFlowQueryParameter, true);
            if (result.Success)
            {
                MLeaveFlowList = result.Data as ObservableCollection<LeaveFlowDto>;
            }
            else
            {
                CMessageBox.Show(result.Message);
            }
        }
        private void UpLeaveFlow()
        {
            // Page 1 is the lower bound; otherwise the history goes back one page and is queried
            // again.
            if (LeaveFlowQueryParameter.currentpage <= 1)
            {
                return;
            }
            LeaveFlowQueryParameter.currentpage--;
            QueryMLeaveFlow();
        }
        private void DownLeaveFlow()
        {
            // The upper bound is LeaveFlowQueryParameter.pages; on the last page the call does
            // nothing.
            if (LeaveFlowQueryParameter.currentpage >= LeaveFlowQueryParameter.pages)
            {
                return;
            }
            LeaveFlowQueryParameter.currentpage++;
            QueryMLeaveFlow();
        }
        /// <summary>
        /// The page size is applied again after the replacement, because a new parameter carries
        /// its own default pagesize rather than the screen-based one.
        /// </summary>
        private void ResetFlow()
        {
            LeaveFlowQueryParameter = new QueryLeaveFlowParameter();
            SetFirstDetailHeight();
        }

        private void Reset()
        {
            // Same as ResetFlow for the reservation list: default filter, screen page size, no
            // query.
            LeaveQueryParameter = new LeaveQueryParameter();
            SetFirstDetailHeight();
        }
        /// <summary>
        /// Sends the saved parameter together with the current LeaveDetailInfo as data to the 预订单打印
        /// usage; a failure is only logged, because this runs off the UI thread with no dialog.
        /// </summary>
        private void PrintKTChit(SaveLeaveParameter parameter)
        {
            object[] ob = { parameter, LeaveDetailInfo };
            var printSuccess = _prnModelBusiness.PrintAllTicketInfo(null, (int)PrnUsageChooseModel.预订单打印, null, null, ob);
            if (!printSuccess.Success)
            {
                Log4NetService.NotesToFile($"厨房打印失败：{printSuccess.Message}");
            }
        }
    }
}
