/*
 * Drives the table-service screen. It pages dining areas and tables fetched from the host business
 * layer, tracks the selected table and its dish lines, and turns buttons, shortcut keys and pushed
 * messages into host calls such as open, lock, cancel, clear, merge, move and checkout. A
 * background loop polls the host's sync time every second. It refreshes the current page when that
 * time changes and marks the host offline after repeated misses. A one-second dispatcher timer
 * handles elapsed-time updates, automatic clearing, reservation flags and periodic uploads. Most
 * actions deep-clone CurrentTable, check rights, lock state and status, call the host, and end
 * with RefreshCurrentPage, which reloads the page off the UI thread and reselects the last table.
 */
using AutoMapper;
using DravaTro.View;
using DravaTro.View.TableManage;
using DravaTro.ViewModel.PosManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using Models.ClientModels;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.Setting;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DravaTro.ViewModel.TableManage
{
    public class TableManageViewModel : BaseViewModel
    {
        /// <summary>
        /// 餐桌管理业务类
        /// </summary>
        private ITableBusiness _tableBus = new TableBusiness();
        private IApiTableBusiness _apiTableBus = new ApiTableBusiness();

        /// <summary>
        /// 收银业务类
        /// </summary>
        private ISaleMasterTmpBusiness _saleTmpBus = new SaleMasterTmpBusiness();
        private ISaleDetailBusiness _saleDetailBus = new SaleDetailBusiness();
        private IApiSaleMasterTmpBusiness _apiSaleMasterTmpBus = new ApiSaleMasterTmpBusiness();
        private IApiSaleDetailTmpBusiness _apiSaleDetailTmpBus = new ApiSaleDetailTmpBusiness();
        private IPrnModelBusiness _prnModelBus = new PrnModelBusiness();

        private IApiPrintBusiness _apiPrintBus = new ApiPrintBusiness();

        /// <summary>
        /// 日志业务类
        /// </summary>
        private IOrderLogBusiness _orderLogBus = new OrderLogBusiness();

        /// <summary>
        /// 钱箱业务类
        /// </summary>
        private ComBusinessLayer.IBaseBusiness.IDevBusiness.ICashBoxBusiness _cashBoxBus = new ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();

        /// <summary>
        /// 主机业务类
        /// </summary>
        private IHostTableMasterTmpBusiness _hostTableMasterTmpBus = new HostTableMasterTmpBusiness();
        private IHostTableDetailTmpBusiness _hostTableDetailTmpBus = new HostTableDetailTmpBusiness();
        private IApiResevreBusiness _apiResevreBus = new ApiResevreBusiness();

        private IMemberBusinss _memberBus = new MemberBusinss();
        private ISaleMasterBusiness _saleMasterBus = new SaleMasterBusiness();
        private IPayBusiness _payBus = new PayBusiness();

        /// <summary>
        /// 餐台区域集合
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();

        /// <summary>
        /// 区域绑定集合
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_table_areaDto> _bindTableAreaList = new System.Collections.ObjectModel.ObservableCollection<t_table_areaDto>();

        /// <summary>
        /// 当前选中区域
        /// </summary>
        private t_table_areaDto _currentTableArea = null;

        /// <summary>
        /// 区域列表宽度
        /// </summary>
        private double _tableTypeItemWidth;

        /// <summary>
        /// 区域列表每页个数
        /// </summary>
        private int _tableTypePageSize = 6;

        /// <summary>
        /// 区域列表当前页码
        /// </summary>
        private int _tableTypePageIndex = 1;
        /// <summary>
        /// Number of area entries, including the "all" entry inserted at index 0, and the page
        /// count derived from it. RefreshTableAreaList sets both, and TableTypePageDownAction reads
        /// the page count as its upper bound.
        /// </summary>
        private int _tableTypeTotal = 0;
        private int _tableTypePageMax = 0;

        /// <summary>
        /// 餐台集合
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<tableMasterTmpDto> _bindTableList = new System.Collections.ObjectModel.ObservableCollection<tableMasterTmpDto>();

        /// <summary>
        /// 餐台列表每页个数
        /// </summary>
        private int _tablePageSize = 16;

        /// <summary>
        /// 餐台列表当前页码
        /// </summary>
        private int _tablePageIndex = 1;

        /// <summary>
        /// 餐台列表总页数
        /// </summary>
        private int _tablePageMax;

        /// <summary>
        /// 餐台数
        /// </summary>
        private int _tableCount = 50;

        /// <summary>
        /// 当前选择的餐台
        /// </summary>
        private tableMasterTmpDto _currentTable;

        /// <summary>
        /// 最后选中的餐台
        /// </summary>
        private tableMasterTmpDto _lastSelectedTable;

        /// <summary>
        /// 菜品明细集合
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> _detailList = new System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto>();

        /// <summary>
        /// 消费界面
        /// </summary>
        public View.PosManage.TablePosManageView tablePosManageView;

        /// <summary>
        /// 清台按钮可见性
        /// </summary>
        private System.Windows.Visibility _tableClearVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 每秒轮询定时器
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _secondTimber = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// 预定轮询定时器
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _threeMinutesTimber = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// 查询餐台关键字
        /// </summary>
        private string _inputCode;

        /// <summary>
        /// 餐台统计
        /// </summary>
        private Models.DtoModels.tableStatusCountDto _tableStatusCountDto = new tableStatusCountDto();
        /// <summary>
        /// Task from the most recent automatic clear started by SecondTimber_Tick. The next tick's
        /// task waits on it before starting another, so successive clear passes run one after
        /// another.
        /// </summary>
        private Task _tableTmpClearTask = null;
        private readonly object _tableTmpClearLock = new object();

        /// <summary>
        /// Task from the most recent detail upload. Like the clear task, each new upload waits for
        /// the previous one before it starts.
        /// </summary>
        private Task _tableTmpUploadTask = null;

        /// <summary>
        /// 转至消费界面
        /// </summary>
        public bool goTablePosFlag = false;

        /// <summary>
        /// 优惠明细提示
        /// </summary>
        Models.ClientModels.SettleAmtDto _settleAmtInfo;

        /// <summary>
        /// 正在结账中
        /// </summary>
        private bool _makeFlag = false;

        /// <summary>
        /// 正在加载明细
        /// </summary>
        private bool _payFlag = false;

        /// <summary>
        /// 时间同步值
        /// </summary>
        private DateTime _lastSyncDateTime;

        /// <summary>
        /// 定时响应定时器
        /// </summary>
        private BackgroundWorker _backgroundWorker_Timer;

        /// <summary>
        /// 没获取到主机信息的次数
        /// </summary>
        private int _getHostLoseCount = 0;

        /// <summary>
        /// Backing value of HostMachineStatus. Bw_DoWork writes it from the background worker
        /// thread.
        /// </summary>
        private bool _hostMachineStatus = false;

        /// <summary>
        /// Backing value of HostMachineStatusVisibility. It is Visible while the host counts as
        /// offline and Collapsed after the host answers with a new sync time.
        /// </summary>
        public Visibility m_HostMachineStatusVisibility;


        #region 属性

        /// <summary>
        /// 判断主机状态成功还是失败
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        /// <summary>
        /// 获取服务端信息
        /// 有变化刷新
        /// 连续3次没获取到时下线主机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Endless poll on the BackgroundWorker thread, one pass per second. It never reads
            // CancellationPending, so it runs for the life of the process unless a call inside it
            // throws.
            while (true)
            {
                // Returns null when the host gives no sync information. The code below treats null
                // as one missed poll.
                DateTime? syncDateTime = _hostTableMasterTmpBus.GetSyncDateTime();
                // _lastSyncDateTime starts as default(DateTime), so the first non-null time always
                // counts as a change and triggers a refresh. A null result also compares unequal,
                // but the inner null check stops it.
                if (_lastSyncDateTime != syncDateTime)
                {
                    if (syncDateTime != null)
                    {
                        _lastSyncDateTime = (DateTime)syncDateTime;
                        // RefreshCurrentPage does its real work inside Task.Run, so this call
                        // returns at once and the loop keeps its one-second pace.
                        RefreshCurrentPage();

                        _getHostLoseCount = 0;

                        HostMachineStatus = true;
                        CommBusiness.systemParam.IsHostOnline = true;
                    }
                }

                if (syncDateTime == null)
                {
                    // Only consecutive misses count; any non-null time resets the counter.
                    _getHostLoseCount++;
                }
                else
                {
                    _getHostLoseCount = 0;
                }
                // Example: null on four passes in a row gives counts 1, 2, 3, 4. Only at 4 does
                // the test pass, so the host is marked offline about four seconds after the last
                // reply. Every later null pass clears the table list again.
                if (_getHostLoseCount > 3)
                {
                    // BindTableList is bound to the view, so it is cleared on the UI thread and
                    // not on this worker thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.BindTableList.Clear();
                    });
                    HostMachineStatus = false;
                    CommBusiness.systemParam.IsHostOnline = false;
                }
                // The current status is broadcast on every pass, changed or not. Listeners on
                // GetHostStatusMsg therefore get a heartbeat each second.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<bool>(HostMachineStatus, Constants.GetHostStatusMsg);
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// 轮询统计座台开单时间
        /// 清理机制开启
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SecondTimber_Tick(object sender, EventArgs e)
        {
            // Ticks on the UI thread once per second, as set in the constructor.
            if (BindTableList != null)
            {
                foreach (tableMasterTmpDto itemTable in BindTableList)
                {
                    // Assigning billdate to itself runs that property's setter on every visible
                    // table once a second. Whatever the setter does, such as notifying bindings,
                    // therefore repeats each tick.
                    itemTable.tmp.billdate = itemTable.tmp.billdate;
                }
            }
            // Automatic clearing runs only when wait-clear mode is on ("1") and the mall-order
            // flag is "0". The upload branch below needs that flag to be "1", so on a given tick
            // at most one of the two starts.
            if (CommBusiness.tableParam.TableWaitClearStatus == "1" && CommBusiness.GetMachGetMallOrderFlag() == "0")
            {
                Task.Run(() =>
                {
                    try
                    {
                        // Blocks this pool thread, not the UI thread, until the previous clear
                        // pass finishes. The next pass then works on a fresh snapshot of the
                        // tables.
                        lock (_tableTmpClearLock)
                        {
                            _tableTmpClearTask?.Wait();

                            // ToList takes a snapshot of the bound tables, so the clear pass is not
                            // affected by later page reloads replacing BindTableList.
                            _tableTmpClearTask = Task.Run(() => TableOperationHelper.TableWaitClear(BindTableList.ToList()));
                        }
                    }
                    catch (Exception ex)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("自动清台异常：" + ex.Message);
                    }
                });
            }
            // Reservation flags are re-evaluated every second against the current time and the
            // cached reservation list.
            CalcReserveTable();

            // The upload counter advances only while the mall-order flag is "1" and the system is
            // online. Ticks that fail either test do not count.
            if (CommBusiness.GetMachGetMallOrderFlag() == "1" && CommBusiness.systemParam.IsOnline)
            {
                _totalCount++;
                // Example: ticks 1 to 4 raise _totalCount to 4. Tick 5 reaches 5, resets it to 0
                // and starts an upload, so uploads start at most once every five qualifying
                // seconds.
                if (_totalCount >= 5)
                {
                    _totalCount = 0;
                    Task.Run(() =>
                    {
                        try
                        {
                            _tableTmpUploadTask?.Wait();

                            _tableTmpUploadTask = Task.Run(() => TableOperationHelper.UploadTableTmpData());
                        }
                        catch (Exception ex)
                        {
                            SeviceLayer.Log4NetService.NotesToFile("自动上传明细异常：" + ex.Message);
                        }
                    });
                }

            }


        }
        /// <summary>
        /// 轮询获取预定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThreeMinutesTime_Tick(object sender, EventArgs e)
        {
            // Hooked up only on the main machine, with the two-minute interval set in the
            // constructor.
            UpResevreInfo();
        }

        /// <summary>
        /// 获取预定信息
        /// </summary>
        private void UpResevreInfo()
        {
            // The fetch runs on a pool task, so a timer tick or message handler returns at once.
            // If it fails, the previously cached list stays as it is.
            Task.Factory.StartNew(() =>
            {
                BusinessResult br = _apiResevreBus.GetReserveList();
                if (br.Success)
                {
                    // A failed `as` cast leaves the shared list null. CalcReserveTable then leaves
                    // every reservation flag unchanged.
                    CommBusiness.resevreList = br.Data as System.Collections.ObjectModel.ObservableCollection<ResevreModelDto>;
                }
            });
        }

        /// <summary>
        /// Messenger handler registered for QueryResevreMsg. The message text is ignored, and each
        /// message starts a fresh reservation fetch.
        /// </summary>
        private void GetResevreByGoMsg(string msg)
        {
            UpResevreInfo();
        }

        /// <summary>
        /// 刷新餐台预订状态
        /// </summary>
        private void CalcReserveTable()
        {
            // Walks only the tables on the current page. Tables on other pages get their flags
            // when their page is loaded and the next tick runs.
            foreach (tableMasterTmpDto sTable in BindTableList)
            {
                if (CommBusiness.resevreList != null)
                {
                    // A table counts as reserved when any reservation has status 0, its remind
                    // time is already past, and it lists this tableid among its tables.
                    if (CommBusiness.resevreList.Any(i => i.status == 0 && //未开台
                        System.DateTime.Compare(DateTime.Now, i.remindtime) > 0 && //当前时间>预定提醒时间
                        i.reservetable.Any(j => j.tableid == sTable.tableid)
                        ))
                    {
                        // Only 0 and 1 are toggled. Any other resevrestatus value is left
                        // untouched in both branches.
                        if (sTable.tmp.resevrestatus == 0)
                        {
                            sTable.tmp.resevrestatus = 1;
                        }
                    }
                    else
                    {
                        // A flag set earlier drops back to 0 once no matching reservation applies.
                        // For example, the reservation may have left status 0 or have left the
                        // list.
                        if (sTable.tmp.resevrestatus == 1)
                        {
                            sTable.tmp.resevrestatus = 0;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 区域绑定集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_table_areaDto> BindTableAreaList
        {

            get { return _bindTableAreaList; }
            set
            {
                _bindTableAreaList = value;

                RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        /// <summary>
        /// 当前选中区域
        /// </summary>
        public t_table_areaDto CurrentTableArea
        {
            get { return _currentTableArea; }
            set
            {
                _currentTableArea = value;

                RaisePropertyChanged(() => CurrentTableArea);
            }
        }

        /// <summary>
        /// 区域列表宽度
        /// </summary>
        public double TableTypeItemWidth
        {
            get { return _tableTypeItemWidth; }
            set
            {
                _tableTypeItemWidth = value;

                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }
        /// <summary>
        /// Area to keep selected across area pages. It is copied from CurrentTableArea before each
        /// page change and after an area is chosen.
        /// </summary>
        t_table_areaDto _selectedTableArea;

        /// <summary>
        /// 餐台集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get { return _bindTableList; }
            set
            {
                _bindTableList = value;

                RaisePropertyChanged(() => BindTableList);
            }
        }

        /// <summary>
        /// 当前选择的餐台
        /// </summary>
        public tableMasterTmpDto CurrentTable
        {
            get { return _currentTable; }
            set
            {
                // The three derived properties below depend only on CurrentTable. They are
                // re-raised here because they have no setters of their own.
                _currentTable = value;

                RaisePropertyChanged(() => CurrentTable);
                RaisePropertyChanged(() => TableOperOrderText);
                RaisePropertyChanged(() => TableOpenIsEnabled);
                RaisePropertyChanged(() => TableOperLockText);

                // The configured button with code 3 shows the lock or unlock text. Its name is
                // rewritten in both button lists whenever the selection changes, including when
                // CurrentTable is reassigned to itself.
                var tlabel = TablePageButtonList?.FirstOrDefault(i => i.code == 3);
                if (tlabel != null)
                {
                    tlabel.name = this.TableOperLockText;
                }
                var tf = TablePageGDButtonList?.FirstOrDefault(i => i.code == 3);
                if (tf != null)
                {
                    tf.name = this.TableOperLockText;
                }
            }
        }

        /// <summary>
        /// 餐台数
        /// </summary>
        public int TableCount
        {
            get { return _tableCount; }
            set
            {
                _tableCount = value;

                RaisePropertyChanged(() => TableCount);
            }
        }

        /// <summary>
        /// 菜品明细集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get { return _detailList; }
            set
            {
                _detailList = value;
                // Every new detail list is pushed to the secondary screen before bindings are
                // notified. The push uses the current SettleAmtInfo and CurrentTable.
                RefreashSecondaryScreen(value, SettleAmtInfo, CurrentTable);

                RaisePropertyChanged(() => DetailList);
            }
        }

        /// <summary>
        /// 查询餐台关键字
        /// </summary>
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value;

                RaisePropertyChanged(() => InputCode);

                // Each keystroke-driven change reloads the table list from page 1 with the new
                // search text.
                this.RefreshTableList();
            }
        }

        /// <summary>
        /// 餐台操作-开台/预定
        /// </summary>
        public virtual string TableOperOrderText
        {
            get
            {
                // A free table shows one label and a table in any other status shows the other.
                // With no selection, or no tmp record, the combined label is shown.
                if (CurrentTable != null && CurrentTable.tmp != null)
                {
                    if (CurrentTable.tmp.tablestatus == EnumTableStatus.Free)
                    {
                        return "预定";
                    }
                    else
                    {
                        return "开台";
                    }
                }
                else
                {
                    return "开台/预定";
                }
            }
        }

        /// <summary>
        /// 餐台操作-开台 启用
        /// </summary>
        public virtual bool TableOpenIsEnabled
        {
            get
            {
                // Enabled only when a table with a tmp record is selected and that table is not
                // free.
                if (CurrentTable != null && CurrentTable.tmp != null)
                {
                    if (CurrentTable.tmp.tablestatus == EnumTableStatus.Free)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 餐台操作-开台/锁台
        /// </summary>
        public virtual string TableOperLockText
        {
            get
            {
                // Shows the unlock text only when the selected table's lockflag is exactly 1.
                // Every other case shows the open/lock text.
                if (CurrentTable != null && CurrentTable.tmp != null && CurrentTable.tmp.lockflag == 1)
                {
                    return "解锁";
                }
                else
                {
                    return "开台/锁台";
                }
            }
        }

        /// <summary>
        /// 清台按钮可见性
        /// </summary>
        public System.Windows.Visibility TableClearVisibility
        {
            get { return _tableClearVisibility; }
            set
            {
                _tableClearVisibility = value;

                RaisePropertyChanged(() => TableClearVisibility);
            }
        }

        /// <summary>
        /// 押金按钮可见性
        /// </summary>
        private System.Windows.Visibility _tableDepositVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// 押金按钮可见性
        /// </summary>
        public System.Windows.Visibility TableDepositVisibility
        {
            get { return _tableDepositVisibility; }
            set
            {
                _tableDepositVisibility = value;

                RaisePropertyChanged(() => TableDepositVisibility);
            }
        }



        /// <summary>
        /// 汇总
        /// </summary>
        public Models.DtoModels.tableStatusCountDto TableStatusCountDto
        {
            get { return _tableStatusCountDto; }
            set
            {
                _tableStatusCountDto = value;

                RaisePropertyChanged(() => TableStatusCountDto);
            }
        }

        /// <summary>
        /// 优惠明细提示
        /// </summary>
        public Models.ClientModels.SettleAmtDto SettleAmtInfo
        {
            get { return _settleAmtInfo; }
            set
            {
                _settleAmtInfo = value;
                // Like DetailList, each new settlement summary, including null, is mirrored to the
                // secondary screen with the current details and table.
                RefreashSecondaryScreen(DetailList, value, CurrentTable);

                RaisePropertyChanged(() => SettleAmtInfo);
            }
        }

        /// <summary>
        /// 临时结账按钮可见性
        /// </summary>
        private Visibility _tempPayVisibility = Visibility.Collapsed;

        /// <summary>
        /// 临时结账按钮可见性
        /// </summary>

        public Visibility TempPayVisibility
        {
            get { return _tempPayVisibility; }
            set
            {
                _tempPayVisibility = value;

                RaisePropertyChanged(() => TempPayVisibility);
            }
        }
        /// <summary>
        /// Status filter sent to the host query as text. 99 is the default and means all statuses.
        /// </summary>
        int _selectedTableStatus = 99;

        /// <summary>
        /// 餐台状态特殊筛选
        /// 99全部
        /// </summary>
        public int SelectedTableStatus
        {
            get { return _selectedTableStatus; }
            set
            {
                _selectedTableStatus = value;

                RaisePropertyChanged(() => SelectedTableStatus);
            }
        }

        /// <summary>
        /// 连接主机线断
        /// </summary>
        public int HostMachineLoseStatusCount
        {
            get
            {
                // Exposes the same miss counter that Bw_DoWork increments and resets. Writing it
                // changes how soon the next offline decision comes.
                return _getHostLoseCount;
            }
            set
            {
                _getHostLoseCount = value;
            }
        }
        /// <summary>
        /// 连接主机线断
        /// </summary>
        public bool HostMachineStatus
        {
            get
            {
                return _hostMachineStatus;
            }
            set
            {
                // This setter raises no change of its own. The view follows it only through
                // HostMachineStatusVisibility, which is hidden while online and visible while
                // offline.
                _hostMachineStatus = value;
                if (value)
                {
                    HostMachineStatusVisibility = Visibility.Collapsed;
                }
                else
                {
                    HostMachineStatusVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 连接主机线断
        /// </summary>
        public Visibility HostMachineStatusVisibility
        {
            get { return m_HostMachineStatusVisibility; }
            set
            {
                m_HostMachineStatusVisibility = value;
                RaisePropertyChanged("HostMachineStatusVisibility");
            }
        }

        /// <summary>
        /// Toggled by ShowKeyboardAction to open or close the on-screen keyboard popup.
        /// </summary>
        bool _showKbPopup = false;

        public bool ShowKbPopup
        {
            get { return _showKbPopup; }
            set { _showKbPopup = value; RaisePropertyChanged("ShowKbPopup"); }
        }
        /// <summary>
        /// Main table-page buttons, filled by InitTableButton from the configured buttons with type
        /// 0. The entry with code 3 has its name kept in step with TableOperLockText.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_bi_button_sortDto> _tablePageButtonNamelist;

        /// <summary>
        /// 餐台页面按钮配置
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_bi_button_sortDto> TablePageButtonList
        {
            get { return _tablePageButtonNamelist; }
            set
            {
                _tablePageButtonNamelist = value;

                RaisePropertyChanged("TablePageButtonList");
            }
        }

        /// <summary>
        /// Second table-page button set, filled from the configured buttons with type 1. Its code 3
        /// entry is renamed the same way as in the main list.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_bi_button_sortDto> _tablePageGDButtonNamelist;

        /// <summary>
        /// 餐台页面act按钮配置
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_bi_button_sortDto> TablePageGDButtonList
        {
            get { return _tablePageGDButtonNamelist; }
            set
            {
                _tablePageGDButtonNamelist = value;

                RaisePropertyChanged("TablePageGDButtonList");
            }
        }

        /// <summary>
        /// 餐台更多操作菜单
        /// </summary>
        private bool _isTableMoreOpen;

        /// <summary>
        /// 餐台更多操作菜单
        /// </summary>
        public bool TableMoreIsOpen
        {
            get { return _isTableMoreOpen; }
            set
            {
                _isTableMoreOpen = value;

                RaisePropertyChanged("TableMoreIsOpen");
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 餐台类型查询
        /// </summary>
        public System.Windows.Input.ICommand SelectedTableTypeCommand
        {
            get
            {
                // Each read of a command property builds a new RelayCommand instance. None of
                // these commands supplies a CanExecute check, so every action does its own checks.
                return new GalaSoft.MvvmLight.Command.RelayCommand(this.ActionSelectedTableArea);
            }
        }

        /// <summary>
        /// 选择餐台操作命令
        /// </summary>
        public System.Windows.Input.ICommand SelectedTableCommand
        {
            // The parameter is the clicked table entry, which may also be one of the page-up or
            // page-down placeholder entries.
            get { return new GalaSoft.MvvmLight.Command.RelayCommand<object>(SelectedTableAction); }
        }

        /// <summary>
        /// 员工登录
        /// </summary>
        public System.Windows.Input.ICommand MemberLoginCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionMemberLogin);
            }
        }

        /// <summary>
        /// 开台预订操作
        /// </summary>
        public System.Windows.Input.ICommand TableOrderCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableOrder);
            }
        }

        /// <summary>
        /// 通联开台
        /// </summary>
        public System.Windows.Input.ICommand TableUnionOrderCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableUnionOrder);
            }
        }

        /// <summary>
        /// 锁台操作
        /// </summary>
        public System.Windows.Input.ICommand TableLockCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableLock);
            }
        }

        /// <summary>
        /// 清台操作
        /// </summary>
        public System.Windows.Input.ICommand TableClearCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableClear);
            }
        }

        /// <summary>
        /// 押金功能
        /// </summary>
        public System.Windows.Input.ICommand TableDepositCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableDepositCommand);
            }
        }
        /// <summary>
        /// 查看押金
        /// </summary>
        public System.Windows.Input.ICommand TableShowDepositListCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableShowDepositListCommand);
            }
        }

        /// <summary>
        /// 预结桌台的点单列表 (the command of section .5)
        /// </summary>
        public System.Windows.Input.ICommand TableShowFornowListCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableShowFornowListCommand);
            }
        }

        /// <summary>
        /// 退单操作
        /// </summary>
        public System.Windows.Input.ICommand TableCancelCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableCancel);
            }
        }

        /// <summary>
        /// 合台
        /// </summary>
        public System.Windows.Input.ICommand TableCombineCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableCombine);
            }
        }

        /// <summary>
        /// 打抬
        /// </summary>
        public System.Windows.Input.ICommand TableDaTaiCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableDaTai);
            }
        }

        /// <summary>
        /// 种类操作按钮
        /// </summary>
        public System.Windows.Input.ICommand TableOptionCommand
        {
            get
            {
                // The parameter is the clicked button configuration. Its commandname selects, by
                // reflection, which method of this class runs.
                return new GalaSoft.MvvmLight.Command.RelayCommand<t_bi_button_sortDto>(TableOptionAction);
            }
        }

        /// <summary>
        /// 更多操作
        /// </summary>
        public System.Windows.Input.ICommand TableMoreCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(TableMoreAction);
            }
        }

        /// <summary>
        /// 换台
        /// </summary>
        public System.Windows.Input.ICommand TableChangeCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableChange);
            }
        }

        /// <summary>
        /// 重新打印结账单
        /// </summary>
        public System.Windows.Input.ICommand TableRePrintCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTableRePrint);
            }
        }

        /// <summary>
        /// 临时结账
        /// </summary>
        public System.Windows.Input.ICommand TempPayCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionTempPay);
            }
        }

        /// <summary>
        /// 结账
        /// </summary>
        public System.Windows.Input.ICommand PayCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionPay);
            }
        }

        /// <summary>
        /// 餐台上一页
        /// </summary>
        public System.Windows.Input.ICommand TablePageUpCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(TablePageUpAction);
            }
        }

        /// <summary>
        /// 餐台下一页
        /// </summary>
        public System.Windows.Input.ICommand TablePageDownCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(TablePageDownAction);
            }
        }

        /// <summary>
        /// 区域下一页
        /// </summary>
        public System.Windows.Input.ICommand TableTypePageDownCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(TableTypePageDownAction);
            }
        }

        /// <summary>
        /// 区域上一页
        /// </summary>
        public System.Windows.Input.ICommand TableTypePageUpCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(TableTypePageUpAction);
            }
        }

        /// <summary>
        /// 修改就餐人数
        /// </summary>
        public System.Windows.Input.ICommand EditPersonCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(editperson);
            }
        }

        /// <summary>
        /// 通联收款
        /// </summary>
        public System.Windows.Input.ICommand UnionPayCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionUnionPay);
            }
        }

        /// <summary>
        /// 餐台状态特殊筛选
        /// </summary>
        public System.Windows.Input.ICommand TableStatusFilterCommand
        {
            get
            {
                // The parameter is a status code that is converted with Convert.ToInt32, so boxed
                // numbers and numeric strings both work.
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(TableStatusFilterAction);
            }
        }

        /// <summary>
        /// 显示键盘
        /// </summary>
        public System.Windows.Input.ICommand ShowKeyboardCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ShowKeyboardAction);
            }
        }

        /// <summary>
        /// 联台提示
        /// </summary>
        public System.Windows.Input.ICommand ClickConbimeFlagCommand
        {
            get
            {
                // Unlike the other commands, this one receives the clicked Button control itself.
                // The table comes from that button's DataContext.
                return new GalaSoft.MvvmLight.Command.RelayCommand<object>(ClickConbimeFlagAction);
            }
        }

        /// <summary>
        /// 开钱箱
        /// </summary>
        public System.Windows.Input.ICommand OpenCashBoxCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(ActionOpenCashBoxCommand);
            }
        }

        /// <summary>
        /// 并台出品打印
        /// </summary>
        public System.Windows.Input.ICommand MultiPrePrintBillCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(this.ActionMultiPrePrintBillCommand);
            }
        }


        #endregion

        #region 命令实现方法

        /// <summary>
        /// 重新加载餐台列表
        /// </summary>
        public void RefreshTableAreaList()
        {
            // Each call rebuilds the whole area list from the table business layer, then prepends
            // the "all" entry with id 0. RefreshCurrentPage treats id 0 as no area filter.
            TableAreaList = _tableBus.QueryTableAreaList();
            TableAreaList.Insert(0, new t_table_areaDto
            {
                id = 0,
                name = "全部",
            });
            this._tableTypeTotal = this.TableAreaList.Count;
            // Ceiling division. Example: 13 areas plus the "all" entry gives 14, and with a page
            // size of 6 that is 14/6 = 2 full pages plus a remainder of 2, so 3 pages.
            // _tableTypePageSize must be non-zero here, so InitTableTypePageSize has to run first.
            this._tableTypePageMax = (_tableTypeTotal / _tableTypePageSize) + (_tableTypeTotal % _tableTypePageSize > 0 ? 1 : 0);
            RefreshTableTypePage(1);
        }



        /// <summary>
        /// 选择其他区域
        /// </summary>
        private void RefreshTableTypePage(int pageIndex)
        {
            if (CurrentTableArea != null)
            {
                // Remembers the selection before the visible slice changes, so it can be restored
                // if the same area appears on the new page.
                _selectedTableArea = CurrentTableArea;
            }
            // Example: with page size 6, page 2 skips 6 entries and takes the next 6, which are
            // items 7 to 12.
            this.BindTableAreaList =
                BaseHelper.ToObservableCollection<t_table_areaDto>(TableAreaList.Skip((pageIndex - 1) * _tableTypePageSize).Take(_tableTypePageSize));

            _tableTypePageIndex = pageIndex;
            if (_selectedTableArea != null)
            {
                // Matches by areaid, not by reference. The area stays highlighted when it is on
                // the new page, and the previous CurrentTableArea stays set when it is not.
                t_table_areaDto dt = BindTableAreaList.FirstOrDefault(i => i.areaid == _selectedTableArea.areaid);
                if (dt != null) CurrentTableArea = dt;
            }
        }

        /// <summary>
        /// 事件
        /// 区域下一页
        /// </summary>
        private void TableTypePageDownAction()
        {
            Task.Run(() =>
            {
                // Paging is ignored on the last page. It is also ignored before
                // RefreshTableAreaList has set _tableTypePageMax, because the maximum is still 0
                // then.
                if (_tableTypePageIndex > 0 && _tableTypePageIndex < _tableTypePageMax)
                {
                    var pageIndex = _tableTypePageIndex + 1;
                    RefreshTableTypePage(pageIndex);
                }
            });
        }

        /// <summary>
        /// 事件
        /// 区域上一页
        /// </summary>
        private void TableTypePageUpAction()
        {
            Task.Run(() =>
            {
                // Page 1 is the floor, so pressing up on the first page does nothing.
                if (_tableTypePageIndex > 1)
                {
                    var pageIndex = _tableTypePageIndex - 1;
                    RefreshTableTypePage(pageIndex);
                }
            });
        }

        /// <summary>
        /// 选择餐台类型
        /// </summary>
        public void ActionSelectedTableArea()
        {
            // The table list is reloaded from page 1 for the newly chosen area before that area is
            // recorded as the one to keep across area pages.
            RefreshTableList();
            _selectedTableArea = CurrentTableArea;
        }

        /// <summary>
        /// 初始化餐台类型页面大小
        /// </summary>
        public void InitTableTypePageSize()
        {
            // Available width is the main window width minus the fixed margins and the left panel.
            var itemWidth = CommViewModel.MainWidth - 60 - StyleCommon.CommControls.XamlBindingHelper.TableManageViewLeftWidth - 102 - 50 - 50 - 10;

            // Each area button takes at least 112 units of width. Example: 700 units fit 6
            // columns.
            int tableTypePageColumn = (int)(itemWidth / 112);

            // Whatever is left after a 4-unit gap per column is shared equally. Example: (700 - 6
            // * 4) / 6 gives about 112.67 per button. The column count also becomes the area page
            // size.
            TableTypeItemWidth = (itemWidth - tableTypePageColumn * 4) / tableTypePageColumn;

            this._tableTypePageSize = tableTypePageColumn;
        }

        /// <summary>
        /// 初始化餐台页面大小
        /// </summary>
        public void InitTablePageSize()
        {
            // TableShowClo holds the row count and TableShowCell the column count. A missing or
            // unparsable value leaves 0, and 0 sends the method into the auto-size branch.
            int tmpRowNum = 0;
            if (!string.IsNullOrWhiteSpace(ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableShowClo))
            {
                Int32.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableShowClo, out tmpRowNum);
            }

            int tmpColNum = 0;
            if (!string.IsNullOrWhiteSpace(ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableShowCell))
            {
                Int32.TryParse(ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableShowCell, out tmpColNum);
            }

            var width = System.Windows.SystemParameters.PrimaryScreenWidth;
            var height = System.Windows.SystemParameters.PrimaryScreenHeight;

            // Table grid space is the primary screen size minus fixed chrome, the left panel and
            // the status bar height.
            double itemWidth = width - 60 - StyleCommon.CommControls.XamlBindingHelper.TableManageViewLeftWidth - 102;
            double itemHeight = height - 47 - 55 - StyleCommon.CommControls.XamlBindingHelper.TableManageViewTableStatusHeight - 66;
            // On first use, or when either setting is 0, the grid is sized from minimum cell sizes
            // of 125 high and 153 wide. The result is written back to tableParam and saved as
            // parameters, so later starts take the else branch. Example: 650 by 1200 gives 5 rows
            // and 7 columns.
            if (tmpColNum == 0 || tmpRowNum == 0)
            {

                tmpRowNum = (int)(itemHeight / 125);

                tmpColNum = (int)(itemWidth / 153);
                ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableShowClo = tmpRowNum.ToString();
                ComBusinessLayer.BaseBusiness.CommBusiness.tableParam.TableShowCell = tmpColNum.ToString();
                List<t_bi_parameter> updatePrmList = new List<t_bi_parameter>();
                updatePrmList.Add(new Models.DBModels.t_bi_parameter(ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID, "TableShowClo", tmpRowNum.ToString(), "9"));
                updatePrmList.Add(new Models.DBModels.t_bi_parameter(ComBusinessLayer.BaseBusiness.CommBusiness.SID, ComBusinessLayer.BaseBusiness.CommBusiness.SPID, "TableShowCell", tmpColNum.ToString(), "9"));
                ComBusinessLayer.BaseBusiness.ParameterManager.paramBusiness.UpdateParameter(updatePrmList);
                StyleCommon.CommControls.XamlBindingHelper.TableListItemWidth = (itemWidth - tmpColNum * 8 - 10) / tmpColNum;
                StyleCommon.CommControls.XamlBindingHelper.TableListItemHeight = (itemHeight - tmpRowNum * 8 - 20) / tmpRowNum;
            }
            else
            {

                // With configured counts, the cell size is derived from them. Example: a width of
                // 1200 with 6 columns gives (1200 - 6 * 8 - 10) / 6, about 190.3 per cell.
                StyleCommon.CommControls.XamlBindingHelper.TableListItemWidth = (itemWidth - tmpColNum * 8 - 10) / tmpColNum;
                StyleCommon.CommControls.XamlBindingHelper.TableListItemHeight = (itemHeight - tmpRowNum * 8 - 20) / tmpRowNum;
            }
            // The table page size is rows times columns. Example: 5 rows by 7 columns gives 35
            // tables per host query.
            this._tablePageSize = tmpRowNum * tmpColNum;

        }

        /// <summary>
        /// The table page shown again (TableManageView.ReInit, as in section .5): the last bill's totals are dropped.
        /// </summary>
        public void ReInit()
        {
            SettleAmtInfo = null;
        }

        /// <summary>
        /// 刷新餐台列表
        /// </summary>
        public void RefreshTableList()
        {
            RefreshTableListPage(1);
        }

        /// <summary>
        /// 刷新餐台列表
        /// </summary>
        private void RefreshTableListPage(int pageIndex)
        {
            // The page index is stored before the refresh, and RefreshCurrentPage reads it when it
            // queries the host.
            this._tablePageIndex = pageIndex;
            RefreshCurrentPage();
        }

        /// <summary>
        /// 刷新当前页
        /// </summary>
        public void SanRefreshCurrentPage()
        {
            // Clears any settlement summary left from the last checkout, which also clears it on
            // the secondary screen, before the page reload. Pushed update messages land here.
            SettleAmtInfo = null;
            RefreshCurrentPage();
        }
        /// <summary>
        /// 刷新当前页
        /// </summary>
        public void RefreshCurrentPage()
        {
            // The area is read on the calling thread before the task starts. Id 0, the "all"
            // entry, or no selection sends an empty areaid, which queries every area.
            string areaid = "";
            if (this.CurrentTableArea != null && this.CurrentTableArea.id != 0)
            {
                areaid = this.CurrentTableArea.areaid;
            }
            _ = Task.Run(() =>
            {

                // The page index and search text are read when the task runs. A page change made
                // in between is therefore used by this query.
                BusinessResult br = _hostTableMasterTmpBus.GetTableInfoList(areaid, InputCode, _tablePageSize, this._tablePageIndex, this.SelectedTableStatus.ToString(), 1);
                // When the host query fails or returns no data, the previous table list stays on
                // screen unchanged.
                if (!br.Success)
                {
                    return;
                }
                if (br.Data == null)
                {
                    return;
                }
                MasterTableListDto ret = br.Data as MasterTableListDto;

                // Totals and page count are taken only from page-1 results. Later pages keep the
                // values from the last page-1 load, and TablePageDownAction relies on them.
                if (this._tablePageIndex == 1)
                {
                    this.TableCount = 0;
                    this.TableCount = ret.total;
                    this._tablePageMax = 0;
                    this._tablePageMax = ret.pages;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        // The collection is replaced on the UI thread because it is bound to the
                        // view. Any exception during the swap is swallowed, which keeps the
                        // previous state.
                        this.BindTableList.Clear();
                        this.BindTableList = ret.tableMasterTmpList;
                        foreach (var item in BindTableList)
                        {
                            // Assigning tablestatus to itself runs its setter once for every
                            // freshly loaded table.
                            if (item.tmp != null) item.tmp.tablestatus = item.tmp.tablestatus;
                        }

                    }
                    catch
                    {

                    }
                }
                );

                if (this._tablePageIndex == 1)
                {
                    // The status summary is also refreshed only on page 1. CalcStatus0Count
                    // receives the total table count from the same result.
                    this.TableStatusCountDto = ret.tableStatusCountDto;
                    this.TableStatusCountDto.CalcStatus0Count(this.TableCount);
                }
                //锁台等操作完成后
                //重新计算菜品总额会清零，所以临时备份识别选择并重新绑定选择的菜品
                if (_lastSelectedTable != null)
                {
                    try
                    {
                        // Reselects by newtableid, so the table stays selected after locks, clears
                        // or moves reload the list. It is skipped when another table is already
                        // current, or when _lastSelectedTable was reset to null.
                        tableMasterTmpDto table = BindTableList.FirstOrDefault(c => c.newtableid == _lastSelectedTable.newtableid);
                        if (table != null)
                        {
                            if ((CurrentTable == null) || (CurrentTable.tableid.Equals(table.tableid)))
                            {
                                CurrentTable = table;
                                // Asynchronous detail reload for the reselected table. It is
                                // dropped if another async load is still running.
                                LoadTableDetail(true);
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            });
        }

        /// <summary>
        /// 事件
        /// 页面上一页
        /// </summary>
        private void TablePageUpAction()
        {
            if (_tablePageIndex > 1)
            {
                var pageIndex = _tablePageIndex - 1;

                RefreshTableListPage(pageIndex);
            }
        }

        /// <summary>
        /// 事件
        /// 页面下一页
        /// </summary>
        private void TablePageDownAction()
        {
            if (_tablePageIndex > 0 && _tablePageIndex < _tablePageMax)
            {
                var pageIndex = _tablePageIndex + 1;

                RefreshTableListPage(pageIndex);
            }
        }

        /// <summary>
        /// 选择餐台
        /// </summary>
        /// <param name="obj"></param>
        private void SelectedTableAction(object obj)
        {
            // Any settlement summary from a previous checkout is cleared as soon as a tile is
            // tapped, even a paging tile.
            SettleAmtInfo = null;
            if (obj == null)
            {
                return;
            }
            tableMasterTmpDto S = (tableMasterTmpDto)obj;
            if (S == null)
            {
                return;
            }
            // The list can contain placeholder entries whose tableid is the page-up or page-down
            // flag. These page through the list and are never selected.
            if (S.tableid == Constants.UpPageFlag)
            {
                this.TablePageUpAction();
                return;
            }

            if (S.tableid == Constants.DownPageFlag)
            {
                this.TablePageDownAction();
                return;
            }


            CurrentTable = S;


            // Tapping a free table goes straight to the open flow. Details are still loaded
            // afterwards, and the table becomes the one reselected after refreshes.
            if (CurrentTable != null && _saleTmpBus.isFreeTable(CurrentTable))
            {
                TableOrderFinal();
            }
            else if (CurrentTable != null && CurrentTable.tmp?.tablestatus == Models.DtoModels.EnumTableStatus.ToBeCleared)
            {
                // A table waiting to be cleared asks for confirmation right away. It returns
                // without loading details and without changing _lastSelectedTable.
                ClearToBeClearTable();
                return;
            }
            LoadTableDetail();
            _lastSelectedTable = CurrentTable;
        }

        /// <summary>
        /// 待清台餐台确认清台
        /// </summary>
        private void ClearToBeClearTable()
        {
            // Works on a deep copy, so a failed or cancelled clear leaves the bound entry
            // untouched. On cancel or failure the selection goes back to the previously chosen
            // table.
            var info = CurrentTable.DeepClone();
            if (CMessageBox.Show("桌台：" + info.name + "是否将以清台？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                CurrentTable = _lastSelectedTable;
                return;
            }
            var bs = _hostTableMasterTmpBus.TableClear(info, true);
            if (!bs.Success)
            {
                CMessageBox.Show(bs.Message);
                CurrentTable = _lastSelectedTable;
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("桌台：" + info.name + "已清台");
            RefreshCurrentPage();
            StyleCommon.CommControls.CMessageBox.CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }



        /// <summary>
        /// 人数及时间
        /// </summary>
        /// <returns></returns>
        public void CalcMasterTotal()
        {
            // Recalculates the master totals of CurrentTable from the current dish lines. It is
            // called after every detail load.
            _saleTmpBus.MasterCalc(CurrentTable, DetailList.ToList());
        }

        /// <summary>
        /// 加载当前餐台明细
        /// true 异步加载
        /// false 同步加载
        /// </summary>
        /// <param name="makeFlag"></param>
        private void LoadTableDetail(bool makeFlag = true, bool autoOpenFlag = false)
        {
            if (CurrentTable == null)
            {
                return;
            }
            // The old lines are cleared on the UI thread first, even if no new lines follow. An
            // unopened table therefore shows an empty list.
            Application.Current.Dispatcher.Invoke(() =>
            {
                DetailList.Clear();
            });

            // Tables without a tmp record or a saleid have no bill to load.
            if (CurrentTable == null || CurrentTable.tmp == null || string.IsNullOrWhiteSpace(CurrentTable.tmp.saleid))
            {
                return;
            }

            if (makeFlag)
            {
                Task.Run(() =>
                {
                    // _payFlag lets only one asynchronous load run at a time. A call made while
                    // another is in flight returns without loading, and the running load decides
                    // what is shown.
                    if (_payFlag)
                    {
                        return;
                    }
                    _payFlag = true;
                    try
                    {
                        var ret = _hostTableDetailTmpBus.GetDetailList(CurrentTable, false);

                        if (ret.Success && ret.Data != null)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                UpSaleMasterTmpParmDto upRet = ret.Data as UpSaleMasterTmpParmDto;

                                // The host result replaces CurrentTable as well, so the selection
                                // holds the host's latest master record and not the tapped list
                                // entry.
                                CurrentTable = upRet.tableMaster;
                                DetailList = BaseHelper.ToObservableCollection<t_sale_detail_tmpDto>(upRet.detailList);
                                // In stop-pay mode, a table in the ToBePrePaid state shows only
                                // lines with an empty fornowid. Passing autoOpenFlag = true skips
                                // this filter, and pay(1) uses that to load the full bill.
                                if (!autoOpenFlag && CommBusiness.tableParam.TableStopPay == "1")
                                {
                                    if (CurrentTable.tmp?.tablestatus == EnumTableStatus.PrePaid)
                                    {
                                        if (DetailList?.Count > 0)
                                        {
                                            DetailList = BaseHelper.ToObservableCollection<t_sale_detail_tmpDto>(DetailList.ToList().FindAll(c => string.IsNullOrWhiteSpace(c.fornowid)));
                                        }
                                    }
                                }
                                CalcMasterTotal();
                            });
                        }
                    }
                    catch
                    {

                    }
                    // Reset after the try/catch, so a failed load cannot leave later asynchronous
                    // loads blocked.
                    _payFlag = false;
                });
                return;
            }

            // Synchronous path used by checkout. It blocks the caller until the latest lines are
            // loaded, so pay works on current data.
            var detailRet = _hostTableDetailTmpBus.GetDetailList(CurrentTable, true);
            if (!detailRet.Success)
            {
                return;
            }
            if (detailRet.Data == null)
            {
                return;
            }
            UpSaleMasterTmpParmDto detailData = detailRet.Data as UpSaleMasterTmpParmDto;

            CurrentTable = detailData.tableMaster;
            DetailList = BaseHelper.ToObservableCollection<t_sale_detail_tmpDto>(detailData.detailList);
            if (!autoOpenFlag && CommBusiness.tableParam.TableStopPay == "1")
            {
                if (CurrentTable.tmp?.tablestatus == EnumTableStatus.PrePaid)
                {
                    if (DetailList?.Count > 0)
                    {
                        DetailList = BaseHelper.ToObservableCollection<t_sale_detail_tmpDto>(DetailList.ToList().FindAll(c => string.IsNullOrWhiteSpace(c.fornowid)));
                    }
                }
            }

            CalcMasterTotal();
        }

        /// <summary>
        /// 修改就餐人数
        /// </summary>
        private void editperson()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            // The dialog edits a copy. Only person count, remark and server are copied back, and
            // only if the same table is still selected when the dialog closes.
            var table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show(ConstantMessages.FreeTableWarning);
                return;
            }
            var opne = new View.TableManage.TableOpenView(table, EnumTableOpenOperType.EditTable);
            if (opne.ShowDialog(this.OwnerWindow) == false)
            {
                return;
            }
            var openVM = (TableOpenViewModel)opne.DataContext;
            if (openVM.CurrentTable != null)
            {
                if ((CurrentTable != null) && (CurrentTable.tableid.Equals(openVM.CurrentTable.tableid)))
                {
                    CurrentTable.tmp.personnum = openVM.CurrentTable.tmp.personnum;
                    CurrentTable.tmp.remark = openVM.CurrentTable.tmp.remark;
                    CurrentTable.tmp.serverid = openVM.CurrentTable.tmp.serverid;
                    CurrentTable.tmp.servername = openVM.CurrentTable.tmp.servername;

                    // A server change is written to every existing dish line. It is also saved for
                    // the sale through UpdateSalesBysaleid, but only when there are lines.
                    if (DetailList != null && DetailList.Count > 0)
                    {
                        foreach (Models.DtoModels.t_sale_detail_tmpDto item in DetailList)
                        {
                            item.salesid = openVM.CurrentTable.tmp.serverid;
                            item.salesname = openVM.CurrentTable.tmp.servername;
                        }
                        _saleDetailBus.UpdateSalesBysaleid(openVM.CurrentTable.tmp.saleid, openVM.CurrentTable.tmp.serverid, openVM.CurrentTable.tmp.servername);
                    }
                }
            }
        }

        /// <summary>
        /// 员工登录
        /// </summary>
        public void ActionMemberLogin()
        {
            CMessageBox.Show("演示登录");
        }

        /// <summary>
        /// 开台预订操作界面
        /// </summary>
        public void ActionTableOrder()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            // The direct order action goes through TableOrderFinal only for tables that are
            // already open. Free tables get a warning here; opening them happens through
            // SelectedTableAction.
            if (!_saleTmpBus.isFreeTable(CurrentTable))
            {
                SettleAmtInfo = null;
                TableOrderFinal();
            }
            else
            {
                CMessageBox.Show(ConstantMessages.FreeTableWarning);
            }
        }

        /// <summary>
        /// 开台预订操作界面
        /// </summary>
        public void TableOrderFinal(bool autoOpenFlag = false)
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            // Works on a deep copy. The bound table changes only through the host calls and the
            // refresh below.
            tableMasterTmpDto table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.开台预订.ToString(), OwnerWindow))
                {
                    return;
                }
                // Auto-open skips the dialog when a person count is already known. InitData
                // prepares the copy before TableOpeFull opens it on the host.
                if (autoOpenFlag && table.person > 0)
                {
                    //要允许加人数，否则接口校验人数不充许变更
                    _saleTmpBus.InitData(table);
                    BusinessResult ret = _hostTableMasterTmpBus.TableOpeFull(table);
                    if (!ret.Success)
                    {
                        CMessageBox.Show(ret.Message);
                        return;
                    }
                }
                else
                {
                    var opne = new View.TableManage.TableOpenView(table, EnumTableOpenOperType.Open);
                    if (opne.ShowDialog(this.OwnerWindow) == false)
                    {
                        // Cancelling the open dialog deselects the table.
                        CurrentTable = null;
                        return;
                    }
                    var openVM = (TableOpenViewModel)opne.DataContext;
                    // When the open dialog asks for a deposit, the deposit dialog must be
                    // confirmed, or the flow stops before any ordering.
                    if (openVM.DepositFlag)
                    {
                        var depositView = new View.TableManage.TableDepositView(openVM.CurrentTable, false);
                        if (depositView.ShowDialog(this.OwnerWindow) == false)
                        {
                            return;
                        }
                    }
                    this.RefreshCurrentPage();
                    // The table may be opened without going on to ordering. In that case the page
                    // is refreshed and the flow ends there.
                    if (!openVM.OrderFlag)
                    {
                        return;
                    }
                    // The copy adopts the tmp record the dialog produced, so the ordering screen
                    // starts with the new sale.
                    table.tmp = openVM.CurrentTable.tmp;
                }
            }
            else
            {
                if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.修改餐台人员.ToString(), OwnerWindow))
                {
                    return;
                }
                // For an already open table, CheckIsLockTable returning a negative value means the
                // flow must stop.
                if (TableOperationHelper.CheckIsLockTable(table, "打开餐台可修改") < 0)
                {
                    return;
                }
            }

            // The table is locked before the ordering screen opens. The success callback reloads
            // details and the page once ordering finishes.
            _hostTableMasterTmpBus.TableLock(table, 1);

            if (tablePosManageView == null)
            {
                // A single ordering view is created on first use and reused. Init re-targets it
                // for each table.
                tablePosManageView = new View.PosManage.TablePosManageView();
            }
            var goflag = new DelegateTableOrderSuccess(() =>
            {
                LoadTableDetail();
                RefreshCurrentPage();
                goTablePosFlag = false;
            });
            tablePosManageView.Init(this.OwnerWindow, table, goflag, false);
            Program.MainViewModel.ShowPage(tablePosManageView);
            goTablePosFlag = true;
        }

        /// <summary>
        /// 通联开台
        /// </summary>
        public void ActionTableUnionOrder()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.通联开台.ToString(), OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            var table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许查询桌台账单");
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(table, "打开餐台可修改") < 0)
            {
                return;
            }
            // Union ordering needs a unitableid on the table. The table is then locked through the
            // union lock call.
            if (string.IsNullOrWhiteSpace(table.tmp.unitableid))
            {
                CMessageBox.Show("当前桌台未启用通联设备");
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("桌台：" + table.name + "当前桌台启用通联设备");

            _hostTableMasterTmpBus.TableLockByUnion(table, 1);

            if (tablePosManageView == null)
            {
                tablePosManageView = new View.PosManage.TablePosManageView();
            }
            var goflag = new DelegateTableOrderSuccess(() =>
            {
                LoadTableDetail();
                RefreshCurrentPage();
                goTablePosFlag = false;
            });

            BusinessResult tableListR = _apiSaleMasterTmpBus.GetUnionTableInfoList(table.tmp.unitableid);
            // Defaults to 1. The count is replaced only when the host returns more than one linked
            // table.
            int unionTableCount = 1;
            if (tableListR.Success)
            {
                List<tableMasterTmpDto> l_unionTable = (List<tableMasterTmpDto>)tableListR.Data;
                if (l_unionTable?.Count > 1)
                {
                    unionTableCount = l_unionTable.Count;
                }
            }

            tablePosManageView.Init(this.OwnerWindow, table, goflag, true,
                unionTableCount
                );
            Program.MainViewModel.ShowPage(tablePosManageView);
            goTablePosFlag = true;
        }

        /// <summary>
        /// 锁台事件
        /// </summary>
        public void ActionTableLock()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.锁台.ToString(), OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            var table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show(ConstantMessages.FreeTableWarning);
                return;
            }

            BusinessResult ret;
            // Toggle: a table with lockflag 1 is unlocked (0) and any other value is locked (1).
            if (table.tmp.lockflag == 1)
            {
                ret = _hostTableMasterTmpBus.TableLock(table, 0);
            }
            else
            {
                ret = _hostTableMasterTmpBus.TableLock(table, 1);
            }

            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message);
                return;
            }

            // After the host accepts the change, the flag is flipped on the copy and on the live
            // CurrentTable.
            table.tmp.lockflag = table.tmp.lockflag == 1 ? 0 : 1;
            //防止锁台刷新BindTableList时CurrentTable的界面未及时刷新
            this.CurrentTable.tmp.lockflag = table.tmp.lockflag;
            // Assigning CurrentTable to itself reruns its setter. That re-raises TableOperLockText
            // and renames the code 3 buttons right away, without waiting for the asynchronous page
            // reload.
            this.CurrentTable = this.CurrentTable;
            string message = "桌台：" + table.name + "已" + (table.tmp.lockflag == 1 ? "锁定" : "解锁");
            SeviceLayer.Log4NetService.NotesToFile(message);

            RefreshCurrentPage();
            CMessageBox.ShowOK(message);
        }

        /// <summary>
        /// 退单
        /// </summary>
        public void ActionTableCancel()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.退单.ToString(), OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            var table = CurrentTable.DeepClone();

            // The lock check runs before the free-table check, so a locked free table still shows
            // the lock message.
            if (TableOperationHelper.CheckIsLockTable(table, "退单") < 0)
            {
                return;
            }

            if (_saleTmpBus.isFreeTable(table))
            {
                return;
            }

            // Cancellation is allowed only from the ToBePay (ordered) status. Other occupied states get a
            // message.
            if (table.tmp.tablestatus != EnumTableStatus.ToBePay)
            {
                CMessageBox.Show("当前桌台无法执行退单操作");
                return;
            }


            if (CMessageBox.Show("桌台：" + table.name + "是否将以退单？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }

            var ret = _hostTableMasterTmpBus.TableCancel(table);

            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message);
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("桌台：" + table.name + "已退单");

            RefreshCurrentPage();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }

        /// <summary>
        /// 清台
        /// </summary>
        public void ActionTableClear()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.清台.ToString(), OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            var table = CurrentTable.DeepClone();

            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许清台操作");
                return;
            }

            // Manual clearing is allowed only for tables already in the ToBeClear state.
            if (table.tmp.tablestatus != EnumTableStatus.ToBeCleared)
            {
                CMessageBox.Show(ConstantMessages.NotToBeClearTableWarning);
                return;
            }

            if (TableOperationHelper.CheckIsLockTable(table, "清台") < 0)
            {
                return;
            }
            if (CMessageBox.Show("桌台：" + table.name + "是否将以清台？", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
            {
                return;
            }
            var ret = _hostTableMasterTmpBus.TableClear(table, true);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message);
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("桌台：" + table.name + "已清台");

            RefreshCurrentPage();
            CMessageBox.ShowOK(ConstantMessages.OperSuccessfully);
        }

        /// <summary>
        /// 合台
        /// </summary>
        public void ActionTableCombine()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.合台.ToString(), OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            tableMasterTmpDto table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许操作");
                return;
            }

            if (TableOperationHelper.CheckIsLockTable(table, "合台") < 0)
            {
                return;
            }



            // A table with dataiflag 1 cannot start a merge.
            if (table.dataiflag == 1)
            {
                CMessageBox.Show("当前选择是副台，不能发生合台或并台操作");
                return;
            }

            if (table.tmp.tablestatus == EnumTableStatus.ToBeCleared)
            {
                CMessageBox.Show(ConstantMessages.ToBeClearTableWarning);
                return;
            }
            // Tables that belong to a union group merge from their unitableid. Other tables merge
            // from their own tableid, and the record is reloaded from the table business layer.
            string sourceTableid = table.tableid;
            if (!string.IsNullOrWhiteSpace(table.tmp.unitableid))
            {
                sourceTableid = table.tmp.unitableid;
            }
            t_table_infoDto sourceTableDB = _tableBus.QueryTable(sourceTableid);
            if (sourceTableDB == null)
            {
                CMessageBox.Show("原餐台不存在");
                return;
            }

            var combineView = new View.TableManage.TableCombineView(sourceTableDB);

            if (combineView.ShowDialog(this.OwnerWindow) == false)
            {
                return;
            }

            RefreshCurrentPage();
        }

        /// <summary>
        /// 打抬
        /// </summary>
        public void ActionTableDaTai()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.打抬.ToString(), OwnerWindow))
            {
                return;
            }
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            tableMasterTmpDto table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许打抬");
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(table, "打抬") < 0)
            {
                return;
            }



            if (table.dataiflag == 1)
            {
                CMessageBox.Show("当前选择是副台，不能完成打抬操作");
                return;
            }
            // The host supplies a code and name for the new table. They replace the copy's code
            // and name only when at least two values come back.
            var diCodeR = _apiSaleMasterTmpBus.GetDataiCode(table.tableid);
            if (!diCodeR.Success)
            {
                CMessageBox.Show(diCodeR.Message);
                return;
            }
            if (diCodeR.ArrayData != null && diCodeR.ArrayData.Length > 1)
            {
                table.code = diCodeR.ArrayData[0].ToString();
                table.name = diCodeR.ArrayData[1].ToString();
            }

            var dtView = new View.TableManage.TableOpenView(table, EnumTableOpenOperType.DaTai);

            if (dtView.ShowDialog(this.OwnerWindow) == false)
            {
                return;
            }

            RefreshCurrentPage();

        }

        /// <summary>
        /// 换台
        /// </summary>
        public void ActionTableChange()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.换台.ToString(), OwnerWindow))
            {
                return;
            }

            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            tableMasterTmpDto table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不能换台");
                return;
            }
            if (TableOperationHelper.CheckIsLockTable(table, "换台") < 0)
            {
                return;
            }


            var changeView = new View.TableManage.TableChangeView(table);
            if (changeView.ShowDialog(this.OwnerWindow) == false)
            {
                return;
            }
            TableChangeViewModel changeViewModel = (TableChangeViewModel)changeView.DataContext;
            if (table != null)
            {
                // Reselects the moved table by tableid in the current page before the page reload.
                HandlingTableChange(table.tableid);
            }

            RefreshCurrentPage();
        }

        /// <summary>
        /// 换台后处理
        /// </summary>
        /// <param name="tableid"></param>
        private void HandlingTableChange(string tableid)
        {
            tableMasterTmpDto tmpClest = BindTableList.FirstOrDefault(c => c.tableid.Equals(tableid));
            if (tmpClest != null)
            {
                CurrentTable = tmpClest;
                _lastSelectedTable = tmpClest;
            }
        }


        /// <summary>
        /// 并台
        /// </summary>
        private void ActionMultiPrePrintBillCommand()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }

            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.座台换单.ToString(), OwnerWindow))
            {
                return;
            }
            tableMasterTmpDto table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许换单操作");
                return;
            }

            if (string.IsNullOrWhiteSpace(table.tmp.unitableid))
            {
                CMessageBox.Show("桌台：" + table.code + "未绑定主台信息");
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("桌台：" + table.name + "当前已换单");


            // All printing runs on a background STA thread, so the UI returns at once. Print
            // failures are only logged.
            Thread thread = new Thread(() =>
            {
                List<tableMasterTmpDto> l_unionTable = new List<tableMasterTmpDto>();
                BusinessResult tableListR = _apiSaleMasterTmpBus.GetUnionTableInfoList(table.tmp.unitableid);
                if (tableListR.Success)
                {
                    l_unionTable = (List<tableMasterTmpDto>)tableListR.Data;
                }

                if (l_unionTable != null && l_unionTable.Count() > 0)
                {
                    // Each linked table with dish lines gets its own print task record first, then
                    // a kitchen reprint of its master and lines. Tables without lines are skipped.
                    foreach (var iTable in l_unionTable)
                    {
                        List<t_sale_detail_tmpDto> l_detail = iTable.tmp.detailList;
                        if (l_detail != null && l_detail.Count() > 0)
                        {

                            printTaskDto task = new printTaskDto();
                            task.billno = iTable.tmp.billno;
                            task.jobcontent = iTable.tmp.saleid;
                            task.opertype = "并台发起";
                            _apiPrintBus.restPrint(task, false);

                            object[] _ret0 = new object[] { iTable.tmp, l_detail.ToList() };
                            BusinessResult _ret =
                                    _prnModelBus.PrintAllTicketInfo(null, (int)EnumTicketType.厨打重打印, null, null, _ret0);
                            if (!_ret.Success)
                            {
                                SeviceLayer.Log4NetService.NotesToFile("并台出品打印异常:" + _ret.Message);

                            }
                        }
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }


        /// <summary>
        /// 重打印当前单据
        /// 消费调用指令已经打印过厨房单，所以同时重打印厨房和结账单据
        /// </summary>
        public void ActionTableRePrint()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.中间件虚拟重印.ToString(), OwnerWindow))
            {
                return;
            }
            Models.DtoModels.tableMasterTmpDto table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许操作");
                return;
            }
            ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue("881800001", "");

            // The thread reads the live CurrentTable and DetailList when it runs, not the copy
            // checked above.
            Thread thread = new Thread(() =>
            {
                printTaskDto task = new printTaskDto();
                task.billno = CurrentTable.tmp.billno;
                task.jobcontent = CurrentTable.tmp.saleid;
                task.opertype = "重打印";
                // A print task tagged as a reprint is sent before the kitchen tickets are printed
                // again.
                _apiPrintBus.restPrint(task, false);

                object[] _ret0 = new object[] { CurrentTable.tmp, DetailList.ToList() };
                BusinessResult _ret =
                        _prnModelBus.PrintAllTicketInfo(null, (int)EnumTicketType.厨打重打印, null, null, _ret0);
                if (!_ret.Success)
                {
                    SeviceLayer.Log4NetService.NotesToFile("厨打重印异常:" + _ret.Message);

                }


            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }


        /// <summary>
        /// 临时结账
        /// </summary>
        public void ActionTempPay()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.临时结账.ToString(), OwnerWindow))
            {
                return;
            }
            // _makeFlag blocks a second checkout while one is running, across all three pay entry
            // points. Exceptions are logged and swallowed, so the flag is always reset afterwards.
            if (_makeFlag)
            {
                return;
            }
            _makeFlag = true;
            try
            {
                pay(2);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("临时结账异常：" + ex.ToString());
            }
            _makeFlag = false;
        }

        /// <summary>
        /// 结账
        /// </summary>
        public void ActionPay()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.结账.ToString(), OwnerWindow))
            {
                return;
            }

            if (_makeFlag)
            {
                return;
            }

            _makeFlag = true;
            try
            {
                pay(1);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("结账异常：" + ex.ToString());
            }
            _makeFlag = false;
        }

        /// <summary>
        /// Union checkout, pay(3). It shares the _makeFlag guard with the other two pay actions.
        /// </summary>
        public void ActionUnionPay()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Models.EnumConst.UserMenu_Button.结账.ToString(), OwnerWindow))
            {
                return;
            }

            if (_makeFlag)
            {
                return;
            }

            _makeFlag = true;
            try
            {
                pay(3);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("通联结账异常：" + ex.ToString());
            }
            _makeFlag = false;
        }


        /// <summary>
        /// 结账/临时结账
        /// </summary>
        /// <param name="payType">1结账 2临时 3通联</param>
        private void pay(int payType)
        {
            // Checkout stops silently, with only a log entry, whenever the payment signature check
            // flag is false.
            if (!CommBusiness.WhechatPayCheckSignSuccess)
            {
                SeviceLayer.Log4NetService.NotesToFile("微信支付验签未通过(X509_V_ERR_CERT_HAS_EXPIRED)");
                return;
            }

            if (CurrentTable == null)
            {
                return;
            }
            var table = CurrentTable.DeepClone();
            if (TableOperationHelper.CheckIsLockTable(table, "结账") < 0)
            {
                return;
            }
            if (_saleTmpBus.isFreeTable(table))
            {
                return;
            }

            // For a normal checkout, an existing sale master with payment records means prepayment
            // was already taken. After confirmation the table is cleared, or set to wait for
            // clearing, and the payment dialog is not shown.
            if (payType == 1)
            {
                //预付后跳转到结账界面要提示：
                var master = _saleMasterBus.QuerySaleMaster(table.tmp?.saleid);
                if (master != null)
                {
                    var list = _payBus.GetSalePaywayList(table.tmp?.saleid);
                    if (list != null)
                    {
                        if (CMessageBox.Show("桌台：" + table.name + "，账单号：" + master.billno + "，已存在预付信息", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                        {
                            return;
                        }
                        SeviceLayer.Log4NetService.NotesToFile("桌台：" + table.name + "，账单号：" + master.billno + "，已存在预付信息");
                        ClearTable(table);
                        return;
                    }
                }
            }

            if (payType == 3 && string.IsNullOrWhiteSpace(table.tmp.unitableid))
            {
                CMessageBox.Show("桌台" + table.code + "未绑定主台信息");
                return;
            }

            // Failed must-have conditions do not block payment. The operator can confirm and
            // continue.
            Models.ClientModels.BusunessResult cr = MustHelper.PayCheckMust(0, table, DetailList.ToList(), 1);
            if (!cr.Success)
            {
                if (CMessageBox.Show("请确认必须条件已满足，是否继续进行收银" + Environment.NewLine + cr.Message, "提醒", CMessageBoxButton.OKCancel) != CMessageBoxResult.OK)
                {
                    return;
                }
            }


            List<t_sale_detail_tmpDto> printDetailList = new List<t_sale_detail_tmpDto>();
            // Temporary checkout reloads details with the stop-pay filter in place. Normal
            // checkout reloads them with autoOpenFlag = true, so the full bill is loaded. Union
            // checkout collects the lines of every linked table instead.
            if (payType == 2)
            {
                LoadTableDetail(false);//查询最新账单
                printDetailList = DetailList?.ToList().DeepClone();

            }
            else if (payType == 3)
            {
                var temp = TableOperationHelper.GetUnionSaleDetailList(table);
                if (temp == null)
                {
                    return;
                }
                printDetailList.AddRange(temp);
            }
            else
            {
                LoadTableDetail(false, true);//查询最新账单
                printDetailList = DetailList?.ToList().DeepClone();

            }
            // A bill with no lines ends checkout without a message.
            if (printDetailList.Count() <= 0)
            {
                return;
            }


            // Any set item still pending (hangflag 1) whose callflag is not 1 blocks payment.
            if (printDetailList.Any(i => i.hangflag == 1 && !(i.callflag == 1)))
            {
                CMessageBox.Show("请配齐套餐内菜品方可结账！");
                return;
            }

            // This copy is taken before promotions run. The payment dialog therefore gets both the
            // original lines and the lines with presents added.
            var sendDetailList = printDetailList.DeepClone();

            //非预付状态计算优惠
            if (table.tmp.tablestatus != Models.DtoModels.EnumTableStatus.PrePaid)
            {
                t_vip_infoDto vip = null;
                if (!String.IsNullOrWhiteSpace(table.tmp.vipid))
                {
                    vip = _memberBus.QueryVIP(table.tmp.vipid);
                }
                PromotionsHelper.GetPresent(printDetailList, table, vip);
            }

            _saleTmpBus.MasterCalc(table, printDetailList);

            // A new bill number is given to the copy just before payment.
            table.tmp.billno = CommBusiness.GetCurrentBillNo();

            //收银加锁 允许锁定通联挂单
            if (payType == 3)
            {
                // The table is locked for the whole payment dialog, through the union lock for
                // union checkout.
                _hostTableMasterTmpBus.TableLockByUnion(table, 1);
            }
            else
            {
                _hostTableMasterTmpBus.TableLock(table, 1);
            }

            try
            {
                PayDialog(payType, table, printDetailList, sendDetailList);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("结账异常：" + ex.ToString());
            }
            //收银解锁
            if (payType == 3)
            {
                _hostTableMasterTmpBus.TableLockByUnion(table, 0);
            }
            else
            {
                _hostTableMasterTmpBus.TableLock(table, 0);
            }

            this.RefreshCurrentPage();
        }

        /// <summary>
        /// 支付选项处理
        /// </summary>
        /// <param name="payType"></param>
        /// <param name="table"></param>
        /// <param name="printDetailList"></param>
        /// <param name="sendDetailList"></param>
        private void PayDialog(int payType, tableMasterTmpDto table, List<t_sale_detail_tmpDto> printDetailList, List<t_sale_detail_tmpDto> sendDetailList)
        {
            SeviceLayer.Log4NetService.NotesToFile($"桌台：{table.name}，账单号：{table.tmp?.billno},结账金额{table.tmp.amt}");
            switch (payType)
            {
                case 1:
                case 3:
                    // Normal and union checkout share one flow and differ only in payment type and
                    // order-log type.
                    ViewModel.PayManage.EnumPayType paytype = payType == 3 ? ViewModel.PayManage.EnumPayType.UnionPay : ViewModel.PayManage.EnumPayType.Pay;
                    DravaTro.View.PayManage.PayManageView payManageView = new View.PayManage.PayManageView(table, printDetailList, sendDetailList, paytype);
                    if (payManageView.ShowDialog(this.OwnerWindow) == true)
                    {
                        ViewModel.PayManage.PayManageViewModel payManageViewModel = (ViewModel.PayManage.PayManageViewModel)payManageView.DataContext;

                        // The table is cleared before the settlement summary is set. The secondary
                        // screen therefore gets the summary together with an empty list and no
                        // table.
                        clearDesk(table);
                        calcduankou(payManageViewModel.Master, payManageViewModel.SalePaywaylist, payManageViewModel.SettleAmtDtoTips);

                        Print(payManageViewModel.Master, payManageViewModel.DetailList, payManageViewModel.SalePaywaylist);

                        ComBusinessLayer.BaseBusiness.EnumOrderLogType orderLogType = payType == 3 ? ComBusinessLayer.BaseBusiness.EnumOrderLogType.UnionPay : ComBusinessLayer.BaseBusiness.EnumOrderLogType.Pay;
                        UpSaleOrderBusiness.UpOrderLog(_orderLogBus.NewPayLog(payManageViewModel.Master, payManageViewModel.SalePaywaylist, orderLogType));
                    }
                    break;
                case 2:
                    DravaTro.View.PayManage.PayManageView payManageViewTemp = new View.PayManage.PayManageView(table, printDetailList, sendDetailList, DravaTro.ViewModel.PayManage.EnumPayType.TempPay);
                    if (payManageViewTemp.ShowDialog(this.OwnerWindow) == true)
                    {
                        ViewModel.PayManage.PayManageViewModel payManageViewModel = (ViewModel.PayManage.PayManageViewModel)payManageViewTemp.DataContext;
                        // Temporary checkout vacates the table through TableToBePrePaid instead of
                        // clearing it, then prints a provisional bill.
                        disableDesk(table);

                        calcduankou(payManageViewModel.Master, payManageViewModel.SalePaywaylist);

                        TempPrint(payManageViewModel.Master, payManageViewModel.DetailList, payManageViewModel.SalePaywaylist);
                        UpSaleOrderBusiness.UpOrderLog(_orderLogBus.NewPayLog(payManageViewModel.Master, payManageViewModel.SalePaywaylist, ComBusinessLayer.BaseBusiness.EnumOrderLogType.TempPay));
                    }
                    break;
            }
        }

        /// <summary>
        /// 预付时腾台
        /// </summary>
        /// <param name="table"></param>
        private void disableDesk(tableMasterTmpDto table)
        {
            // Host marks the table as prepaid. The local selection and lines are dropped, and the
            // next refresh reloads the table's state.
            _hostTableMasterTmpBus.TableToBePrePaid(table);
            CurrentTable = null;//后续使用菜单更新
            DetailList.Clear();
            SeviceLayer.Log4NetService.NotesToFile("桌台已腾台");
        }

        /// <summary>
        /// 清台或置为待清台
        /// </summary>
        /// <param name="tableCalc"></param>
        private void ClearTable(tableMasterTmpDto tableCalc)
        {
            if (tableCalc != null && !string.IsNullOrWhiteSpace(tableCalc.tableid))
            {
                // In wait-clear mode the table only moves to ToBeClear. _lastSelectedTable is
                // dropped so the refresh does not reselect it. Otherwise the table is cleared at
                // once.
                if (CommBusiness.tableParam.TableWaitClearStatus == "1")
                {
                    _hostTableMasterTmpBus.TableToBeClear(tableCalc, true);
                    _lastSelectedTable = null;
                }
                else
                {
                    _hostTableMasterTmpBus.TableClear(tableCalc, true);
                }
            }
        }

        /// <summary>
        /// 结账后清台
        /// </summary>
        /// <param name="tableCalc"></param>
        private void clearDesk(tableMasterTmpDto tableCalc)
        {
            ClearTable(tableCalc);
            // After clearing, the order upload runs, the selection and lines are dropped, and a
            // new bill number is generated for the next sale.
            UpSaleOrderBusiness.Run();

            this.CurrentTable = null;
            DetailList.Clear();

            //清空账单号
            CommBusiness.GenBillNo();
            SeviceLayer.Log4NetService.NotesToFile("当前桌台已清台");
        }

        /// <summary>
        /// 优惠后重新计算账单和支付方式
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="list"></param>
        private void calcduankou(t_sale_master_tmpDto Master, System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.t_sale_paywayDto> list, string settleAmtDtoTips = "")
        {
            // The summary is built from the paid master, its payment records and any tips text.
            // Through the SettleAmtInfo setter it also reaches the secondary screen.
            SettleAmtInfo = PosManageHelper.ShowSettleAmtInfo(Master, list, settleAmtDtoTips);
        }


        /// <summary>
        /// 改打印机输出任务列表
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        public void Print(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.t_sale_paywayDto> salePaywaylist)
        {
            
            Thread thread = new Thread(() =>
            {
                // The receipt prints only when that parameter equals "1". It is read on the print
                // thread each time.
                if (ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue("881800016", "") == "1")
                {

                    object[] _ret0 = new object[] { Master, DetailList, salePaywaylist?.ToList() };
                    Models.DtoModels.BusinessResult _ret =
                            this._prnModelBus.PrintAllTicketInfo(null, (int)EnumTicketType.Checkout, null, null, _ret0);
                    if (!_ret.Success)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("结账打印异常:" + _ret.Message);
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 改打印机输出任务列表
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="DetailList"></param>
        public void TempPrint(t_sale_master_tmpDto Master, List<t_sale_detail_tmpDto> DetailList, System.Collections.ObjectModel.ObservableCollection<Models.DtoModels.t_sale_paywayDto> salePaywaylist)
        {
            Thread thread = new Thread(() =>
            {
                // The provisional bill prints only when its parameter equals "1". Failures are
                // logged, and the thread simply ends.
                if (ComBusinessLayer.BaseBusiness.CommBusiness.GetParameterValue("881800003", "") == "1")
                {
                    object[] _ret0 = new object[] { Master, DetailList, salePaywaylist.ToList() };
                    BusinessResult _ret =
                            this._prnModelBus.PrintAllTicketInfo(null, (int)EnumTicketType.临时账单, null, null, _ret0);
                    if (!_ret.Success)
                    {
                        SeviceLayer.Log4NetService.NotesToFile("临时结账异常:" + _ret.Message);
                        return;
                    }
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 快捷方式操作
        /// </summary>
        /// <param name="funName"></param>
        public void ShortcutKeyCommand(string funName)
        {
            // Maps shortcut names to the matching actions. Unknown names do nothing. Union pay and
            // deposit have no shortcut here.
            switch (funName)
            {
                case "TableOrderCommand":
                    this.ActionTableOrder();
                    break;
                case "TableUnionOrderCommand":
                    this.ActionTableUnionOrder();
                    break;
                case "TableLockCommand":
                    this.ActionTableLock();
                    break;
                case "TableCancelCommand":
                    this.ActionTableCancel();
                    break;
                case "TableCombineCommand":
                    this.ActionTableCombine();
                    break;
                case "TableDaTaiCommand":
                    this.ActionTableDaTai();
                    break;
                case "TableChangeCommand":
                    this.ActionTableChange();
                    break;
                case "TableClearCommand":
                    this.ActionTableClear();
                    break;
                case "TableRePrintCommand":
                    this.ActionTableRePrint();
                    break;
                case "TempPayCommand":
                    this.ActionTempPay();
                    break;
                case "PayCommand":
                    this.ActionPay();
                    break;

            }
        }


        /// <summary>
        /// 餐台状态查询
        /// </summary>
        /// <param name="status"></param>
        private void TableStatusFilterAction(object status)
        {
            // A null parameter converts to 0. The list always reloads from page 1 after the filter
            // changes.
            this.SelectedTableStatus = Convert.ToInt32(status);

            this.RefreshTableList();
        }

        /// <summary>
        /// 刷新副屏
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="settleAmtInfo"></param>
        /// <param name="currentTable"></param>
        private void RefreashSecondaryScreen(System.Collections.ObjectModel.ObservableCollection<t_sale_detail_tmpDto> detailList,
            Models.ClientModels.SettleAmtDto settleAmtInfo, tableMasterTmpDto currentTable)
        {
            // Packs the three values into one message so the secondary screen gets them together.
            // Its receivers listen on the RefreshSecondaryScreen token.
            var get = new Models.DtoModels.SecondaryScreenRefreshDto()
            {
                SettleAmtInfo = settleAmtInfo,
                DetailList = detailList,
                CurrentTable = currentTable
            };
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<Models.DtoModels.SecondaryScreenRefreshDto>(get, Constants.RefreshSecondaryScreen);
        }

        /// <summary>
        /// 显示键盘
        /// </summary>
        private void ShowKeyboardAction()
        {
            ShowKbPopup = !ShowKbPopup;
        }

        /// <summary>
        /// 连台按钮展开前提示
        /// </summary>
        /// <param name="obj"></param>
        private void ClickConbimeFlagAction(object obj)
        {
            // The direct cast throws if the parameter is not a Button. A null parameter returns
            // quietly.
            System.Windows.Controls.Button b = (System.Windows.Controls.Button)obj;
            if (b == null)
            {
                return;
            }
            tableMasterTmpDto m = (tableMasterTmpDto)b.DataContext;
            if (m != null)
            {
                StyleCommon.CommControls.CMessageBox.CMessageBox.ToopTipShow(b, "联台：" + m.tmp.unitablename);
            }
        }

        /// <summary>
        /// 消息推送
        /// 消费
        /// </summary>
        /// <param name="obj"></param>
        private void ReplaceTableTmpByMsg(Newtonsoft.Json.Linq.JObject obj)
        {
            if (obj["tmp"] == null)
            {
                return;
            }

            // The tmp field holds JSON text, which is parsed a second time to reach the nested
            // master record.
            JObject getObj = (JObject)JsonConvert.DeserializeObject(obj["tmp"].ToString());
            Models.DtoModels.t_sale_master_tmpDto curMaster = null;
            if (getObj["pc1350"] != null && !string.IsNullOrWhiteSpace(getObj["pc1350"].ToString()))
            {
                curMaster = JsonConvert.DeserializeObject<Models.DtoModels.t_sale_master_tmpDto>(getObj["pc1350"].ToString());
                // The incoming master is marked with upflag 1 before it replaces the local
                // temporary sale on a pool task.
                curMaster.upflag = 1;
                SeviceLayer.Log4NetService.NotesToFile($"同步消费信息文件{curMaster.tablename}[{curMaster.saleid}]，" +
                    $"金额{curMaster.amt}，菜品数{curMaster.detailList?.Count}");

                Task.Run(() =>
                {
                    ISaleMasterTmpBusiness tmpBusiness = new SaleMasterTmpBusiness();
                    if (tmpBusiness.ReplaceMasterTmpDtoByMsg(curMaster))
                    {
                        // Bumps the sync time only after the local copy has been replaced. The
                        // polling loop refreshes the page whenever the host sync time changes.
                        HostCommBusiness.UpdateSyncTime();
                    }
                });
            }
        }

        /// <summary>
        /// 消息推送
        /// 清台
        /// </summary>
        /// <param name="obj"></param>
        private void clearTableTmpByMsg(Newtonsoft.Json.Linq.JObject obj)
        {
            if (obj["trigger"] == null)
            {
                return;
            }
            JObject getObj = (JObject)JsonConvert.DeserializeObject(obj["trigger"].ToString());
            // Messages without a regcardno are ignored. Its value is passed as the sale id to
            // clear.
            if (getObj == null || getObj["regcardno"] == null || string.IsNullOrWhiteSpace(getObj["regcardno"].ToString()))
            {
                return;
            }

            Task.Run(() =>
            {
                Models.DBModels.t_table_info curTable = null;
                // The table record, when present, is used only for the log line.
                if (getObj["table"] != null && !string.IsNullOrWhiteSpace(getObj["table"].ToString()))
                {
                    curTable = JsonConvert.DeserializeObject<Models.DBModels.t_table_info>(getObj["table"].ToString());
                }
                string saleidPar = getObj["regcardno"].ToString();
                SeviceLayer.Log4NetService.NotesToFile($"消息推送清台信息文件{curTable?.name}[{saleidPar}]");

                ISaleMasterTmpBusiness saleTmpBus = new SaleMasterTmpBusiness();
                BusinessResult ret = saleTmpBus.TableClearByMsg(new string[] { saleidPar }, false);
                if (ret.Success)
                {
                    HostCommBusiness.UpdateSyncTime();
                }
            });
        }

        private void ActionTableDepositCommand()
        {
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning);
                return;
            }
            // Deposits need the system to be online. The table must be open and not waiting to be
            // cleared.
            if (!ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning);
                return;
            }
            var table = CurrentTable.DeepClone();
            if (_saleTmpBus.isFreeTable(table))
            {
                CMessageBox.Show("空台不充许操作！");
                return;
            }
            if (table.tmp.tablestatus == EnumTableStatus.ToBeCleared)
            {
                CMessageBox.Show(ConstantMessages.ToBeClearTableWarning);
                return;
            }
            var tableDeposit = new View.TableManage.TableDepositView(table, false);
            tableDeposit.ShowDialog(this.OwnerWindow);
        }

        private void ActionTableShowDepositListCommand()
        {
            if (!ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(ConstantMessages.OfflineExecutionWaning);
                return;
            }
            // Opened with no table and true, the deposit view is used to list deposits instead of
            // taking one.
            var tableDeposit = new View.TableManage.TableDepositView(null, true);
            tableDeposit.ShowDialog(this.OwnerWindow);
        }
        /// <summary>
        /// 预结桌台的点单列表 (taken over from section .4)
        /// </summary>
        private void ActionTableShowFornowListCommand()
        {
            // The list opens only for a selected table whose status is PrePaid (set by a temp payment,
            // as LoadTableDetail reads it); any other status
            // shows a warning, and the view receives a copy of the table.
            if (CurrentTable == null)
            {
                CMessageBox.Show(ConstantMessages.SelectTableWarning, CMessageBoxButton.OK);
                return;
            }
            tableMasterTmpDto currentTable = CurrentTable.DeepClone();
            if (currentTable.tmp.tablestatus != EnumTableStatus.PrePaid)
            {
                CMessageBox.Show(ConstantMessages.PrePaidTableWarning, CMessageBoxButton.OK);
                return;
            }
            new TableFornowListView(currentTable).ShowDialog(this.OwnerWindow);
        }
        private void TableOptionAction(t_bi_button_sortDto obj)
        {

            Type curType = typeof(TableManageViewModel);
            // Looks up a public or non-public instance method of this class by the configured
            // commandname and invokes it with no arguments. Only parameterless methods fit, and a
            // name with no match does nothing.
            var foo = curType.GetMethod(obj.commandname,  System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            if (foo != null)
            {
                foo.Invoke(this, null);
            }
        }

        private void TableMoreAction()
        {
            // This only opens the menu. Closing is left to the view through the TableMoreIsOpen
            // binding.
            if (!TableMoreIsOpen)
            {
                TableMoreIsOpen = true;
            }
        }

        /// <summary>
        /// 开钱箱
        /// </summary>
        private void ActionOpenCashBoxCommand()
        {
            this._cashBoxBus.PushCashBoxHandle();
        }
        #endregion

        #region 构造函数
        public TableManageViewModel()
        {
            // The one-second timer starts first. Its ticks act on whatever tables are bound by
            // then.
            this._secondTimber.Tick += new EventHandler(SecondTimber_Tick);
            this._secondTimber.Interval = new TimeSpan(0, 0, 1);
            this._secondTimber.Start();

            // Both page sizes must be set before the area list is built, because it pages by
            // _tableTypePageSize and the table query sends _tablePageSize.
            this.InitTableTypePageSize();
            this.InitTablePageSize();
            this.RefreshTableAreaList();
            if (TableAreaList.Count > 0)
            {
                // Selects the first area, the inserted "all" entry, and loads the first table
                // page.
                this.CurrentTableArea = TableAreaList[0];
                this.ActionSelectedTableArea();
            }

            if (CommBusiness.tableParam.TableWaitClearStatus == "1")//清台
            {
                this.TableClearVisibility = System.Windows.Visibility.Visible;
            }

            if (CommBusiness.tableParam.TableDepositFlag == "1")
            {
                this.TableDepositVisibility = System.Windows.Visibility.Visible;
            }
            // Each handler slot is reset to null before this instance subscribes. Only the latest
            // view model gets pushed updates, replacements and clears.
            MsgBusiness.UpdateTableAction = null;
            MsgBusiness.UpdateTableAction += this.SanRefreshCurrentPage;
            MsgBusiness.ReplaceTableTmpAction = null;
            MsgBusiness.ReplaceTableTmpAction += this.ReplaceTableTmpByMsg;
            MsgBusiness.ClearTableTmpAction = null;
            MsgBusiness.ClearTableTmpAction += this.clearTableTmpByMsg;
            if (CommBusiness.tableParam.TableStopPay == "1")
            {
                TempPayVisibility = System.Windows.Visibility.Visible;
            }

            _backgroundWorker_Timer = new BackgroundWorker();
            _backgroundWorker_Timer.DoWork += Bw_DoWork;
            _backgroundWorker_Timer.RunWorkerCompleted += Bw_RunWorkerCompleted;
            // Starts the endless host-poll loop on its own worker thread.
            if (!_backgroundWorker_Timer.IsBusy)
            {
                _backgroundWorker_Timer.RunWorkerAsync();
            }

            // Reservation polling runs on a two-minute interval and only on the main machine.
            // Every machine still fetches reservations once at startup and on request messages.
            if (ComBusinessLayer.HostBusiness.HostCommBusiness.MainMachFlag())
            {
                _threeMinutesTimber.Tick += new EventHandler(this.ThreeMinutesTime_Tick);
                _threeMinutesTimber.Interval = new TimeSpan(0, 2, 0);
                _threeMinutesTimber.Start();
            }

            UpResevreInfo();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, Constants.QueryResevreMsg, this.GetResevreByGoMsg);

            
            this.InitTableButton();
        }

        public void InitTableButton()
        {
            // Table-page buttons come from the shared sort list with buttontype 0. Type 0 goes to
            // the main list and type 1 to the second list, each ordered by sort. Both lists are
            // null when no sort list is loaded.
            TablePageButtonList = CommBusiness.ButtonSortList == null ? null
                : BaseHelper.ToObservableCollection<t_bi_button_sortDto>(CommBusiness.ButtonSortList.Where(i => i.buttontype == 0 && i.type == 0).OrderBy(i => i.sort));
            TablePageGDButtonList = CommBusiness.ButtonSortList == null ? null
                : BaseHelper.ToObservableCollection<t_bi_button_sortDto>(CommBusiness.ButtonSortList.Where(i => i.buttontype == 0 && i.type == 1).OrderBy(i => i.sort));
        }

        /// <summary>
        /// Counts the qualifying one-second ticks toward the next detail upload. It returns to 0
        /// each time an upload starts.
        /// </summary>
        int _totalCount;

        #endregion
    }
}
