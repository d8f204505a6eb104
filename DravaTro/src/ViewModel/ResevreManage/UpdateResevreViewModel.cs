/*
 * Drives the create/edit reservation screen: the constructor takes an existing ResevreModelDto or
 * null, Init fills the pick lists and either default or loaded values, and the table grid, area
 * strip and type strip are sized from screen metrics before the first area is selected. Table
 * paging, area paging and the status filter all funnel into LoadPageData, which queries in the
 * background and swaps BindTableList on the UI dispatcher. OkCommand validates, checks the chosen
 * tables for clashes at the arrival time, collects a scan code when needed, saves through
 * _IApiResevreBusiness and then can print a slip and returns to the reservation list. arrivaltime
 * and remindtime are kept linked, and the view is told through _ActionUpdateRemindtime whenever
 * the reminder changes.
 */
using AutoMapper;
using DravaTro.View;
using DravaTro.View.PayManage;
using DravaTro.View.ReserveManage;
using DravaTro.View.TableManage;
using DravaTro.ViewModel;
using DravaTro.ViewModel.PayManage;
using DravaTro.ViewModel.Resevre;
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using log4net;
using Models;
using Models.DBModels;
using Models.DtoModels;
using Models.DtoModels.WabApi;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DravaTro.ViewModel.ResevreManage
{
    public class UpdateResevreViewModel : BaseViewModel
    {
        #region Reference
        /// <summary>
        /// Each view model instance builds its own business objects; nothing here is injected or
        /// shared between screens.
        /// </summary>
        IUserBusiness _IUserBusiness = new UserBusiness();
        IPayBusiness _IPayBusiness = new PayBusiness();
        ITableBusiness _ITableBusiness = new TableBusiness();
        IApiSaleMasterTmpBusiness _IApiSaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        IApiResevreBusiness _IApiResevreBusiness = new ApiResevreBusiness();
        IPrnModelBusiness _IPrnModelBusiness = new PrnModelBusiness();
        #endregion

        #region Property
        /// <summary>
        /// 预约类型
        /// </summary>
        ObservableCollection<RadioButtonDto> _ResevreTypeList = new ObservableCollection<RadioButtonDto>();
        public ObservableCollection<RadioButtonDto> ResevreTypeList
        {
            get
            {
                return _ResevreTypeList;
            }
            set
            {
                _ResevreTypeList = value;
                RaisePropertyChanged(() => ResevreTypeList);
            }
        }
        /// <summary>
        /// 性别
        /// </summary>
        private ObservableCollection<RadioButtonDto> _SexList = new ObservableCollection<RadioButtonDto>();
        public ObservableCollection<RadioButtonDto> SexList
        {
            get
            {
                return _SexList;
            }
            set
            {
                _SexList = value;
                RaisePropertyChanged(() => SexList);
            }
        }

        /// <summary>
        /// 预约日期
        /// </summary>
        DateTime _ResevreDatetime = DateTime.Now;
        public DateTime ResevreDatetime
        {
            get
            {
                return _ResevreDatetime;
            }
            set
            {
                _ResevreDatetime = value;
                RaisePropertyChanged(() => ResevreDatetime);
            }
        }

        /// <summary>
        /// Holds the reservation being edited; OkCommand writes the radio choices, handler name and
        /// both times back into it just before saving.
        /// </summary>
        ResevreModelDto _ResevreModel;
        public ResevreModelDto ResevreModel
        {
            get
            {
                return _ResevreModel;
            }
            set
            {
                _ResevreModel = value;
                RaisePropertyChanged(() => ResevreModel);
            }
        }
        /// <summary>
        /// 提前预订时间
        /// </summary>
        public Dictionary<string, string> m_ArrivalTypeList = new Dictionary<string, string>()
        {
            {"15","15分钟"},
            {"30","30分钟" },
            {"60","1小时" }
        };
        /// <summary>
        /// Keys are minute counts kept as strings, matching the string fields of the reservation
        /// model.
        /// </summary>
        public Dictionary<string, string> ArrivalTypeList
        {
            get
            {
                return m_ArrivalTypeList;
            }
            set
            {
                m_ArrivalTypeList = value;
                RaisePropertyChanged(() => ArrivalTypeList);
            }
        }

        /// <summary>
        /// RtypeVal 描述
        /// </summary>
        public Dictionary<string, string> m_RtypevalList = new Dictionary<string, string>()
        {
            {"wechat","微信公众号" },
            {"wechatmini","微信小程序" },
            {"tel","电话" },
            {"ding","钉钉" },
            {"other","其它" }
        };
        /// <summary>
        /// Keys are the stored source codes; Init's default arrivaltype "wechatmini" is one of
        /// these keys.
        /// </summary>
        public Dictionary<string, string> RtypevalList
        {
            get
            {
                return m_RtypevalList;
            }
            set
            {
                m_RtypevalList = value;
                RaisePropertyChanged(() => RtypevalList);
            }
        }

        /// <summary>
        /// 提前预订时间
        /// </summary>
        public Dictionary<string, string> m_ArrivalminList = new Dictionary<string, string>()
        {
            {"0","到点提醒"},
            {"30","提前30分钟" },
            {"60","提前一小时" },
            {"120","提前两小时"}
        };
        /// <summary>
        /// Keys are reminder lead times in minutes as strings; "60" is the default Init puts in
        /// arrivalmin for a new reservation.
        /// </summary>
        public Dictionary<string, string> ArrivalminList
        {
            get
            {
                return m_ArrivalminList;
            }
            set
            {
                m_ArrivalminList = value;
                RaisePropertyChanged(() => ArrivalminList);
            }
        }

        /// <summary>
        /// 经办人
        /// </summary>
        private ObservableCollection<sys_user> _UserList = new ObservableCollection<sys_user>();
        public ObservableCollection<sys_user> UserList
        {
            get
            {
                return _UserList;
            }
            set
            {
                _UserList = value;
                RaisePropertyChanged(() => UserList);
            }
        }
        /// <summary>
        /// 选择的经办人
        /// </summary>
        private sys_user _SelectUser;
        public sys_user SelectUser
        {
            get
            {
                return _SelectUser;
            }
            set
            {
                _SelectUser = value;
                RaisePropertyChanged(() => SelectUser);
            }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        private ObservableCollection<t_bi_paywayDto> _PaywayList = new ObservableCollection<t_bi_paywayDto>();
        public ObservableCollection<t_bi_paywayDto> PaywayList
        {
            get
            {
                return _PaywayList;
            }
            set
            {
                _PaywayList = value;
                RaisePropertyChanged(() => PaywayList);
            }
        }

        /// <summary>
        /// Paging state for the table type strip: total entries, page count, the last selected type
        /// (levell) and the current page and page size, which InitTableTypePageSize later replaces.
        /// </summary>
        int tableTypeTotalSize;
        int totalTypeCount;
        t_table_typeDto levell;
        int _tableTypePageIndex = 1;
        int _tableTypePageSize = 6;
        /// <summary>
        /// Full type list including the inserted "全部" entry; BindTableTypeList only ever holds one
        /// page slice of it.
        /// </summary>
        public List<t_table_typeDto> TableTypeList = new List<t_table_typeDto>();
        private ObservableCollection<t_table_typeDto> _BindTableTypeList = new ObservableCollection<t_table_typeDto>();
        public ObservableCollection<t_table_typeDto> BindTableTypeList
        {
            get
            {
                return _BindTableTypeList;
            }
            set
            {
                _BindTableTypeList = value;
                RaisePropertyChanged(() => BindTableTypeList);
            }
        }

        t_table_typeDto _CurrentTableType;
        public t_table_typeDto CurrentTableType
        {
            get
            {
                return _CurrentTableType;
            }
            set
            {
                _CurrentTableType = value;
                RaisePropertyChanged(() => CurrentTableType);
            }
        }
        /// <summary>
        /// Width of one type button; InitTableTypePageSize fixes it at 102 on a 1024-wide screen
        /// and derives it otherwise.
        /// </summary>
        double _TableTypeItemWidth;
        public double TableTypeItemWidth
        {
            get
            {
                return _TableTypeItemWidth;
            }
            set
            {
                _TableTypeItemWidth = value;
                RaisePropertyChanged(() => TableTypeItemWidth);
            }
        }

        /// <summary>
        /// Paging state for the area strip, mirroring the type fields; leavell remembers the
        /// selected area so it can be reselected after a page change, and Init drops the page size
        /// to 4 on 1024-wide screens.
        /// </summary>
        int tableAreaTotalSize;
        int totalAreaCount;
        t_table_areaDto leavell;
        int _tableAreaPageIndex = 1;
        int _tableAreaPageSize = 6;
        /// <summary>
        /// Full area list with "全部" at index 0, so the constructor's first selection is always that
        /// entry when the list is non-empty.
        /// </summary>
        public List<t_table_areaDto> TableAreaList = new List<t_table_areaDto>();
        private ObservableCollection<t_table_areaDto> _BindTableAreaList = new ObservableCollection<t_table_areaDto>();
        public ObservableCollection<t_table_areaDto> BindTableAreaList
        {
            get
            {
                return _BindTableAreaList;
            }
            set
            {
                _BindTableAreaList = value;
                RaisePropertyChanged(() => BindTableAreaList);
            }
        }

        t_table_areaDto _CurrentTableArea;
        public t_table_areaDto CurrentTableArea
        {
            get
            {
                return _CurrentTableArea;
            }
            set
            {
                _CurrentTableArea = value;
                RaisePropertyChanged(() => CurrentTableArea);
            }
        }

        /// <summary>
        /// Passed as a string status filter to GetTableInfoList; TableStatusFilterCommand replaces
        /// it and reloads page 1.
        /// </summary>
        int _SelectedTableStatus = 99;
        public int SelectedTableStatus
        {
            get
            {
                return _SelectedTableStatus;
            }
            set
            {
                _SelectedTableStatus = value;
                RaisePropertyChanged(() => SelectedTableStatus);
            }
        }

        /// <summary>
        /// Height of the extra row tied to reservation type "2": 55 shows it, 0 collapses it.
        /// </summary>
        int _rtypevalHeight = 0;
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
        /// 餐桌列表
        /// </summary>
        int pageIndex = 1;
        /// <summary>
        /// totalCount is the page count reported by the last page-1 query and bounds
        /// ActionTablePageDown; nowPageCount is the number of tables requested per page.
        /// </summary>
        int totalCount;
        int nowPageCount = 16;
        private ObservableCollection<tableMasterTmpDto> _BindTableList = new ObservableCollection<tableMasterTmpDto>();
        public ObservableCollection<tableMasterTmpDto> BindTableList
        {
            get { return _BindTableList; }
            set
            {
                _BindTableList = value;
                RaisePropertyChanged(() => BindTableList);
            }
        }
        tableMasterTmpDto _CurrentTable;
        public tableMasterTmpDto CurrentTable
        {
            get { return _CurrentTable; }
            set
            {
                _CurrentTable = value;
                RaisePropertyChanged(() => CurrentTable);
            }
        }
        /// <summary>
        /// Total tables matching the current filter, refreshed only when page 1 is loaded and then
        /// handed to CalcStatus0Count.
        /// </summary>
        int _TableCount = 50;
        public int TableCount
        {
            get { return _TableCount; }
            set
            {
                _TableCount = value;
                RaisePropertyChanged(() => TableCount);
            }
        }
        /// <summary>
        /// 预点商品列表
        /// </summary>
        private ObservableCollection<t_sale_detail_tmpDto> _DetailList = new ObservableCollection<t_sale_detail_tmpDto>();
        public ObservableCollection<t_sale_detail_tmpDto> DetailList
        {
            get
            {
                return _DetailList;
            }
            set
            {
                _DetailList = value;
                RaisePropertyChanged(() => DetailList);
            }
        }
        /// <summary>
        /// 状态数量
        /// </summary>
        tableStatusCountDto _TableStatusCountDto = new tableStatusCountDto();
        public tableStatusCountDto TableStatusCountDto
        {
            get
            {
                return _TableStatusCountDto;
            }
            set
            {
                _TableStatusCountDto = value;
                RaisePropertyChanged(() => TableStatusCountDto);
            }
        }
        /// <summary>
        /// 快捷方式
        /// </summary>
        private string _InputCode;
        /// <summary>
        /// Every change to the quick-code text immediately reloads the first page of tables with
        /// that text as the search filter.
        /// </summary>
        public string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                RaisePropertyChanged(() => InputCode);
                LoadPageData(1);
            }
        }

        string _Title;
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        private bool _ResevrePrintFlag;
        /// <summary>
        /// When true, a successful save also prints the reservation slip on a background task.
        /// </summary>
        public bool ResevrePrintFlag
        {
            get
            {
                return _ResevrePrintFlag;
            }
            set
            {
                _ResevrePrintFlag = value;
                RaisePropertyChanged(() => ResevrePrintFlag);
            }
        }
        private t_bi_paywayDto _SelectPayway;
        public t_bi_paywayDto SelectPayway
        {
            get
            {
                return _SelectPayway;
            }
            set
            {
                _SelectPayway = value;
                RaisePropertyChanged(() => SelectPayway);
            }
        }

        private int _ColumnWidth = 426;
        public int ColumnWidth
        {
            get
            {
                return _ColumnWidth;
            }
            set
            {
                _ColumnWidth = value;
                RaisePropertyChanged(() => ColumnWidth);
            }
        }

        private int _DetailColumnWidth = 300;
        public int DetailColumnWidth
        {
            get
            {
                return _DetailColumnWidth;
            }
            set
            {
                _DetailColumnWidth = value;
                RaisePropertyChanged(() => DetailColumnWidth);
            }
        }

        private int _DatePickerWidth = 300;
        public int DatePickerWidth
        {
            get
            {
                return _DatePickerWidth;
            }
            set
            {
                _DatePickerWidth = value;
                RaisePropertyChanged(() => DatePickerWidth);
            }
        }

        /// <summary>
        /// 到店时间
        /// </summary>
        private DateTime _arrivaltime;
        /// <summary>
        /// Setting the arrival time always moves the reminder to one hour earlier, e.g. 19:00 gives
        /// 18:00, then notifies the view through the callback so a manually chosen reminder is
        /// overwritten on every arrival change.
        /// </summary>
        public DateTime arrivaltime
        {
            get
            {
                return _arrivaltime;
            }
            set
            {
                _arrivaltime = value;
                remindtime = value.AddHours(-1);
                _ActionUpdateRemindtime?.Invoke();
                RaisePropertyChanged(() => arrivaltime);
                RaisePropertyChanged(() => remindtime);
            }
        }

        /// <summary>
        /// 提醒时间
        /// </summary>
        private DateTime _remindtime;
        public DateTime remindtime
        {
            get
            {
                return _remindtime;
            }
            set
            {
                _remindtime = value;
                RaisePropertyChanged(() => remindtime);
            }
        }

        /// <summary>
        /// Supplied by the constructor's caller and invoked whenever remindtime is recomputed, so
        /// the view can refresh its reminder picker.
        /// </summary>
        private Action _ActionUpdateRemindtime;
        #endregion

        /// <summary>
        /// Order matters: ResevreModel must be set before Init, which branches on null to choose
        /// new or edit mode, and the area list must be loaded before the first area can be selected
        /// and its tables queried.
        /// </summary>
        public UpdateResevreViewModel(Action updateremindtimeAction, Action actionGoBack, ResevreModelDto resevreModelDto)
        {
            ResevreModel = resevreModelDto;
            _ActionGoBack = actionGoBack;
            _ActionUpdateRemindtime = updateremindtimeAction;
            Init();
            InitTableTypePageSize();
            // nowPageCount is first sized for a fixed 792 x 500 area, then the parameterless
            // overload below recomputes it from the screen and saved parameters, so the later
            // value is the one used.
            InitTablePageSize(792, 500);
            InitTableTypePageSize();
            InitTablePageSize();
            RefreshTableAreaList();
            // Selecting the first area (the inserted "全部" entry) triggers the initial table query
            // for all areas.
            if (TableAreaList.Count > 0)
            {
                CurrentTableArea = TableAreaList[0];
                ActionSelectedTableArea();
            }
            // Clearing the shared delegate first leaves only this instance's RefreshRemindtime
            // attached, so a handler from an earlier screen instance is not also invoked.
            if (MsgBusiness.RefreshDateTime != null)
            {
                MsgBusiness.RefreshDateTime = null;
            }
            MsgBusiness.RefreshDateTime += new Action(RefreshRemindtime);

        }

        /// <summary>
        /// Pulls the reminder back from the model into the bound property and tells the view; it is
        /// invoked through MsgBusiness.RefreshDateTime rather than called directly here.
        /// </summary>
        public void RefreshRemindtime()
        {
            remindtime = ResevreModel.remindtime;
            _ActionUpdateRemindtime?.Invoke();
        }
        /// <summary>
        /// SexList列表
        /// </summary>
        public void Init()
        {
            // Pick lists come from the local business layer on every open; each radio list starts
            // with its first item checked, so exactly one item is checked in each.
            PaywayList = _IPayBusiness.QueryPaywayList().ToObservableCollection();
            ResevreTypeList = new ObservableCollection<RadioButtonDto>()
            {
                new RadioButtonDto(){Name="头桌",IsChecked=true,Value="1",GroupName="ResevreTypeList"},
                new RadioButtonDto(){Name="二桌",Value="2",GroupName="ResevreTypeList"},
            };
            // 绑定性别列表
            SexList = new ObservableCollection<RadioButtonDto>()
            {
                new RadioButtonDto(){Name="先生",IsChecked=true,Value="0",GroupName="SexList"},
                new RadioButtonDto(){Name="女士",Value="1",GroupName="SexList"},
            };
            // 绑定经办人列表
            UserList = _IUserBusiness.QueryUserList().ToObservableCollection();
            // New reservation: defaults are arrival one day from now, reminder one hour before
            // that, the logged-in user as handler, reminder lead "60", source "wechatmini" and
            // payment id "CA".
            if (ResevreModel == null)
            {
                ResevreModel = new ResevreModelDto();
                // Assigning the property, not the field, also sets remindtime through the setter
                // before the model copy is written on the next line.
                arrivaltime = DateTime.Now.AddDays(1);
                ResevreModel.remindtime = arrivaltime.AddHours(-1);
                ResevreModel.saleid = CommBusiness.systemParam.SysUserModel.userid;
                ResevreModel.arrivalmin = "60";
                ResevreModel.arrivaltype = "wechatmini";
                ResevreModel.payid = "CA";
                Title = "新增预约";
            }
            else
            {
                // Edit mode: the radio buttons are rechecked to match the stored sex and rtype
                // values; if a stored value matches no item, none is checked and OkCommand's
                // FirstOrDefault returns null.
                Title = "修改预约";
                foreach (var da in SexList)
                {
                    if (da.Value == ResevreModel.sex)
                    {
                        da.IsChecked = true;
                    }
                    else
                    {
                        da.IsChecked = false;
                    }
                }
                foreach (var da in ResevreTypeList)
                {
                    if (da.Value == ResevreModel.rtype)
                    {
                        da.IsChecked = true;
                    }
                    else
                    {
                        da.IsChecked = false;
                    }
                }
                // The saved tables and products are copied into the editable tablelist and
                // productlist fields that OkCommand validates and the product picker edits.
                ResevreModel.tablelist = ResevreModel.reservetable;
                ResevreModel.productlist = ResevreModel.reserveproduct.ToList();
                // arrivaltime's setter first resets the reminder to one hour earlier, so the
                // stored reminder is reassigned on the next line to keep the saved value.
                arrivaltime = ResevreModel.arrivaltime;
                remindtime = ResevreModel.remindtime;
            }
            // Shows the extra type "2" row on opening when the loaded or default reservation
            // already has that type.
            if (ResevreModel.rtype == "2")
            {
                rtypevalHeight = 55;
            }
            // Only an exact 1024-pixel-wide primary screen gets the narrow layout and four areas
            // per page; any other width uses the wide layout.
            int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            if (width == 1024)
            {
                ColumnWidth = 386;
                DetailColumnWidth = 260;
                DatePickerWidth = 260;
                _tableAreaPageSize = 4;
            }
            else
            {
                DatePickerWidth = 300;
                ColumnWidth = 426;
                DetailColumnWidth = 300;
            }
        }
        /// <summary>
        /// Reloads the types with "全部" (id 0) first, counts pages by ceiling division, e.g. 13
        /// entries at 6 per page give 13 / 6 = 2 plus 1 for the remainder, so 3 pages, and shows
        /// page 1.
        /// </summary>
        public void RefreshTableTypeList()
        {
            TableTypeList = _ITableBusiness.QueryTableTypeList();
            TableTypeList.Insert(0, new t_table_typeDto { id = 0, name = "全部" });
            tableTypeTotalSize = TableTypeList.Count;
            totalTypeCount = tableTypeTotalSize / _tableTypePageSize + (tableTypeTotalSize % _tableTypePageSize > 0 ? 1 : 0);
            LoadTableTypePageData(1);
        }
        /// <summary>
        /// Rows come from TableShowClo and columns from TableShowCell; a missing or unparsable
        /// value leaves that count at 0, which sends it to the screen-based calculation.
        /// </summary>
        public void InitTablePageSize()
        {
            int realrowcount = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.tableParam.TableShowClo))
            {
                int.TryParse(CommBusiness.tableParam.TableShowClo, out realrowcount);
            }
            int realcolcount = 0;
            if (!string.IsNullOrWhiteSpace(CommBusiness.tableParam.TableShowCell))
            {
                int.TryParse(CommBusiness.tableParam.TableShowCell, out realcolcount);
            }
            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;
            // Usable grid area is the screen minus fixed margins; on 1920 x 1080 this is 1920 -
            // 588 = 1332 wide and 1080 - 222 = 858 high.
            double showwidth = width - 60 - 426 - 102;
            double showheight = height - 47 - 55 - 50 - 70;
            // With no saved layout, the counts come from 153 x 125 tiles, e.g. 858 / 125 = 6 rows
            // and 1332 / 153 = 8 columns, and are written back into tableParam; the item size
            // helpers are only updated in the else branch.
            if (realrowcount == 0 || realcolcount == 0)
            {

                realrowcount = (int)(showheight / 125);
                realcolcount = (int)(showwidth / 153);
                CommBusiness.tableParam.TableShowClo = realrowcount.ToString();
                CommBusiness.tableParam.TableShowCell = realcolcount.ToString();
                List<t_bi_parameter> list = new List<t_bi_parameter>();
                ParameterManager.paramBusiness.UpdateParameter(list);
            }
            else
            {
                // With saved counts of 8 columns and 6 rows on 1920 x 1080, each tile is (1332 -
                // 64 - 10) / 8 = 157.25 wide and (858 - 48 - 20) / 6 ≈ 131.7 high, allowing 8
                // pixels of gap per tile.
                XamlBindingHelper.TableListItemWidth = (showwidth - (realcolcount * 8) - 10) / realcolcount;
                XamlBindingHelper.TableListItemHeight = (showheight - (realrowcount * 8) - 20) / realrowcount;
            }
            // A page asks for rows times columns tables, 48 in the 6 x 8 example.
            nowPageCount = realrowcount * realcolcount;
        }
        /// <summary>
        /// Same pattern as the type list: "全部" with id 0 is inserted first, the page count is
        /// rounded up and page 1 is bound.
        /// </summary>
        public void RefreshTableAreaList()
        {
            TableAreaList = _ITableBusiness.QueryTableAreaList();
            TableAreaList.Insert(0, new t_table_areaDto { id = 0, name = "全部" });
            tableAreaTotalSize = TableAreaList.Count;
            totalAreaCount = tableAreaTotalSize / _tableAreaPageSize + (tableAreaTotalSize % _tableAreaPageSize > 0 ? 1 : 0);
            LoadTableAreaPageData(1);
        }
        /// <summary>
        /// Keeps the selection across pages: the current area is remembered in leavell, the page is
        /// sliced, and the item with the same areaid on the new page becomes current; if none
        /// matches, CurrentTableArea keeps the old object.
        /// </summary>
        void LoadTableAreaPageData(int nowPageIndex)
        {
            if (CurrentTableArea != null)
            {
                leavell = CurrentTableArea;
            }
            // Page n covers entries (n - 1) * size up to n * size - 1; with 4 per page, page 2
            // holds entries 4 to 7.
            BindTableAreaList = TableAreaList.Skip((nowPageIndex - 1) * _tableAreaPageSize).Take(_tableAreaPageSize).ToObservableCollection();
            _tableAreaPageIndex = nowPageIndex;
            if (leavell != null)
            {
                t_table_areaDto tableType = BindTableAreaList.FirstOrDefault(m => m.areaid == leavell.areaid);
                if (tableType != null)
                {
                    CurrentTableArea = tableType;
                }
            }
        }
        /// <summary>
        /// Fits as many 120-pixel type buttons as the strip allows, e.g. MainWidth 1920 leaves 1920
        /// - 698 = 1222, giving 10 per page each (1222 - 40) / 10 = 118.2 wide; a 1024 screen keeps
        /// the count but fixes the width at 102.
        /// </summary>
        public void InitTableTypePageSize()
        {
            double tableareawidth = CommViewModel.MainWidth - 60 - 426 - 102 - 50 - 50 - 10;
            int count = (int)(tableareawidth / 120);
            int width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            if (width == 1024)
            {
                TableTypeItemWidth = 102;
            }
            else
            {
                TableTypeItemWidth = (tableareawidth - (count * 4)) / count;
            }
            _tableTypePageSize = count;
        }

        //订台列表表格绑定的数据
        public void ActionSelectedTableArea()
        {
            // LoadPageData reads CurrentTableArea before starting its background task, so the
            // newly selected area is what gets queried; leavell is updated afterwards for later
            // area paging.
            LoadPageData(1);
            leavell = CurrentTableArea;
        }

        /// <summary>
        /// Type counterpart of LoadTableAreaPageData, matching items by tabletypeid to reselect the
        /// remembered type on the new page.
        /// </summary>
        void LoadTableTypePageData(int nowPageIndex)
        {
            if (CurrentTableType != null)
            {
                levell = CurrentTableType;
            }
            BindTableTypeList = TableTypeList.Skip((nowPageIndex - 1) * _tableTypePageSize).Take(_tableTypePageSize).ToObservableCollection();
            _tableTypePageIndex = nowPageIndex;
            if (levell != null)
            {
                t_table_typeDto tableType = BindTableTypeList.FirstOrDefault(m => m.tabletypeid == levell.tabletypeid);
                if (tableType != null)
                {
                    CurrentTableType = tableType;
                }
            }
        }

        public System.Windows.Input.ICommand SelectedTableTypeCommand
        {
            get
            {
                return new RelayCommand(ActionSelectedTableType);
            }
        }

        public System.Windows.Input.ICommand TablePageUpCommand
        {
            get
            {
                return new RelayCommand(ActionTablePageUp);
            }
        }

        /// <summary>
        /// Runs on a worker task and moves forward only while the current page is below
        /// totalAreaCount, so the last page never advances.
        /// </summary>
        void LoadTableAreaPageDownActionCommand()
        {
            Task.Run(() =>
            {
                if (_tableAreaPageIndex > 0 && _tableAreaPageIndex < totalAreaCount)
                {
                    int temp = _tableAreaPageIndex + 1;
                    LoadTableAreaPageData(temp);
                }
            });
        }
        /// <summary>
        /// Moves back only from page 2 or later, so page 1 stays put.
        /// </summary>
        void LoadTableAreaPageUpActionCommand()
        {
            Task.Run(() =>
            {
                if (_tableAreaPageIndex > 1)
                {
                    int temp = _tableAreaPageIndex - 1;
                    LoadTableAreaPageData(temp);
                }
            });
        }


        public System.Windows.Input.ICommand TablePageDownCommand
        {
            get
            {
                return new RelayCommand(ActionTablePageDown);
            }
        }

        /// <summary>
        /// Despite the type names, these two commands page the area strip, not the type strip.
        /// </summary>
        public System.Windows.Input.ICommand TableTypePageDownCommand
        {
            get
            {
                return new RelayCommand(LoadTableAreaPageDownActionCommand);
            }
        }

        public System.Windows.Input.ICommand TableTypePageUpCommand
        {
            get
            {
                return new RelayCommand(LoadTableAreaPageUpActionCommand);
            }
        }
        /// <summary>
        /// Reloads tables from page 1 and then remembers the chosen type in levell for later type
        /// paging.
        /// </summary>
        void ActionSelectedTableType()
        {
            LoadPageData(1);
            levell = CurrentTableType;
        }


        public System.Windows.Input.ICommand OkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Checks run in this order and stop at the first failure: the deposit must
                    // parse as a decimal (so an empty deposit is rejected), then name, phone and
                    // at least one table must be present.
                    if (!decimal.TryParse(ResevreModel.downpayment, out decimal amount))
                    {
                        CMessageBox.Show("不合法的金额", 3, "");
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(ResevreModel.name))
                    {
                        CMessageBox.Show("请输入客户名称", 3, "");
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(ResevreModel.mobile))
                    {
                        CMessageBox.Show("请输入客户电话", 3, "");
                        return;
                    }
                    if (ResevreModel.tablelist == null || ResevreModel.tablelist.Count == 0)
                    {
                        CMessageBox.Show("请选择预约餐台", 3, "");
                        return;
                    }
                    // Asks the service which existing reservations clash with these tables at the
                    // arrival time; a non-empty list is shown in ReserveMsgView and the save
                    // continues only if that dialog does not return false.
                    var result = _IApiResevreBusiness.ToTableAboutTime(arrivaltime, ResevreModel.tablelist);
                    if (result.Success)
                    {
                        var list = result.Data as List<ResevreModelDto>;
                        if (list != null && list.Count > 0)
                        {
                            ReserveMsgView reserveMsgView = new ReserveMsgView(list);
                            if (reserveMsgView.ShowDialog() == false)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        CMessageBox.Show(result.Message, 3, "");
                        return;
                    }

                    //扫码支付
                    if (string.IsNullOrWhiteSpace(ResevreModel.billid))
                    {
                        if (ResevreModel.payid == Constants.PAY_ALIPAY || ResevreModel.payid == Constants.PAY_WECHAT || ResevreModel.payid == Constants.PAY_UNIONPAY)
                        {
                            PayGetPayCodeView win = new PayGetPayCodeView(amount);
                            //切换到主窗体上展示
                            if (win.ShowDialog(this.OwnerWindow) == true)
                            {
                                PayGetPayCodeViewModel viewmodel = win.DataContext as PayGetPayCodeViewModel;
                                // 把获取到的条码存入预约信息方便反写时调用
                                ResevreModel.auth_code = viewmodel.InputCode;
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    // Init always leaves one item checked in each list, so these lookups find a
                    // value unless an edited reservation's stored value matched no radio item.
                    var targetSexItem = SexList.FirstOrDefault(i => i.IsChecked);
                    var targetTypeItem = ResevreTypeList.FirstOrDefault(i => i.IsChecked);
                    ResevreModel.sex = targetSexItem?.Value ?? ResevreModel.sex;
                    ResevreModel.rtype = targetTypeItem?.Value ?? ResevreModel.rtype;
                    // With no handler selected the name is saved as null; the handler id set for
                    // new reservations in Init is left as is.
                    ResevreModel.salename = SelectUser?.name;
                    ResevreModel.arrivaltime = arrivaltime;
                    ResevreModel.remindtime = remindtime;
                    //发送预约支付数据
                    BusinessResult item = _IApiResevreBusiness.ReserveSave(ResevreModel);
                    if (item.Success)
                    {
                        if (item.Data != null)
                        {
                            ResevreModel.billno = item.Data.ToString();
                        }
                        if (ResevrePrintFlag)
                        {
                            // Printing runs on a worker task after billno is set, so the slip
                            // includes the bill number and the success message does not wait for
                            // the printer.
                            Task.Run(PrintResevreCommand);
                        }
                        CMessageBox.Show(ConstantMessages.SaveSuccessfully, 3, "");
                        //刷新预约数据
                        Messenger.Default.Send("", ComBusinessLayer.BaseBusiness.Constants.QueryResevreMsg);
                        //返回查询表格视图
                        ResevreManageView frm = new ResevreManageView();
                        frm.Init(OwnerWindow);
                        Program.MainViewModel.ShowPage(frm);
                    }
                    else
                    {
                        CMessageBox.Show(item.Message, 3, "");
                    }
                });
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        private Action _ActionGoBack;
        public System.Windows.Input.ICommand GetBackCommand
        {
            get
            {
                return new RelayCommand(() =>
                 {
                     // Calls the caller's go-back action without saving anything.
                     _ActionGoBack();
                 });
            }
        }
        /// <summary>
        /// 选商品
        /// </summary>
        public System.Windows.Input.ICommand SelectProductCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The picker gets a deep clone of the current products, so its edits reach the
                    // reservation only when it reports success through the callback.
                    ResevreTablePosManageView resevrePosView = new ResevreTablePosManageView();
                    DelegateTableOrderSuccess newfun = () =>
                    {
                        // On success the picker's DetailList replaces productlist and the summary
                        // text becomes "已点" plus the count plus "个菜", e.g. three items give
                        // "已点3个菜".
                        ResevrePosManageViewModel viewmodel = resevrePosView.DataContext as ResevrePosManageViewModel;
                        ResevreModel.productlist = viewmodel.DetailList;
                        ResevreModel.productcount = "已点" + ResevreModel.productlist.Count.ToString() + "个菜";
                    };
                    resevrePosView.Init(this.OwnerWindow, newfun, ResevreModel.productlist.DeepClone());
                    Program.MainViewModel.ShowPage(resevrePosView);
                });
            }
        }

        public System.Windows.Input.ICommand SelectResevreTypeCommand
        {
            get
            {
                // The parameter is the type value clicked; type "2" shows the extra row at height
                // 55 and any other type hides it.
                return new RelayCommand<string>((message) =>
                {
                    if (message == "2")
                    {
                        // For a reservation not yet saved, switching type clears rtypeval; a saved
                        // reservation keeps its value either way.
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

                });
            }
        }

        public System.Windows.Input.ICommand TableStatusFilterCommand
        {
            get
            {
                return new RelayCommand<object>((message) =>
                {
                    // The command parameter is converted to an int and becomes the status filter,
                    // and the list goes back to page 1 under it.
                    SelectedTableStatus = Convert.ToInt32(message);
                    LoadPageData(1);
                });
            }
        }

        IHostTableMasterTmpBusiness _IHostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();

        IApiDepositBusiness _IApiDepositBusiness = new ApiDepositBusiness();
        volatile int _loadPageVersion;
        /// <summary>
        /// All table list loads come through here; the area filter is empty for "全部" (id 0) or when
        /// no area is selected, so those query every area.
        /// </summary>
        void LoadPageData(int nowPageIndex)
        {
            pageIndex = nowPageIndex;
            int version = ++_loadPageVersion;
            string inputCode = InputCode;
            string status = SelectedTableStatus.ToString();
            string areaid = "";
            if (CurrentTableArea != null && CurrentTableArea.id != 0)
            {
                areaid = CurrentTableArea.areaid;
            }
            Task.Run(() =>
            {
                // The query runs on a worker thread using the current quick code, page size, page
                // index and status filter; on failure or no data it returns and leaves the shown
                // list unchanged.
                var res = _IHostTableMasterTmpBusiness.GetTableInfoList(areaid, inputCode, nowPageCount, nowPageIndex, status, 1);
                if (!res.Success || res.Data == null)
                {
                    return;
                }
                MasterTableListDto result = res.Data as MasterTableListDto;
                // Totals and page count are only refreshed for page 1, so later pages rely on the
                // figures from the last first-page load.
                if (nowPageIndex == 1 && version == _loadPageVersion)
                {
                    TableCount = 0;
                    TableCount = result.total;
                    totalCount = 0;
                    totalCount = result.pages;
                }
                //安全的
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (version != _loadPageVersion)
                    {
                        return;
                    }

                    BindTableList.Clear();
                    BindTableList = result.tableMasterTmpList;

                    foreach (tableMasterTmpDto resultDatum in BindTableList)
                    {
                        if (resultDatum.tmp != null)
                        {
                            resultDatum.tmp.tablestatus = resultDatum.tmp.tablestatus;
                        }
                    }
                }));
                // Status counts are taken from the page-1 result, and CalcStatus0Count is given
                // the total table count from the same result.
                if (nowPageIndex == 1 && version == _loadPageVersion)
                {
                    TableStatusCountDto = result.tableStatusCountDto;
                    TableStatusCountDto.CalcStatus0Count(TableCount);
                }
            });
        }

        /// <summary>
        /// Steps back one page only from page 2 or later.
        /// </summary>
        public void ActionTablePageUp()
        {
            if (pageIndex > 1)
            {
                int temp = pageIndex - 1;
                LoadPageData(temp);
            }
        }
        /// <summary>
        /// Steps forward only while below the page count from the last page-1 load, e.g. with 3
        /// pages, page 3 stays put.
        /// </summary>
        public void ActionTablePageDown()
        {
            if (pageIndex > 0 && pageIndex < totalCount)
            {
                int temp = pageIndex + 1;
                LoadPageData(temp);
            }
        }

        /// <summary>
        /// Fixed-area sizing with 153 x 125 tiles, e.g. 792 x 500 gives 5 columns and 4 rows, so 20
        /// tables per page.
        /// </summary>
        public void InitTablePageSize(double width, double height)
        {
            double tablewidth = 153;
            double tableheight = 125;

            int realcolcount = (int)(width / tablewidth);
            int realrowcount = (int)(height / tableheight);
            nowPageCount = realrowcount * realcolcount;
        }


        private bool _isinit;

        public bool isinit
        {
            get { return _isinit; }
            set { _isinit = value; }
        }

        #region //预约小票打印
        /// <summary>
        /// 预约小票打印
        /// </summary>
        void PrintResevreCommand()
        {
            // The reservation, including any billno set by the save, is the only replacement
            // object passed to the print layer.
            Object[] replaceList = new Object[] { ResevreModel };
            BusinessResult item = _IPrnModelBusiness.PrintAllTicketInfo(null, 11, null, null, replaceList, 0);
            // A failed print only writes the message to the log file; the user is not told.
            if (!item.Success)
            {
                Log4NetService.NotesToFile("预约小票打印失败先到异常信息：" + item.Message);
            }
        }
        #endregion
    }
}
