/*
 * Drives a page for creating or editing a table reservation. It lets staff pick tables by area and
 * status filter, attach ordered dishes, and save the reservation through the reservation API. The
 * constructor sizes the table pages, loads the table areas, selects the first entry and starts a
 * table load, then Init fills option lists and either defaults a new reservation or syncs radio
 * buttons to an existing one. Table pages load on a background task, and a version counter drops
 * results from loads that newer ones have replaced. ActioneSure validates the form, may collect a
 * payment code, saves, optionally prints, then shows the reservation list.
 */
using AutoMapper;
using DravaTro.View;
using DravaTro.View.PayManage;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DravaTro.ViewModel.ResevreManage
{
    /// <summary>
    /// View model for adding or changing a reservation; it is built with the reservation to edit
    /// (or null for a new one) and the action that the back command invokes.
    /// </summary>
    public class UpdateResevreViewModel : BaseViewModel
    {
        /// <summary>
        /// Each instance creates its own business objects; only the reservation API object is used
        /// for saving, while the others feed lists, table pages and printing.
        /// </summary>
        private IUserBusiness userBusiness = new UserBusiness();

        private IPayBusiness payBusiness = new PayBusiness();
        private ITableBusiness tableBusiness = new TableBusiness();

        private IApiSaleMasterTmpBusiness apiSaleBusiness = new ApiSaleMasterTmpBusiness();
        private IApiResevreBusiness apiResevreBusiness = new ApiResevreBusiness();

        /// <summary>
        /// Reservation type radio options; Init replaces the collection, and ActioneSure reads
        /// whichever entry is checked.
        /// </summary>
        private ObservableCollection<RadioButtonDto> _resevreTypeList = new ObservableCollection<RadioButtonDto>();

        public ObservableCollection<RadioButtonDto> ResevreTypeList
        {
            get { return _resevreTypeList; }
            set
            {
                _resevreTypeList = value;
                RaisePropertyChanged("ResevreTypeList");
            }
        }
        private IPrnModelBusiness iprnModelBusiness = new PrnModelBusiness();

        private IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();

        /// <summary>
        /// Sex radio options; Init replaces the collection and, for an existing reservation, checks
        /// the entry whose Value equals ResevreModel.sex.
        /// </summary>
        private ObservableCollection<RadioButtonDto> _sexList = new ObservableCollection<RadioButtonDto>();

        public ObservableCollection<RadioButtonDto> SexList
        {
            get { return _sexList; }
            set
            {
                _sexList = value;
                RaisePropertyChanged("SexList");
            }
        }
        private DateTime _resevreDatetime = DateTime.Now;

        public DateTime ResevreDatetime
        {
            get { return _resevreDatetime; }
            set
            {
                _resevreDatetime = value;
                RaisePropertyChanged("ResevreDatetime");
            }
        }
        /// <summary>
        /// Reservation being edited; validation, saving and printing all read it, and
        /// ActioneSelectProduct writes the chosen dishes back into it.
        /// </summary>
        private ResevreModelDto _resevreModel;

        public ResevreModelDto ResevreModel
        {
            get { return _resevreModel; }
            set
            {
                _resevreModel = value;
                RaisePropertyChanged("ResevreModel");
            }
        }

        /// <summary>
        /// 到店类型
        /// </summary>
        public Dictionary<string, string> m_ArrivalTypeList = new Dictionary<string, string>{
            { "30","预约时间提前半个小时" },
            { "60","预约时间提前一个小时" },
            { "120","预约时间提前两个小时" },
        };
        public Dictionary<string, string> ArrivalTypeList
        {
            get { return m_ArrivalTypeList; }
            set
            {
                m_ArrivalTypeList = value;
                RaisePropertyChanged("ArrivalTypeList");
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public Dictionary<string, string> m_RtypevalList = new Dictionary<string, string>{
            { "1","开台" },
            { "2","加台" },
            { "3","外卖" },
            { "4","自提" },
            { "5","其他" },
        };
        public Dictionary<string, string> RtypevalList
        {
            get { return m_RtypevalList; }
            set
            {
                m_RtypevalList = value;
                RaisePropertyChanged("RtypevalList");
            }
        }

        /// <summary>
        /// 打烊时间设置
        /// </summary>
        public Dictionary<string, string> m_ArrivalminList = new Dictionary<string, string>{
            { "15","选择时间半小时" },
            { "30","选择时间一个小时" },
            { "60","选择时间两个小时" },
            { "360","未来六个小时" },
        };
        public Dictionary<string, string> ArrivalminList
        {
            get { return m_ArrivalminList; }
            set
            {
                m_ArrivalminList = value;
                RaisePropertyChanged("ArrivalminList");
            }
        }

        /// <summary>
        /// Staff shown for selection; ActioneSure copies SelectUser's name into salename, which
        /// becomes null when no user is selected.
        /// </summary>
        private ObservableCollection<sys_user> _userList;

        public ObservableCollection<sys_user> UserList
        {
            get { return _userList; }
            set
            {
                _userList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        private sys_user _selectUser;

        public sys_user SelectUser
        {
            get { return _selectUser; }
            set
            {
                _selectUser = value;
                RaisePropertyChanged(() => SelectUser);
            }
        }

        private ObservableCollection<t_bi_paywayDto> _payWayList;

        public ObservableCollection<t_bi_paywayDto> PaywayList
        {
            get { return _payWayList; }
            set
            {
                _payWayList = value;
                RaisePropertyChanged(() => PaywayList);
            }
        }

        #region TableType

        /// <summary>
        /// 桌位类型分页
        /// </summary>
        private int _pageNumTableType = 1;

        /// <summary>
        /// 桌位类型总数
        /// </summary>
        int tableTypeCount = 0;

        /// <summary>
        /// 桌位类型页码
        /// </summary>
        int pageSizeTableType = 6;

        /// <summary>
        /// 桌位类型总页数
        /// </summary>
        int pageTableTypeCount = 0;

        /// <summary>
        /// 桌位类型数据
        /// </summary>
        public List<t_table_typeDto> TableTypeList = new List<t_table_typeDto>();

        /// <summary>
        /// Holds the previously selected table type so that a newly built page can reselect the
        /// same tabletypeid.
        /// </summary>
        private t_table_typeDto _lastTableType;

        private t_table_typeDto _currentTableType;

        private ObservableCollection<t_table_typeDto> _bindTableTypeList = new ObservableCollection<t_table_typeDto>();

        public ObservableCollection<t_table_typeDto> BindTableTypeList
        {
            get { return _bindTableTypeList; }
            set
            {
                _bindTableTypeList = value;
                RaisePropertyChanged(() => BindTableTypeList);
            }
        }

        public t_table_typeDto CurrentTableType
        {
            get { return _currentTableType; }
            set
            {
                _currentTableType = value;
                RaisePropertyChanged(() => CurrentTableType);
            }
        }

        private double _tableTypeItemWidth;

        public double TableTypeItemWidth
        {
            get
            {
                return _tableTypeItemWidth;
            }
            set
            {
                _tableTypeItemWidth = value;
                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        #endregion

        #region TableArea

        /// <summary>
        /// 桌位区域分页
        /// </summary>
        private int _pageNumTableArea = 1;

        /// <summary>
        /// 桌位区域总数
        /// </summary>
        int tableAreaCount = 0;

        /// <summary>
        /// 桌位区域页码
        /// </summary>
        int pageSizeTableArea = 6;

        /// <summary>
        /// 桌位区域总页数
        /// </summary>
        int pageTableAreaCount = 0;

        /// <summary>
        /// 桌位区域数据
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();

        /// <summary>
        /// Holds the previously selected area so that GetTableAreaListByPageNum can reselect the
        /// matching areaid on the page it builds.
        /// </summary>
        private t_table_areaDto _lastTableArea;

        private t_table_areaDto _currentTableArea;

        private ObservableCollection<t_table_areaDto> _bindTableAreaList = new ObservableCollection<t_table_areaDto>();
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get { return _bindTableAreaList; }
            set
            {
                _bindTableAreaList = value;
                RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        public t_table_areaDto CurrentTableArea
        {
            get { return _currentTableArea; }
            set
            {
                _currentTableArea = value;
                RaisePropertyChanged(() => CurrentTableArea);
            }
        }

        #endregion



        #region TableList

        /// <summary>
        /// Starting status filter sent to GetTableInfoList unchanged until ActioneTableStatusFilter
        /// replaces it.
        /// </summary>
        private int _selectedTableStatus = 99;

        public int SelectedTableStatus
        {
            get
            {
                return _selectedTableStatus;
            }
            set
            {
                _selectedTableStatus = value;
                RaisePropertyChanged(() => SelectedTableStatus);
            }
        }

        /// <summary>
        /// 桌位分页
        /// </summary>
        private int _pageNumTable = 1;

        /// <summary>
        /// Incremented by every LoadTableList call; a background load whose captured number no
        /// longer matches has been replaced and discards its result.
        /// </summary>
        private volatile int _loadTableVersion;

        /// <summary>
        /// Height of the rtypeval input: 55 shows it for type "2" and 0 hides it, set by Init and
        /// ActioneSelectResevreType.
        /// </summary>
        private int _rtypevalHeight;

        public int rtypevalHeight
        {
            get
            {
                return _rtypevalHeight;
            }
            set
            {
                _rtypevalHeight = value;
                RaisePropertyChanged(() => rtypevalHeight);
            }
        }

        /// <summary>
        /// 桌位页码
        /// </summary>
        private int _pageSizeTable = 16;

        /// <summary>
        /// 桌位总页数
        /// </summary>
        int pageTableCount = 0;

        private ObservableCollection<tableMasterTmpDto> _bindTableList = new ObservableCollection<tableMasterTmpDto>();

        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get
            {
                return _bindTableList;
            }
            set
            {
                _bindTableList = value;
                RaisePropertyChanged(() => BindTableList);
            }
        }

        tableMasterTmpDto _currentTable;

        public tableMasterTmpDto CurrentTable
        {
            get
            {
                return _currentTable;
            }
            set
            {
                _currentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }

        /// <summary>
        /// Starts at 50 but is replaced by the server's total whenever page 1 is loaded.
        /// </summary>
        private int _tableCount = 50;

        public int TableCount
        {
            get
            {
                return _tableCount;
            }
            set
            {
                _tableCount = value;
                RaisePropertyChanged(() => TableCount);
            }
        }

        #endregion

        private ObservableCollection<t_sale_detail_tmpDto> _detailList = new ObservableCollection<t_sale_detail_tmpDto>();

        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get
            {
                return _detailList;
            }
            set
            {
                _detailList = value;
                RaisePropertyChanged(() => DetailList);
            }
        }

        private tableStatusCountDto _tableStatusCountDto = new tableStatusCountDto();

        public tableStatusCountDto TableStatusCountDto
        {
            get
            {
                return _tableStatusCountDto;
            }
            set
            {
                _tableStatusCountDto = value;
                RaisePropertyChanged(() => TableStatusCountDto);
            }
        }

        private string _inputCode;

        /// <summary>
        /// Search text for tables; each assignment restarts loading at page 1, so every edit starts
        /// a new versioned load.
        /// </summary>
        public string InputCode
        {
            get { return _inputCode; }
            set
            {
                _inputCode = value;
                RaisePropertyChanged(() => InputCode);
                RefreshTableList();
            }
        }

        private string _title;

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        private bool _resevrePrintFlag = false;

        public bool ResevrePrintFlag
        {
            get
            {
                return _resevrePrintFlag;
            }
            set
            {
                _resevrePrintFlag = value;
                RaisePropertyChanged(() => ResevrePrintFlag);
            }
        }

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read, so no command object is
        /// shared between reads.
        /// </summary>
        public ICommand SelectedTableTypeCommand
        {
            get
            {
                return new RelayCommand(ActionSelectedTableType);
            }
        }

        public ICommand TablePageUpCommand
        {
            get
            {
                return new RelayCommand(ActionTablePageUp);
            }
        }

        public ICommand TablePageDownCommand
        {
            get
            {
                return new RelayCommand(ActionTablePageDown);
            }
        }

        /// <summary>
        /// Despite the TableType name, this command and TableTypePageUpCommand page the table area
        /// list.
        /// </summary>
        public ICommand TableTypePageDownCommand
        {
            get
            {
                return new RelayCommand(ActionTableTypePageDown);
            }
        }
        public ICommand TableTypePageUpCommand
        {
            get
            {
                return new RelayCommand(ActionTableTypePageUp);
            }
        }

        public ICommand OkCommand
        {
            get { return new RelayCommand(ActioneSure); }
        }

        public ICommand GetBackCommand
        {
            get { return new RelayCommand(ActioneReback); }
        }

        public ICommand SelectProductCommand
        {
            get { return new RelayCommand(ActioneSelectProduct); }
        }

        public ICommand SelectResevreTypeCommand
        {
            get { return new RelayCommand<string>(ActioneSelectResevreType); }
        }

        public ICommand TableStatusFilterCommand
        {
            get { return new RelayCommand<object>(ActioneTableStatusFilter); }
        }

        /// <summary>
        /// 修改预约单
        /// </summary>
        public UpdateResevreViewModel(Action actionGoBack,ResevreModelDto resevreModelDto)
        {
            ResevreModel = resevreModelDto;

            _actionGoBack = actionGoBack;

            InitTableTypePageSize();
            InitTablePageSize(792, 500);

            InitTableTypePageSize();
            InitTablePageSize();
            RefreshTableAreaList();
            if (TableAreaList.Count > 0)
            {
                CurrentTableArea = TableAreaList[0];
                ActionSelectedTableArea();
            }
            Init();
        }

        /// <summary>
        /// Fills payment ways, the two reservation types, the sex options and the users. A null
        /// ResevreModel gets defaults: arrival one day from now, reminder one hour before arrival,
        /// the current user as saleid, and arrivalmin "15" and arrivaltype "30", which are keys of
        /// ArrivalminList and ArrivalTypeList. An existing model checks the radio entries matching
        /// its sex and rtype values and copies reservetable and reserveproduct into the editable
        /// tablelist and productlist.
        /// </summary>
        public void Init()
        {
            PaywayList = BaseHelper.ToObservableCollection(payBusiness.QueryPaywayList());
            ResevreTypeList = new ObservableCollection<RadioButtonDto>
            {
                new RadioButtonDto{Name="开台",IsChecked = true,Value="1",GroupName="rtype"},
                new RadioButtonDto{Name="加台",Value="2",GroupName="rtype"},
            };

            SexList = new ObservableCollection<RadioButtonDto>
            {
                new RadioButtonDto{Name="男士",IsChecked = true,Value="1",GroupName="sex"},
                new RadioButtonDto{Name="女士",Value="0",GroupName="sex"},
            };

            UserList = BaseHelper.ToObservableCollection(userBusiness.QueryUserList());
            if (ResevreModel == null)
            {
                ResevreModel = new ResevreModelDto();
                ResevreModel.arrivaltime = DateTime.Now.AddDays(1);
                ResevreModel.remindtime = ResevreModel.arrivaltime.AddHours(-1);
                ResevreModel.saleid = CommBusiness.systemParam.SysUserModel.userid;
                ResevreModel.arrivalmin = "15";
                ResevreModel.arrivaltype = "30";
                ResevreModel.payid = "0";

                Title = "新增预约单";
            }
            else
            {
                Title = "修改预约单";
                foreach (var item in SexList)
                {
                    if (item.Value == ResevreModel.sex)
                    {
                        item.IsChecked = true;
                    }
                    else
                    {
                        item.IsChecked = false;
                    }
                }
                foreach (var item in ResevreTypeList)
                {
                    if (item.Value == ResevreModel.rtype)
                    {
                        item.IsChecked = true;
                    }
                    else
                    {
                        item.IsChecked = false;
                    }
                }
                ResevreModel.tablelist = ResevreModel.reservetable;
                // ToList gives productlist its own list, so adding or removing dishes does not
                // change the reserveproduct sequence.
                ResevreModel.productlist = ResevreModel.reserveproduct.ToList();
            }
            // Type "2" needs the extra rtypeval field, so it is shown when an existing reservation
            // already has that type.
            if (ResevreModel.rtype == "2")
            {
                rtypevalHeight = 55;
            }
        }
        /// <summary>
        /// 刷新桌位类型
        /// </summary>
        public void RefreshTableTypeList()
        {
            TableTypeList = tableBusiness.QueryTableTypeList();
            TableTypeList.Insert(0, new t_table_typeDto { id = 0, name = "全部" });

            tableTypeCount = TableTypeList.Count;
            pageTableTypeCount = tableTypeCount / pageSizeTableType + (tableTypeCount % pageSizeTableType > 0 ? 1 : 0);

            //重新加载第一页
            GetTableTypeListByPageNum(1);

        }

        /// <summary>
        /// 初始化分页大小
        /// </summary>
        public void InitTablePageSize()
        {
            int tableShowClo = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.tableParam.TableShowClo))
            {
                int.TryParse(CommBusiness.tableParam.TableShowClo, out tableShowClo);
            }
            int tableShowCell = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.tableParam.TableShowCell))
            {
                int.TryParse(CommBusiness.tableParam.TableShowCell, out tableShowCell);
            }

            double screenWidth = Convert.ToDouble(SystemParameters.PrimaryScreenWidth);
            double screenHeight = Convert.ToDouble(SystemParameters.PrimaryScreenHeight);

            double totalWidth = screenWidth - 60 - 426 - 102;
            double totalHeight = screenHeight - 47 - 55 - 50 - 50 - 20;
            // In this branch the item width and height in XamlBindingHelper are left unchanged;
            // they are computed only when both counts are already set.
            if (tableShowCell == 0 || tableShowClo == 0)
            {
                tableShowClo = (int)(totalHeight / 125);
                tableShowCell = (int)(totalWidth / 153);

                CommBusiness.tableParam.TableShowClo = tableShowClo.ToString();
                CommBusiness.tableParam.TableShowCell = tableShowCell.ToString();
                List<t_bi_parameter> paramMode = new List<t_bi_parameter>();
                ParameterManager.paramBusiness.UpdateParameter(paramMode);
            }
            else
            {
                XamlBindingHelper.TableListItemWidth = (totalWidth - (tableShowCell * 8) - 10) / tableShowCell;
                XamlBindingHelper.TableListItemHeight = (totalHeight - (tableShowClo * 8) - 20) / tableShowClo;
            }
            _pageSizeTable = tableShowClo * tableShowCell;
        }

        /// <summary>
        /// 刷新桌位区域
        /// </summary>
        public void RefreshTableAreaList()
        {
            TableAreaList = tableBusiness.QueryTableAreaList();
            TableAreaList.Insert(0, new t_table_areaDto { id = 0, name = "全部" });

            tableAreaCount = TableAreaList.Count;
            pageTableAreaCount = tableAreaCount / pageSizeTableArea + (tableAreaCount % pageSizeTableArea > 0 ? 1 : 0);
            GetTableAreaListByPageNum(1);
        }

        /// <summary>
        /// 根据桌位区域获取每页显示数据
        /// </summary>
        /// <param name="pageNum"></param>
        private void GetTableAreaListByPageNum(int pageNum)
        {
            //选中的桌位区域备份
            if (CurrentTableArea != null)
            {
                _lastTableArea = CurrentTableArea;
            }
            BindTableAreaList = BaseHelper.ToObservableCollection(TableAreaList.Skip((pageNum - 1) * pageSizeTableArea).Take(pageSizeTableArea));
            _pageNumTableArea = pageNum;

            if (_lastTableArea != null)
            {
                var currentTableArea = BindTableAreaList.FirstOrDefault(a => a.areaid == _lastTableArea.areaid);
                if (currentTableArea != null)
                {
                    CurrentTableArea = currentTableArea;
                }
            }
        }

        /// <summary>
        /// 初始化分页大小
        /// </summary>
        public void InitTableTypePageSize()
        {
            double totalWidth = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10;
            int itemCount = (int)(totalWidth / 120);
            TableTypeItemWidth = (totalWidth - itemCount * 4) / itemCount;
            pageSizeTableType = itemCount;
        }

        /// <summary>
        /// 选中桌位区域查询桌位
        /// </summary>
        public void ActionSelectedTableArea()
        {
            RefreshTableList();
            _lastTableArea = CurrentTableArea;
        }

        /// <summary>
        /// 根据桌位类型获取每页显示数据
        /// </summary>
        /// <param name="pageNum"></param>
        private void GetTableTypeListByPageNum(int pageNum)
        {
            //选中的桌位类型备份
            if (CurrentTableType != null)
            {
                _lastTableType = CurrentTableType;
            }
            BindTableTypeList = BaseHelper.ToObservableCollection(TableTypeList.Skip((pageNum - 1) * pageSizeTableType).Take(pageSizeTableType));
            _pageNumTableType = pageNum;

            if (_lastTableType != null)
            {
                var currentTableType = BindTableTypeList.FirstOrDefault(a => a.tabletypeid == _lastTableType.tabletypeid);
                if (currentTableType != null)
                {
                    CurrentTableType = currentTableType;
                }
            }
        }

        /// <summary>
        /// 桌位区域下一页
        /// </summary>
        private void ActionTableTypePageDown()
        {
            Task.Run(() =>
            {
                if (_pageNumTableArea > 0 && _pageNumTableArea < pageTableAreaCount)
                {
                    int pageIndex = _pageNumTableArea + 1;
                    GetTableAreaListByPageNum(pageIndex);
                }
            });
        }

        /// <summary>
        /// 桌位区域上一页
        /// </summary>
        private void ActionTableTypePageUp()
        {
            Task.Run(() =>
            {
                if (_pageNumTableArea > 1)
                {
                    int pageIndex = _pageNumTableArea - 1;
                    GetTableAreaListByPageNum(pageIndex);
                }
            });
        }

        /// <summary>
        /// 桌位类型点击按钮
        /// </summary>
        private void ActionSelectedTableType()
        {
            RefreshTableList();
            _lastTableType = CurrentTableType;
        }

        /// <summary>
        /// Sets the page size from a fixed area using 153×125 items: 792×500 gives 5 columns and 4
        /// rows, so 20 tables.
        /// </summary>
        public void InitTablePageSize(double width, double height)
        {
            double tableItemWidth = 153;
            double tableItemHeight = 125;
            int tableColCount = (int)(width / tableItemWidth);
            int tableRowCount = (int)(height / tableItemHeight);
            _pageSizeTable = tableRowCount * tableColCount;
        }

        /// <summary>
        /// 刷新桌位列表
        /// </summary>
        private void RefreshTableList()
        {
            GetTableListByPageNum(1);
        }

        /// <summary>
        /// 桌位上一页
        /// </summary>
        private void ActionTablePageUp()
        {
            if (_pageNumTable > 1)
            {
                GetTableListByPageNum(_pageNumTable - 1);
            }
        }

        /// <summary>
        /// 桌位下一页
        /// </summary>
        private void ActionTablePageDown()
        {
            if (_pageNumTable > 0 && _pageNumTable < pageTableCount)
            {
                GetTableListByPageNum(_pageNumTable + 1);
            }
        }

        /// <summary>
        /// 根据页码获取桌位数据
        /// </summary>
        /// <param name="pageNum"></param>
        private void GetTableListByPageNum(int pageNum)
        {
            _pageNumTable = pageNum;
            LoadTableList();
        }

        /// <summary>
        /// Captures page, search text, status filter and area before starting the background task,
        /// so later edits do not change the request already in flight. An absent area or the id 0
        /// "全部" area sends an empty areaid. A failed call or null data leaves the current list
        /// untouched.
        /// </summary>
        private void LoadTableList()
        {
            int version = ++_loadTableVersion;
            int pageNum = _pageNumTable;
            string inputCode = InputCode;
            var status = SelectedTableStatus;
            string areaid = "";
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                areaid = CurrentTableArea.areaid;
            }

            Task.Run(() =>
            {
                var result = hostTableMasterTmpBusiness.GetTableInfoList(areaid, inputCode, _pageSizeTable, pageNum, status);

                if (!result.Success)
                {
                    return;
                }

                if (result.Data == null)
                {
                    return;
                }

                var showModel = result.Data as MasterTableListDto;

                var data = showModel.tableMasterTmpList;

                // The version check runs here and again on the dispatcher, because a newer load
                // may start while the call runs or while the UI update is queued.
                if (version != _loadTableVersion)
                {
                    return;
                }

                // Only a page 1 result resets the total and the page count; later pages keep the
                // counts from the first page.
                if (pageNum == 1)
                {
                    TableCount = 0;
                    TableCount = showModel.total;

                    pageTableCount = 0;
                    pageTableCount = showModel.pages;
                }

                // BindTableList is bound to the view, so it is replaced on the UI thread through
                // the dispatcher.
                App.Current.Dispatcher.Invoke(() =>
                {
                    if (version != _loadTableVersion)
                    {
                        return;
                    }
                    BindTableList.Clear();
                    BindTableList = data;
                    foreach (var table in BindTableList)
                    {
                        if (table.tmp != null)
                        {
                            table.tmp.tablestatus = table.tmp.tablestatus;
                        }
                    }
                });

                // Status counts come from the same result; CalcStatus0Count is given TableCount,
                // which page 1 results have just refreshed.
                TableStatusCountDto = showModel.tableStatusCountDto;
                TableStatusCountDto.CalcStatus0Count(TableCount);
            });
        }

        /// <summary>
        /// Checks in order, stopping at the first failure with a message: downpayment must parse as
        /// a decimal (an empty string fails), then name, mobile, and at least one table. A new
        /// reservation (blank billid) paid by Alipay, WeChat or UnionPay first needs a payment code
        /// from a dialog for the parsed amount; cancelling aborts the save. On success the returned
        /// data becomes billno, template 11 is printed if requested, list listeners are notified,
        /// and the reservation list page is shown.
        /// </summary>
        private void ActioneSure()
        {
            decimal num;
            if (!decimal.TryParse(ResevreModel.downpayment, out num))
            {
                CMessageBox.Show("请输入正确的金额", 3);
                return;
            }

            if (string.IsNullOrWhiteSpace(ResevreModel.name))
            {
                CMessageBox.Show("请输入联系人", 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(ResevreModel.mobile))
            {
                CMessageBox.Show("请输入联系电话", 3);
                return;
            }
            if (ResevreModel.tablelist == null || ResevreModel.tablelist.Count == 0)
            {
                CMessageBox.Show("请选择餐位", 3);
                return;
            }
            if (string.IsNullOrWhiteSpace(ResevreModel.billid))
            {
                if (ResevreModel.payid == Constants.PAY_ALIPAY || ResevreModel.payid == Constants.PAY_WECHAT || ResevreModel.payid == Constants.PAY_UNIONPAY)
                {
                    PayGetPayCodeView view = new PayGetPayCodeView(num);
                    if (view.ShowDialog(this.OwnerWindow) == true)
                    {
                        PayGetPayCodeViewModel viewModel = view.DataContext as PayGetPayCodeViewModel;
                        ResevreModel.auth_code = viewModel.InputCode;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // When no radio entry is checked, the model keeps its existing sex and rtype instead
            // of being set to null.
            RadioButtonDto sex = SexList.FirstOrDefault(i => i.IsChecked);

            RadioButtonDto rtype = ResevreTypeList.FirstOrDefault(i => i.IsChecked);

            ResevreModel.sex = sex?.Value ?? ResevreModel.sex;
            ResevreModel.rtype = rtype?.Value ?? ResevreModel.rtype;

            ResevreModel.salename = SelectUser?.name;

            BusinessResult result = apiResevreBusiness.ReserveSave(ResevreModel);

            if (result.Success)
            {
                if (result.Data != null)
                {
                    ResevreModel.billno = result.Data.ToString();
                }
                if (ResevrePrintFlag == true)
                {
                    var dataInput = new object[] { ResevreModel };

                    // A print failure only shows a message; the save has already succeeded and the
                    // success flow goes on.
                    var resultPrint = iprnModelBusiness.PrintAllTicketInfo(11, null, null, dataInput);
                    if (!resultPrint.Success)
                    {
                        CMessageBox.Show("打印失败：" + resultPrint.Message, 3);
                    }
                }
                CMessageBox.Show("预约成功", 3);
                Messenger.Default.Send("", Constants.QueryResevreMsg);

                var resevreManageView = new View.ReserveManage.ResevreManageView();
                resevreManageView.Init(this.OwnerWindow);
                Program.MainViewModel.ShowPage(resevreManageView);
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
            }
        }

        private void ActioneReback()
        {
            _actionGoBack.Invoke();
        }

        /// <summary>
        /// Opens the dish ordering page with ResevreModel.productlist.DeepClone() instead of the
        /// list itself. Only when that page calls the handler are its DetailList and the "点菜列表(n项)"
        /// count label written back into the reservation.
        /// </summary>
        private void ActioneSelectProduct()
        {
            var posView = new View.ReserveManage.ResevreTablePosManageView();

            Resevre.DelegateTableOrderSuccess handler = () =>
            {
                Resevre.ResevrePosManageViewModel vm = posView.DataContext as Resevre.ResevrePosManageViewModel;
                ResevreModel.productlist = vm.DetailList;
                ResevreModel.productcount = "点菜列表(" + ResevreModel.productlist.Count.ToString() + "项)";
            };

            posView.Init(OwnerWindow, handler, ResevreModel.productlist.DeepClone());

            Program.MainViewModel.ShowPage(posView);
        }

        /// <summary>
        /// Type "2" shows the rtypeval field and any other type hides it. The value is cleared only
        /// for reservations without a billid, so a saved reservation keeps its stored rtypeval when
        /// switching types.
        /// </summary>
        private void ActioneSelectResevreType(string type)
        {
            if (type == "2")
            {
                if (string.IsNullOrWhiteSpace(ResevreModel.billid))
                {
                    ResevreModel.rtypeval = "";
                }
                rtypevalHeight = 55;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(ResevreModel.billid))
                {
                    ResevreModel.rtypeval = "";
                }
                rtypevalHeight = 0;
            }
        }

        /// <summary>
        /// Converts the command parameter to an int, so a string such as "1" becomes 1, and reloads
        /// tables from page 1 with that filter.
        /// </summary>
        private void ActioneTableStatusFilter(object obj)
        {
            SelectedTableStatus = Convert.ToInt32(obj);
            RefreshTableList();
        }

        /// <summary>
        /// 返回
        /// </summary>
        private Action _actionGoBack;
    }

}
