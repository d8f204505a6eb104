/*
 * Runs the reservation management screen. It keeps a strip of seven selectable days, a status
 * filter and a search condition, and loads one page of reservations for the chosen day from the
 * reservation service. Selecting a row fetches the full reservation and decides which action
 * buttons show. Add, edit, cancel, open and print each check a menu permission first. Opening a
 * reservation checks that every table is idle, then opens each table with the pre-ordered dishes,
 * prints kitchen tickets, books the down payment once, joins the tables under the first one and
 * switches to the table screen. The date, status and selection setters call each other and the
 * query, and the firstLoad flag controls when they query.
 */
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
using Models.DtoModels;
using Models.PrintModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using ViewModelLayer.ViewModel;
using System.Windows.Forms;

namespace DravaTro.ViewModel.ResevreManage
{
    /// <summary>
    /// 预订管理
    /// </summary>
    public class ResevreManageViewModel : BaseViewModel
    {
        #region 变量定义
        IApiResevreBusiness resevreBusiness = new ApiResevreBusiness();
        IApiSaleMasterTmpBusiness saleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();
        IProductWarnBusiness productWarnBusiness = new ProductWarnBusiness();
        IApiProductWarnBusiness apiProductWarnBusiness = new ApiProductWarnBusiness();
        IHostTableMasterTmpBusiness hostTableMasterTmpBusiness = new HostTableMasterTmpBusiness();
        IHostProductWarnTmpBusiness hostproductWarnTmpBusiness = new HostProductWarnTmpBusiness();
        IPrnModelBusiness prnModelBusiness = new PrnModelBusiness();
        ISaleMasterTmpBusiness saleMasterTmpBusiness1 = new SaleMasterTmpBusiness();
        ISaleDetailTmpBusiness saleDetailTmpBusiness = new SaleDetailTmpBusiness();
        IPrintService printService = new PrintService();
        ObservableCollection<ResevreModelDto> m_ResevreList = new ObservableCollection<ResevreModelDto>();
        ResevreModelDto selectResevre;
        ResevreModelDto m_resevreModelDetail;
        ObservableCollection<DateTimeDto> m_DateTimeList = new ObservableCollection<DateTimeDto>();
        DateTimeDto m_selectDateTime;
        /// <summary>
        /// Status filter choices, keyed by the code sent to the reservation query. The empty key is
        /// labelled as no restriction and is also the starting value of SelectStatus.
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string>
        {
            { "", "不限" },
            { Constants.ResevreStatusYDWDH, "已订未到店"},
            { Constants.ResevreStatusYDYDH, "已订已到店"},
            { Constants.ResevreStatusQXYD, "取消预订"}
        };
        string m_SelectStatus = "";
        string m_Cond = "";
        /// <summary>
        /// Rows per page. Init raises it to 10 only when the primary screen is exactly 1080 pixels
        /// tall; every other height keeps 5.
        /// </summary>
        int m_PageSize = 5;
        /// <summary>
        /// One-based page number sent to the query. The paging commands keep it between 1 and
        /// Pages, and Reset puts it back to 1.
        /// </summary>
        public int m_CurrentPage = 1;
        public Visibility m_YDDVisibility;
        public Visibility m_WDDVisibility;
        public DateTime m_ArrivalTime;
        /// <summary>
        /// Init sets both column widths to 0 on screens 1024 pixels wide or narrower.
        /// </summary>
        public int m_Column1Width = 10;
        public int m_Column2Width = 426;
        public bool m_ResevreDetailIsOpen;
        /// <summary>
        /// Page count taken from Data2 of the last successful query; ResevrePageDown stops once
        /// CurrentPage reaches it.
        /// </summary>
        int m_Pages;
        /// <summary>
        /// While true, changing SelectStatus or SelectDateTime runs a query at once. Reset clears
        /// it while it rebuilds the filters, so only one query runs.
        /// </summary>
        bool firstLoad = true;
        IApiDepositBusiness depositBusiness = new ApiDepositBusiness();
        IPayBusiness payBusiness = new PayBusiness();
        #endregion

        #region 属性
        public ObservableCollection<ResevreModelDto> ResevreList
        {
            get
            {
                return m_ResevreList;
            }
            set
            {
                m_ResevreList = value;
                RaisePropertyChanged(() => ResevreList);
            }
        }

