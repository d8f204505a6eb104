/*
 * Backs a reservation management screen: it lists reservations for one day picked from a seven-day
 * strip, filtered by status and a condition string and paged by PageSize, and it loads the full
 * detail of the selected reservation. Choosing a day or status runs QueryResevre, which fills
 * ResevreList and selects its first entry; that selection's setter calls GetResevreInfo, which
 * fills ResevreModelDetail and sets the YDD/WDD visibilities from its status. ArrivalTime and
 * SelectDateTime keep each other in step, and ArrivalTime rebuilds the strip through InitDate when
 * a date falls outside it. allowQueryFlag lets Reset change several filters while running only one
 * query. The add/edit, cancel, open-table and print commands act on the selected reservation or
 * its loaded detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using System.Windows;
using SeviceLayer;
using Models.DtoModels;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using StyleCommon.CommControls.CMessageBox;
using System.Data;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using SeviceLayer.ApiHelpers;
using Newtonsoft.Json;
using AutoMapper;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using DravaTro.ViewModelHelper;
using DravaTro.View.ReserveManage;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using Models.PrintModels;

namespace DravaTro.ViewModel.ResevreManage
{
    public class ResevreManageViewModel : BaseViewModel
    {
        /// <summary>
        /// resevreInterface handles every reservation list, detail, cancel and open call below;
        /// saleOpe and masterOpe read and change table state while opening tables; prnBus prints
        /// the reservation ticket.
        /// </summary>
        IApiResevreBusiness resevreInterface = new ApiResevreBusiness();
        IApiSaleMasterTmpBusiness apiSaleBusiness = new ApiSaleMasterTmpBusiness();
        IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        IApiProductWarnBusiness iApiProductWarnBusiness = new ApiProductWarnBusiness();
        IHostTableMasterTmpBusiness masterOpe = new HostTableMasterTmpBusiness();
        IHostProductWarnTmpBusiness productWarnTmpOpe = new HostProductWarnTmpBusiness();
        IPrnModelBusiness prnBus = new PrnModelBusiness();
        ISaleMasterTmpBusiness saleOpe = new SaleMasterTmpBusiness();
        /// <summary>
        /// 预订信息
        /// </summary>
        private ObservableCollection<ResevreModelDto> resevreList = new ObservableCollection<ResevreModelDto>();
        private ObservableCollection<DateTimeDto> dateTimeList = new ObservableCollection<DateTimeDto>();
        private ResevreModelDto selectResevre;
        private ResevreModelDto resevreModelDetail;
        private DateTimeDto selectDateTime;

        /// <summary>
        /// 0表示未处理
        /// 1表示已确认
        /// 2表示已开台，3表示已取消
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>()
        {
            {"" ,"全部" },
            {"0" ,"未处理" },
            {"1" ,"已确认" },
            {"2" ,"已开台" },
        };

        private string selectStatus = "";

        private string strCond = "";

        /// <summary>
        /// Raised to 10 by InitPage when the primary screen is exactly 1080 pixels high.
        /// </summary>
        private int pageSize = 5;

        /// <summary>
        /// One-based page index, set back to 1 whenever the day, status or condition changes.
        /// </summary>
        public int m_CurrentPage = 1;

        public Visibility m_YDDVisibility = Visibility.Visible;

        public Visibility m_WDDVisibility = Visibility.Visible;

        public DateTime m_ArrivalTime;

        /// <summary>
        /// Total page count reported by the last successful query in Data2; the page-down command
        /// stops at it.
        /// </summary>
        private int pages = 0;

        /// <summary>
        /// When false, the SelectStatus and SelectDateTime setters skip their automatic query, so
        /// ResetCommandExc can change several filters and then query once.
        /// </summary>
        private bool allowQueryFlag = true;


        public ObservableCollection<ResevreModelDto> ResevreList
        {
            get { return resevreList; }
            set
            {
                resevreList = value;
                RaisePropertyChanged(() => ResevreList);
            }
        }

        /// <summary>
        /// The detail is loaded before the change is raised, so listeners of SelectResevre already
        /// see the new ResevreModelDetail; setting null leaves the old detail in place, which is
        /// why QueryResevre clears it itself.
        /// </summary>
        public ResevreModelDto SelectResevre
        {
            get { return selectResevre; }
            set
            {
                selectResevre = value;
                if (value != null)
                {
                    GetResevreInfo(value.billid);
                }

                RaisePropertyChanged(() => SelectResevre);
            }
        }

        public ResevreModelDto ResevreModelDetail
        {
            get { return resevreModelDetail; }
            set
            {
                resevreModelDetail = value;
                RaisePropertyChanged(() => ResevreModelDetail);
            }
        }

        public ObservableCollection<DateTimeDto> DateTimeList
        {
            get { return dateTimeList; }
            set
            {
                dateTimeList = value;
                RaisePropertyChanged(() => DateTimeList);
            }
        }

        public Dictionary<string, string> StatusList
        {
            get { return m_StatusList; }
            set
            {
                m_StatusList = value;
                RaisePropertyChanged("StatusList");
            }
        }

        public string SelectStatus
        {
            get
            {
                return selectStatus;
            }

            set
            {
                selectStatus = value;
                // Resetting to page 1 before querying keeps a new filter from starting on a page
                // that may no longer exist.
                CurrentPage = 1;
                if (allowQueryFlag)
                {
                    QueryResevre();
                }
                RaisePropertyChanged("SelectStatus");
            }
        }

        public string Cond
        {
            get { return strCond; }
            // Unlike the status and day setters this one does not query; the new text is used by
            // the next query from a command.
            set
            {
                strCond = value;
                CurrentPage = 1;
                RaisePropertyChanged("Cond");
            }
        }

        public DateTimeDto SelectDateTime
        {
            get { return selectDateTime; }
            set
            {
                selectDateTime = value;
                CurrentPage = 1;
                if (value != null)
                {
                    // Setting ArrivalTime finds this same item in the strip and matches it, so it
                    // does not set SelectDateTime again and does not loop.
                    ArrivalTime = value.DataDateTime;
                }
                if (allowQueryFlag && value != null)
                {
                    QueryResevre();
                }
                RaisePropertyChanged("SelectDateTime");
            }
        }

        /// <summary>
        /// PageSize, CurrentPage and Pages raise no change notification, so bindings to them
        /// refresh only when something else is raised.
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public int CurrentPage
        {
            get { return m_CurrentPage; }
            set { m_CurrentPage = value; }
        }

        public Visibility YDDVisibility
        {
            get { return m_YDDVisibility; }
            set
            {
                m_YDDVisibility = value;
                RaisePropertyChanged("YDDVisibility");
            }
        }

        public Visibility WDDVisibility
        {
            get { return m_WDDVisibility; }
            set
            {
                m_WDDVisibility = value;
                RaisePropertyChanged("WDDVisibility");
            }
        }


        public DateTime ArrivalTime
        {
            get { return m_ArrivalTime; }
            // Setting this picks the matching day in the strip, or rebuilds the strip starting at
            // the new date. The call chain ends because SelectDateTime then already holds an item
            // with the same date.
            set
            {
                m_ArrivalTime = value;
                DateTimeDto dateTimeDto = DateTimeList.FirstOrDefault(i => i.DataDateTime == value);
                if (dateTimeDto != null)
                {
                    if (SelectDateTime == null || SelectDateTime.DataDateTime != value)
                    {
                        SelectDateTime = dateTimeDto;
                    }
                }
                else
                {
                    InitDate(value);
                }
                RaisePropertyChanged("ArrivalTime");
            }
        }

        public int Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        /// <summary>
        /// Each command getter builds a new RelayCommand on every read.
        /// </summary>
        public ICommand UpdateResevreCommand
        {
            get
            {
                return new RelayCommand<string>(UpdateResevreCommandExc);
            }
        }
        public ICommand QueryResevreCommand
        {
            get { return new RelayCommand(QueryResevreCommandExc); }
        }

        public ICommand DateTimePageUpCommand
        {
            get
            {
                return new RelayCommand(DateTimePageUpCommandExc);
            }
        }

        public ICommand DateTimePageDownCommand
        {
            get
            {
                return new RelayCommand(DateTimePageDownCommandExc);
            }
        }

        public ICommand ResetCommand
        {
            get { return new RelayCommand(ResetCommandExc); }
        }

        public ICommand ResevrePageUpCommand
        {
            get
            {
                return new RelayCommand(ResevrePageUpCommandExc);
            }
        }

        public ICommand ResevrePageDownCommand
        {
            get
            {
                return new RelayCommand(ResevrePageDownCommandExc);
            }
        }
        public ICommand CancelResevreCommand
        {
            get
            {
                return new RelayCommand(CancelResevreCommandExc);
            }
        }

        public ICommand OpenTableCommand
        {
            get
            {
                return new RelayCommand(OpenTableCommandExc);
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                return new RelayCommand(PrintCommandExc);
            }
        }

        public ICommand SelectedDateCommand
        {
            get { return new RelayCommand<DateTimeDto>(SelectedDateCommandExc); }
        }

        public ResevreManageViewModel()
        {
            InitPage();
        }

        /// <summary>
        /// Runs from the constructor and from Reset; through InitDate and the SelectDateTime setter
        /// it queries today's reservations when allowQueryFlag is true.
        /// </summary>
        private void InitPage()
        {
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height == 1080)
            {
                PageSize = 10;
            }
            InitDate(System.DateTime.Today);
        }

        /// <summary>
        /// Builds seven consecutive days starting at dateTime, with index 0 as dateTime itself and
        /// index 6 as six days later, selects the first, and syncs ArrivalTime to it.
        /// </summary>
        public void InitDate(System.DateTime dateTime)
        {
            DateTimeList.Clear();
            for (int i = 0; i < 7; i++)
            {
                DateTimeList.Add(new DateTimeDto()
                {
                    DataDateTime = dateTime.AddDays(i)
                });
            }
            SelectDateTime = DateTimeList.FirstOrDefault();
            ArrivalTime = SelectDateTime.DataDateTime;
        }

        private void SelectedDateCommandExc(DateTimeDto obj)
        {

        }

        /// <summary>
        /// Reads from SelectDateTime, so it needs a selected day. For a selected day D it sends D
        /// 00:00:00 to D 23:59:59; the end string always carries the literal 23:59:59 of the same
        /// calendar day. On failure the list, page count and selection keep their old values.
        /// </summary>
        public void QueryResevre()
        {
            string startDate = SelectDateTime.DataDateTime.ToString("yyyy-MM-dd 00:00:00");
            string endDate = SelectDateTime.DataDateTime.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd 23:59:59");
            BusinessResult paramResult = resevreInterface.GetReserveList(Cond, SelectStatus, startDate, endDate, CurrentPage, PageSize);
            if (paramResult.Success)
            {
                // If Data is not an ObservableCollection of ResevreModelDto, the cast gives null
                // and the else branch clears the selection and detail.
                ResevreList = paramResult.Data as ObservableCollection<ResevreModelDto>;
                // Convert.ToInt32 turns a null Data2 into 0, and page-down then stays on page 1.
                Pages = Convert.ToInt32(paramResult.Data2);
                if (ResevreList != null && ResevreList.Count > 0)
                {
                    // Selecting the first row loads its detail through the SelectResevre setter.
                    SelectResevre = ResevreList.FirstOrDefault();
                }
                else
                {
                    SelectResevre = null;
                    ResevreModelDetail = null;
                }
            }
        }

        private void UpdateResevreCommandExc(String type)
        {
            // "add" opens an empty editor. Any other value edits the loaded detail, and that path
            // checks its own permission key.
            if (type == "add")
            {
                if (!UserAuthManageHelper.CheckMenuAuth("guest_reserve_manage_edit", OwnerWindow))
                {
                    return;
                }
                UpdateResevreView updateResevreView = new UpdateResevreView(null);
                Program.MainViewModel.ShowPage(updateResevreView);
            }
            else
            {
                if (!UserAuthManageHelper.CheckMenuAuth("guest_reserve_manage_eidt", OwnerWindow))
                {
                    return;
                }

                if (SelectResevre == null)
                {
                    CMessageBox.Show("请选择要修改的预订记录");
                    return;
                }
                // The editor gets ResevreModelDetail, the full record loaded for the selection,
                // not the list row.
                UpdateResevreView updateResevreView = new UpdateResevreView(ResevreModelDetail);
                Program.MainViewModel.ShowPage(updateResevreView);
            }
        }

        /// <summary>
        /// 查询预订信息
        /// </summary>
        private void QueryResevreCommandExc()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("guest_reserve_manage_query", OwnerWindow))
            {
                return;
            }
            QueryResevre();
        }

        /// <summary>
        /// Moves each day in the strip back by one in place. The selected item moves with it, so
        /// ArrivalTime finds it already selected and does not query. The explicit query below then
        /// loads page 1 of the shifted day.
        /// </summary>
        private void DateTimePageUpCommandExc()
        {
            foreach (DateTimeDto item in DateTimeList)
            {
                item.DataDateTime = item.DataDateTime.AddDays(-1);
            }
            CurrentPage = 1;
            ArrivalTime = SelectDateTime.DataDateTime;
            QueryResevre();
        }

        /// <summary>
        /// Same as page up, with each day moved forward by one.
        /// </summary>
        private void DateTimePageDownCommandExc()
        {
            foreach (DateTimeDto item in DateTimeList)
            {
                item.DataDateTime = item.DataDateTime.AddDays(1);
            }
            CurrentPage = 1;
            ArrivalTime = SelectDateTime.DataDateTime;
            QueryResevre();
        }

        private void ResetCommandExc()
        {
            // Turning off automatic queries makes the status change and InitPage run no query, so
            // only the explicit QueryResevre below hits the service before the flag is turned back
            // on.
            allowQueryFlag = false;
            Cond = "";
            SelectStatus = "";
            CurrentPage = 1;
            DateTimeList.Clear();
            InitPage();
            QueryResevre();
            allowQueryFlag = true;
        }

        private void ResevrePageDownCommandExc()
        {
            // Also returns when Pages is 0 after an empty result, since CurrentPage is then 1.
            if (CurrentPage >= Pages)
            {
                return;
            }
            CurrentPage++;
            QueryResevre();
        }

        private void ResevrePageUpCommandExc()
        {
            if (CurrentPage <= 1)
            {
                return;
            }
            CurrentPage--;
            QueryResevre();
        }


        /// <summary>
        /// The reservation is cancelled only after the confirmation dialog returns true. A success
        /// refreshes this list and sends QueryResevreMsg with an empty payload so that other
        /// subscribers can refresh too.
        /// </summary>
        private void CancelResevreCommandExc()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("guest_reserve_manage_cancel", OwnerWindow))
            {
                return;
            }
            if (SelectResevre == null)
            {
                CMessageBox.Show("请选择要取消的预订记录");
                return;
            }
            CancelResevreView view = new CancelResevreView(SelectResevre);
            bool? dlgResult = view.ShowDialog(OwnerWindow);
            if (dlgResult == true)
            {
                BusinessResult businessResult = resevreInterface.CancelReserve(SelectResevre.billid);
                if (businessResult.Success)
                {
                    CMessageBox.Show("处理成功");
                    QueryResevre();
                    Messenger.Default.Send("", Constants.QueryResevreMsg);
                }
                else
                {
                    CMessageBox.Show(businessResult.Message);
                }
            }
        }

        /// <summary>
        /// 查询预订信息
        /// </summary>
        public void GetResevreInfo(string billid)
        {
            BusinessResult paramResult = resevreInterface.GetReserveInfo(billid);
            if (paramResult.Success)
            {
                ResevreModelDetail = paramResult.Data as ResevreModelDto;
            }
            else
            {
                CMessageBox.Show(paramResult.Message);
                Log4NetService.NotesToFile(paramResult.Message);
                return;
            }
            switch (ResevreModelDetail.status)
            {
                case (int)EnumResevreStatus.未处理:
                    WDDVisibility = Visibility.Visible;
                    YDDVisibility = Visibility.Visible;
                    break;
                case (int)EnumResevreStatus.已确认:
                    WDDVisibility = Visibility.Collapsed;
                    YDDVisibility = Visibility.Visible;
                    break;
                case (int)EnumResevreStatus.已开台:
                    WDDVisibility = Visibility.Collapsed;
                    YDDVisibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Opening works in two passes over the reserved tables. The first pass only checks, so if
        /// any table is found in a non-Free state nothing has been opened yet. The second pass
        /// opens each table as an Appointment with the reserved dishes.
        /// </summary>
        private void OpenTableCommandExc()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("guest_reserve_manage_open_table", OwnerWindow))
            {
                return;
            }
            if (ResevreModelDetail == null)
            {
                CMessageBox.Show("请选择要开台的预订记录");
                return;
            }
            foreach (var item in ResevreModelDetail.reservetable)
            {
                var saleMasterTmpDto = saleOpe.GetSaleMasterTmpDtoByTableID(item.tableid);
                if (saleMasterTmpDto != null && saleMasterTmpDto.tablestatus != EnumTableStatus.Free)
                {
                    CMessageBox.Show("台位 -- " + saleMasterTmpDto.tablename + " -- 已被使用");
                    return;
                }
            }


            foreach (var item in ResevreModelDetail.reservetable)
            {
                // Party size comes from the reservation's person text, with 1 used when it is
                // blank.
                item.tmp.personnum = string.IsNullOrWhiteSpace(ResevreModelDetail.person) ? 1 : int.Parse(ResevreModelDetail.person);
                item.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                item.tmp.tablecode = item.code;
                item.tmp.machno = CommBusiness.MachNo;
                Log4NetService.NotesToFile("开台" + item.name + "开始");
                if (ResevreModelDetail.reserveproduct != null && ResevreModelDetail.reserveproduct.Count > 0)
                {
                    // The same product objects are stamped again on each table pass, so each
                    // table's open call gets the full product list carrying that table's new sale
                    // id, bill number and row id.
                    foreach (var proItem in ResevreModelDetail.reserveproduct)
                    {
                        proItem.saleid = item.tmp.saleid;
                        proItem.billno = CommBusiness.GetCurrentBillNo();
                        proItem.onlyid = CommBusiness.GetPrimaryID();
                    }
                }

                if (ResevreModelDetail.reserveproduct != null)
                {
                    saleOpe.MasterCalc(item, ResevreModelDetail.reserveproduct.ToList());
                }

                BusinessResult businessResult = masterOpe.TableOpeFullOrderDishes(item, ResevreModelDetail.reserveproduct?.ToList(), EnumTableStatus.Appointment);

                // The first failure stops the method before later tables, the union and the server
                // OpenTable call.
                if (!businessResult.Success)
                {
                    StyleCommon.CommControls.CMessageBox.CMessageBox.Show(businessResult.Message);
                    return;
                }
                Log4NetService.NotesToFile("开台" + item.name + "结束");
                // Only products with id 0 are passed to the warning check, and a failed check
                // stops here as well.
                if (ResevreModelDetail.reserveproduct != null && !PosManageHelper.CheckProductWarn(ResevreModelDetail.reserveproduct.Where(c => c.id == 0).ToList()).Success)
                {
                    return;
                }
            }
            // The first reserved table becomes the main table and every other reserved table is
            // joined to it.
            if (ResevreModelDetail.reservetable.Count > 0)
            {
                var mainTable = ResevreModelDetail.reservetable.FirstOrDefault();
                var descTable = ResevreModelDetail.reservetable.Where(i => i.tableid != mainTable.tableid).ToList();
                masterOpe.TableUnion(mainTable.tableid, descTable, new List<tableMasterTmpDto>());
            }
            // A failed OpenTable only shows its message; the broadcast and the switch to the table
            // page below still run.
            BusinessResult openResult = resevreInterface.OpenTable(ResevreModelDetail.billid);
            if (!openResult.Success)
            {
                CMessageBox.Show(openResult.Message);
            }
            Messenger.Default.Send("", Constants.QueryResevreMsg);
            Program.MainViewModel.SelectIndex = 1;
            if (MsgBusiness.UpdateTableAction != null)
            {
                MsgBusiness.UpdateTableAction();
            }
            Program.MainViewModel.ShowPage(Program.MainViewModel.TableManageView);
        }

        /// <summary>
        /// 预订单打印
        /// </summary>
        private void PrintCommandExc()
        {
            if (!UserAuthManageHelper.CheckMenuAuth("guest_reserve_manage_print", OwnerWindow))
            {
                return;
            }
            // The detail is wrapped as the only element of the argument array that
            // PrintAllTicketInfo receives for the ReserveOrder ticket type.
            object[] ob = new object[]
            {
                ResevreModelDetail
            }; 
            BusinessResult businessResult = prnBus.PrintAllTicketInfo((int)EnumPrnOrderType.ReserveOrder, null, null, ob,0);
            if (!businessResult.Success)
            {
                CMessageBox.Show("打印失败" + businessResult.Message);
            }
        }
    }
}