        public ResevreModelDto SelectResevre
        {
            get
            {
                return selectResevre;
            }
            set
            {
                // Every non-null selection fetches the full detail from the service. Because each
                // query selects its first row, each query also makes one detail call.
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
            get
            {
                return m_resevreModelDetail;
            }
            set
            {
                m_resevreModelDetail = value;
                RaisePropertyChanged(() => ResevreModelDetail);
            }
        }

        public ObservableCollection<DateTimeDto> DateTimeList
        {
            get
            {
                return m_DateTimeList;
            }
            set
            {
                m_DateTimeList = value;
                RaisePropertyChanged(() => DateTimeList);
            }
        }

        public Dictionary<string, string> StatusList
        {
            get
            {
                return m_StatusList;
            }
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
                return m_SelectStatus;
            }
            set
            {
                m_SelectStatus = value;
                // Queries only while firstLoad is true. Reset sets this property while the flag is
                // false, so no query runs then.
                if (firstLoad)
                {
                    CurrentPage = 1;
                    QueryResevre();
                }
                RaisePropertyChanged("SelectStatus");
            }
        }

        public string Cond
        {
            get
            {
                return m_Cond;
            }
            set
            {
                m_Cond = value;
                CurrentPage = 1;
                RaisePropertyChanged("Cond");
            }
        }

        public DateTimeDto SelectDateTime
        {
            get
            {
                return m_selectDateTime;
            }
            set
            {
                m_selectDateTime = value;
                if (value != null)
                {
                    // Moves ArrivalTime to the chosen day. That day is already in the strip and
                    // already selected, so the ArrivalTime setter does not assign SelectDateTime
                    // again, and the mutual calls stop here.
                    ArrivalTime = value.DataDateTime;
                }
                // A null selection neither moves ArrivalTime nor queries.
                if (firstLoad && value != null)
                {
                    CurrentPage = 1;
                    QueryResevre();
                }
                RaisePropertyChanged("SelectDateTime");
            }
        }

        public int PageSize
        {
            get
            {
                return m_PageSize;
            }
            set
            {
                m_PageSize = value;
            }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return m_CurrentPage;
            }
            set
            {
                m_CurrentPage = value;
            }
        }

        public Visibility YDDVisibility
        {
            get
            {
                return m_YDDVisibility;
            }
            set
            {
                m_YDDVisibility = value;
                RaisePropertyChanged("YDDVisibility");
            }
        }
        public Visibility WDDVisibility
        {
            get
            {
                return m_WDDVisibility;
            }
            set
            {
                m_WDDVisibility = value;
                RaisePropertyChanged("WDDVisibility");
            }
        }

        public DateTime ArrivalTime
        {
            get
            {
                return m_ArrivalTime;
            }
            set
            {
                // Picking a day inside the strip selects that entry; picking one outside rebuilds
                // the strip to start on it. For example, with the strip covering D to D+6, picking
                // D+3 selects the fourth entry, while picking D+10 makes a new strip D+10 to D+16.
                var time = value;
                m_ArrivalTime = time;
                var date = DateTimeList.FirstOrDefault(i => i.DataDateTime == time);
                if (date != null)
                {
                    // This comparison breaks the loop SelectDateTime → ArrivalTime →
                    // SelectDateTime: once the entry is selected, it is not reassigned.
                    if (SelectDateTime == null || SelectDateTime.DataDateTime != time)
                    {
                        SelectDateTime = date;
                    }
                }
                else
                {
                    // InitDate sets SelectDateTime and ArrivalTime again. The second time, the day
                    // is found in the new strip, so the recursion ends there.
                    InitDate(time);
                }
                
                RaisePropertyChanged("ArrivalTime");
            }
        }

        public int Column1Width
        {
            get
            {
                return m_Column1Width;
            }
            set
            {
                m_Column1Width = value;
                RaisePropertyChanged("Column1Width");
            }
        }

        public int Column2Width
        {
            get
            {
                return m_Column2Width;
            }
            set
            {
                m_Column2Width = value;
                RaisePropertyChanged("Column2Width");
            }
        }

        public bool ResevreDetailIsOpen
        {
            get
            {
                return m_ResevreDetailIsOpen;
            }
            set
            {
                m_ResevreDetailIsOpen = value;
                RaisePropertyChanged("ResevreDetailIsOpen");
            }
        }

        public int Pages
        {
            get
            {
                return m_Pages;
            }
            set
            {
                m_Pages = value;
            }
        }
        #endregion

        #region 构造
        public ResevreManageViewModel()
        {
            // firstLoad starts as true, so the date selection made inside Init already runs the
            // first query.
            Init();
        }

        void Init()
        {
            //1024*600
            if(Screen.PrimaryScreen.Bounds.Height == 1080)
            {
                PageSize = 10;
            }
            if (Screen.PrimaryScreen.Bounds.Width <= 1024)
            {
                Column1Width = 0;
                Column2Width = 0;
            }
           
            //申请7天数据
            InitDate(DateTime.Today);
        }

        /// <summary>
        /// Replaces the strip with seven consecutive days starting at dateTime and selects the
        /// first. For example, a start at day D gives D through D+6. The selection queries while
        /// firstLoad is true.
        /// </summary>
        public void InitDate(DateTime dateTime)
        {
            DateTimeList.Clear();
            for (int i = 0; i < 7; i++)
            {
                DateTimeList.Add(new DateTimeDto
                {
                    DataDateTime = dateTime.AddDays(i)
                });
            }
            SelectDateTime = DateTimeList.FirstOrDefault();
            // SelectDateTime has already pushed this same day into ArrivalTime, so this assignment
            // finds the entry already selected and only raises the change again.
            ArrivalTime = SelectDateTime.DataDateTime;
        }
        #endregion

        #region 方法
        private void SelectedDate(DateTimeDto obj)
        {
        }

        /// <summary>
        /// 查询预订
        /// </summary>
        public void QueryResevre()
        {
            // The window covers the selected day. The start is the date alone, and the end is one
            // second before the next midnight, so a day held at 00:00:00 ends at 23:59:59 on the
            // same day.
            var startDate = SelectDateTime.DataDateTime.ToString("yyyy-MM-dd");
            var endDate = SelectDateTime.DataDateTime.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
            // The condition, status, page number and page size all go to the service. A successful
            // result replaces the whole list, and a failed one leaves it as it was.
            var businessResult = resevreBusiness.GetReserveList(Cond, SelectStatus, startDate, endDate, CurrentPage, PageSize);
            if (businessResult.Success)
            {
                ResevreList = businessResult.Data as ObservableCollection<ResevreModelDto>;
                // Data2 carries the page count. Convert.ToInt32 turns a null into 0.
                Pages = Convert.ToInt32(businessResult.Data2);
                if (ResevreList != null && ResevreList.Count > 0)
                {
                    // Selecting the first row loads its detail through the SelectResevre setter.
                    // An empty page clears the selection and the detail.
                    SelectResevre = ResevreList.FirstOrDefault();
                }
                else
                {
                    SelectResevre = null;
                    ResevreModelDetail = null;
                }
            }
        }

        private void UpdateResevre(string para)
        {
            // The command parameter chooses the path. A value equal to ADDHYYD opens a blank form
            // under the add permission, and any other value is treated as an edit under the update
            // permission.
            if (para == Constants.ADDHYYD)
            {
                if (!UserAuthManageHelper.CheckMenuAuth(Constants.RESERVEMANAGIDAD, OwnerWindow))
                {
                    return;
                }
                var updateResevreView = new View.ReserveManage.UpdateResevreView(null);
                Program.MainViewModel.ShowPage(updateResevreView);
            }
            else
            {
                if (!UserAuthManageHelper.CheckMenuAuth(Constants.RESERVEMANAGIDUPD, OwnerWindow))
                {
                    return;
                }
                if (SelectResevre == null)
                {
                    CMessageBox.Show(Constants.PLEASESELECTONE, 3);
                    return;
                }
                // The edit form receives the fully loaded detail, not the list row.
                var updateResevreView = new View.ReserveManage.UpdateResevreView(ResevreModelDetail);
                Program.MainViewModel.ShowPage(updateResevreView);
            }
        }

        private void QueryResevreWithAuth()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Constants.RESERVEMANAGIDQRY, OwnerWindow))
            {
                return;
            }
            QueryResevre();
        }

        private void DateTimePageUp()
        {
            // Shifts every day in the strip back one day in place and keeps the same selected
            // entry, so the selected day moves one day earlier too. The SelectDateTime setter does
            // not fire, so the explicit query below is the only one.
            foreach (var item in DateTimeList)
            {
                item.DataDateTime = item.DataDateTime.AddDays(-1);
            }
            CurrentPage = 1;
            ArrivalTime = SelectDateTime.DataDateTime;
            QueryResevre();
        }

        private void DateTimePageDown()
        {
            // Same as page-up, one day forward.
            foreach (var item in DateTimeList)
            {
                item.DataDateTime = item.DataDateTime.AddDays(1);
            }
            CurrentPage = 1;
            ArrivalTime = SelectDateTime.DataDateTime;
            QueryResevre();
        }
        private void Reset()
        {
            // Clearing firstLoad makes the setters skip their queries while the defaults are
            // restored: empty condition, no status, page 1 and a strip starting today. Exactly one
            // query then runs before the flag is set again.
            firstLoad = false;
            Cond = "";
            SelectStatus = "";
            CurrentPage = 1;
            DateTimeList.Clear();
            Init();
            QueryResevre();
            firstLoad = true;
        }

        private void ResevrePageDown()
        {
            // Stops on the last page. When Pages is 0, page 1 also stops, because 1 >= 0.
            if (CurrentPage >= Pages)
            {
                return;
            }
            CurrentPage += 1;
            QueryResevre();
        }

        private void ResevrePageUp()
        {
            // Never goes below page 1.
            if (CurrentPage <= 1)
            {
                return;
            }
            CurrentPage -= 1;
            QueryResevre();
        }

        private void CancelResevre()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Constants.RESERVEMANAGIDCAN, OwnerWindow))
            {
                return;
            }
            if (SelectResevre == null)
            {
                CMessageBox.Show(Constants.PLEASESELECTONE, 3);
                return;
            }
            // The dialog shows the selected row. Only a true result cancels, so false or null
            // leaves the reservation untouched.
            var result = new View.ReserveManage.CancelResevreView(SelectResevre).ShowDialog(OwnerWindow);
            if (result == true)
            {
                var businessResult = resevreBusiness.CancelReserve(SelectResevre.billid);
                if (businessResult.Success)
                {
                    CMessageBox.Show(Constants.OPERATESUCCESS, 3);
                    QueryResevre();
                    // Broadcasts on the QueryResevreMsg token so that other listeners reload their
                    // reservation data.
                    Messenger.Default.Send("", ComBusinessLayer.BaseBusiness.Constants.QueryResevreMsg);
                }
                else
                {
                    CMessageBox.Show(businessResult.Message, 3);
                }
            }
        }

        public void GetResevreInfo(string billid)
        {
            //1024*600
            if (Screen.PrimaryScreen.Bounds.Width <= 1024) {
                ResevreDetailIsOpen = true;
            }
            var businessResult = resevreBusiness.GetReserveInfo(billid);
            if (businessResult.Success)
            {
                ResevreModelDetail = businessResult.Data as ResevreModelDto;
            }
            else
            {
                CMessageBox.Show(businessResult.Message, 3);
                Log4NetService.NotesToFile(businessResult.Message);
                // On failure, a message is shown and logged, ResevreModelDetail keeps the earlier
                // reservation, and the button visibility is not touched.
                return;
            }

            // Button groups by status: 0 shows both, 1 hides the WDD group only, and 2 hides both.
            // Any other value leaves the previous visibility.
            if (ResevreModelDetail.status == 0)
            {
                WDDVisibility = Visibility.Visible;
                YDDVisibility = Visibility.Visible;
            }
            else if (ResevreModelDetail.status == 1)
            {
                WDDVisibility = Visibility.Collapsed;
                YDDVisibility = Visibility.Visible;
            }
            else if (ResevreModelDetail.status == 2)
            {
                WDDVisibility = Visibility.Collapsed;
                YDDVisibility = Visibility.Collapsed;
            }
        }

        private void OpenTable()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Constants.RESERVEMANAGIDOPREN, OwnerWindow))
            {
                return;
            }
            if (SelectResevre == null || ResevreModelDetail == null)
            {
                CMessageBox.Show(Constants.PLEASESELECTONE, 3);
                return;
            }
            ///校验桌台是否可用
            foreach (var item in ResevreModelDetail.reservetable)
            {
                var model = saleMasterTmpBusiness1.GetSaleMasterTmpDtoByTableID(item.tableid);
                if (model != null && model.tablestatus != EnumTableStatus.Idle)
                {
                    CMessageBox.Show(Constants.HOSTNAMEYBZY + model.tablename + Constants.INMONEYUSED, 3);
                    return;
                }
            }
            var index = 0;
            foreach (var table in ResevreModelDetail.reservetable)
            {
                // Guest count: a blank person field gives 1, and anything else is parsed.
                // Non-numeric text makes int.Parse throw.
                if (String.IsNullOrWhiteSpace(ResevreModelDetail.person))
                {
                    table.tmp.personnum = 1;
                }
                else
                {
                    table.tmp.personnum = int.Parse(ResevreModelDetail.person);
                }
                // Each table gets its own sale id, tied to this machine's number.
                table.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                table.tmp.tablecode = table.code;
                table.tmp.machno = CommBusiness.MachNo;

                //打开台位
                Log4NetService.NotesToFile(Constants.DOWNTABLE + table.name + Constants.MENUORDER);
                // The same dish objects are shared by all tables. On each table's pass they are
                // restamped with that table's sale id, the current bill number and a fresh onlyid
                // before being saved with it.
                if (ResevreModelDetail.reserveproduct != null && ResevreModelDetail.reserveproduct.Count > 0)
                {
                    foreach (var item in ResevreModelDetail.reserveproduct)
                    {
                        item.saleid = table.tmp.saleid;
                        item.billno = CommBusiness.GetCurrentBillNo();
                        item.onlyid = CommBusiness.GetPrimaryID();
                        var productinfo = saleDetailTmpBusiness.GetDetailProductInfo(item);
                        if (productinfo != null)
                        {
                            item.printflag = productinfo.printflag;
                            item.labelflag = productinfo.labelflag;
                        }
                    }
                }

                if (ResevreModelDetail.reserveproduct != null)
                {
                    saleMasterTmpBusiness1.MasterCalc(table, ResevreModelDetail.reserveproduct.ToList());

                    var tempList = ResevreModelDetail.reserveproduct.ToList();
                    // A kitchen ticket (template 15) prints only when the store flag is 2, the
                    // table id is a real one (not empty, not "0" and not the pickup id) and there
                    // is at least one dish. The print log is saved in every case where the dish
                    // list exists.
                    if (CommBusiness.systemParam.StoreInfo.miniverflag == 2 &&
                            !String.IsNullOrWhiteSpace(table.tableid) &&
                            table.tableid != "0" &&
                            table.tableid != Constants.PICKUPTABLEIDSTR &&
                            tempList != null &&
                            tempList.Count() > 0)
                    {
                        table.tmp.billdate = DateTime.Now;
                        object obj = new object[] { table.tmp, tempList };
                        prnModelBusiness.PrintAllTicketInfo(null, 15, null, null, obj);
                    }
                    printService.SavePrintLog(table, tempList);
                }

                //开台
                var result = hostTableMasterTmpBusiness.TableOpeFullOrderDishes(table,ResevreModelDetail.reserveproduct?.ToList(), Models.DtoModels.EnumTableStatus.UsedNotReckoning);
                if (!result.Success)
                {
                    // A failed open stops here. Tables already opened stay open, and the join and
                    // the reservation update are skipped.
                    CMessageBox.Show(result.Message, 3);
                    return;
                }
                // The down payment is booked only once, on the first table that opened. Text that
                // does not parse, or a value of zero or less, books nothing; for example "" gives
                // 0.
                if (index == 0)
                {
                    var payWay = payBusiness.QueryPayway(ResevreModelDetail.payid);
                    Decimal payamt = 0;
                    Decimal.TryParse(ResevreModelDetail.downpayment, out payamt);
                    if (payamt > 0)
                    {
                        UpdateDeposit(table, payWay, payamt, table.tmp.saleid);
                    }
                }
                index++;
                Log4NetService.NotesToFile(Constants.DOWNTABLE + table.name + Constants.TABLEOPEN);
                // Dishes with id 0 go through the product warning check. A failed check returns,
                // which skips the remaining tables, the join and the reservation update.
                if (ResevreModelDetail.reserveproduct != null)
                {
                    var productWarnList = ResevreModelDetail.reserveproduct.Where(c => c.id == 0).ToList();
                    var checkResult = PosManageHelper.CheckProductWarn(productWarnList, true, true);
                    if (!checkResult.Success)
                        return;
                }
            }
            //打开并台
            if (ResevreModelDetail.reservetable.Count > 0)
            {
                // The first table becomes the host, and every other table is joined to it. With a
                // single table, the join list is empty.
                var hostTable = ResevreModelDetail.reservetable.FirstOrDefault();
                var tableIds = ResevreModelDetail.reservetable.Where(i => i.tableid != hostTable.tableid).ToList();
                hostTableMasterTmpBusiness.TableUnion(hostTable.tableid, tableIds, new List<tableMasterTmpDto>());
            }
            // The reservation is marked as opened only after every table has opened. The screen
            // then notifies listeners, switches the main tab to index 1, runs the table refresh
            // hook if one is set, and shows the table page.
            var openResult = resevreBusiness.OpenTable(ResevreModelDetail.billid);
            if (!openResult.Success)
            {
                CMessageBox.Show(openResult.Message, 3);
            }
            Messenger.Default.Send("", Constants.QueryResevreMsg);
            Program.MainViewModel.SelectIndex = 1;
            if (MsgBusiness.UpdateTableAction != null)
            {
                MsgBusiness.UpdateTableAction();
            }
            Program.MainViewModel.ShowPage(Program.MainViewModel.TableManageView);
        }

        private void UpdateDeposit(tableMasterTmpDto table, t_bi_paywayDto payway, decimal payamt, string uuid_bill_no)
        {
            // A null table books nothing. Otherwise a deposit is built from the table and filled
            // from the pay way.
            if (table != null)
            {
                var deposit = depositBusiness.NewDeposit(table);
                deposit.payid = payway.payid;
                deposit.payname = payway.name;
                deposit.payamt = payamt;
                deposit.rate = payway.rate;
                // The received amount is the paid amount times the pay way rate. For example, 200
                // at rate 0.5 gives 100.
                deposit.rramt = payamt * payway.rate;
                deposit.third_order_no = payway.wxclientid;
                deposit.trade_no = payway.wxtrade;
                var res = depositBusiness.Add(deposit, "");
                if (!res.Success)
                {
                    // A failed add only shows the service message; the tables that were opened
                    // stay open.
                    CMessageBox.Show(res.Message, 3);
                    return;
                }
            }
        }

        private void Print()
        {
            if (!UserAuthManageHelper.CheckMenuAuth(Constants.RESERVEMANAGIDPRITPRINT, OwnerWindow))
            {
                return;
            }
            // Printing runs off the UI thread, in a single-threaded apartment. As a background
            // thread, it does not keep the process alive on exit.
            Thread thread = new Thread(new ThreadStart(PrintThread));
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }


        private void CancelPopup()
        {
            // Only closes the detail popup; the selection and the detail stay as they are.
            if (ResevreDetailIsOpen)
            {
                ResevreDetailIsOpen = false;
            }
        }

        private void PrintThread()
        {
            // Prints the detail that is current when the thread runs, using template 11. A failure
            // is only written to the log, and no message box appears.
            object obj = new object[] { ResevreModelDetail };
            var businessResult = prnModelBusiness.PrintAllTicketInfo(null, 11, null, null, obj);
            if (!businessResult.Success)
            {
                Log4NetService.NotesToFile(Constants.PRINTCZLBMSG + businessResult.Message);
            }
        }
        #endregion


        #region 命令
        public ICommand UpdateResevreCommand
        {
            get
            {
                // Each command getter builds a new RelayCommand on every read. The string
                // parameter of this one chooses between add and edit.
                return new RelayCommand<string>(UpdateResevre);
            }
        }

        public ICommand QueryResevreCommand
        {
            get
            {
                // The query button checks the query permission first; queries triggered by the
                // filter setters skip that check.
                return new RelayCommand(QueryResevreWithAuth);
            }
        }

        public ICommand DateTimePageUpCommand
        {
            get
            {
                return new RelayCommand(DateTimePageUp);
            }
        }

        public ICommand DateTimePageDownCommand
        {
            get
            {
                return new RelayCommand(DateTimePageDown);
            }
        }
        public ICommand ResetCommand
        {
            get
            {
                return new RelayCommand(Reset);
            }
        }

        public ICommand ResevrePageUpCommand
        {
            get
            {
                return new RelayCommand(ResevrePageUp);
            }
        }

        public ICommand ResevrePageDownCommand
        {
            get
            {
                return new RelayCommand(ResevrePageDown);
            }
        }
        public ICommand CancelResevreCommand
        {
            get
            {
                return new RelayCommand(CancelResevre);
            }
        }
        public ICommand OpenTableCommand
        {
            get
            {
                return new RelayCommand(OpenTable);
            }
        }

        public ICommand PrintCommand
        {
            get
            {
                return new RelayCommand(Print);
            }
        }

        public ICommand SelectedDateCommand
        {
            get
            {
                return new RelayCommand<DateTimeDto>(SelectedDate);
            }
        }

        public ICommand CancelPopupCommand
        {
            get
            {
                return new RelayCommand(CancelPopup);
            }
        }
        #endregion
    }
}
