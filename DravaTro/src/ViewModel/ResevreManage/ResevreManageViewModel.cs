/*
 * Runs the reservation screen. It keeps a seven-day date strip, queries one day's reservations
 * page by page through m_CalberixBusiness, and loads the detail of the selected row, which decides
 * which action groups are visible. While isInitFinish is true, changing SelectDateTime or
 * SelectStatus re-runs the query, and a successful query selects the first row, which fetches its
 * detail, so list and detail stay in step. Commands check a menu permission first. Opening tables
 * books every reserved table with the dishes, prints, moves the deposit on the first table, then
 * merges the tables and switches to the table view.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.HostBusiness;
using ComBusinessLayer.IHostBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DtoModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using StyleCommon.CommControls.CMessageBox;
using Models.PrintModels;
using DravaTro.ViewModelHelper;
using System.Windows.Forms;

namespace DravaTro.ViewModel.ResevreManage
{
    public class ResevreManageViewModel : BaseViewModel
    {
        /// <summary>
        /// Reservation service behind the list, detail, cancel and open-table calls on this screen.
        /// </summary>
        private IApiResevreBusiness m_CalberixBusiness = new ApiResevreBusiness();

        private IApiSaleMasterTmpBusiness m_SaleMasterTmpBusiness = new ApiSaleMasterTmpBusiness();

        private IProductWarnBusiness m_ProductWarnBusiness = new ProductWarnBusiness();

        private IApiProductWarnBusiness m_ApiProductWarnBusiness = new ApiProductWarnBusiness();

        private IHostTableMasterTmpBusiness m_HostTableBusiness = new HostTableMasterTmpBusiness();

        private IHostProductWarnTmpBusiness m_HostProductWarnTmpBusiness = new HostProductWarnTmpBusiness();

        private IPrnModelBusiness m_PrnBusiness = new PrnModelBusiness();

        private ISaleMasterTmpBusiness m_MasterTmpBusiness = new SaleMasterTmpBusiness();

        private ISaleDetailTmpBusiness m_SaleDetailTmpBusiness = new SaleDetailTmpBusiness();

        private IPrintService m_PrintService = new PrintService();

        private IPCMoneyDetailBusiness m_PCMoneyDetailBusiness = new PCMoneyDetailBusiness();

        private IApiPrintBusiness m_ApiPrintBusiness = new ApiPrintBusiness();

        private ObservableCollection<ResevreModelDto> resevreList = new ObservableCollection<ResevreModelDto>();

        private ResevreModelDto resevreSelect;

        private ResevreModelDto resevreModelDetail;

        /// <summary>
        /// Backing field for YDDVisibility; only GetResevreInfo sets it, from the reservation
        /// status.
        /// </summary>
        public System.Windows.Visibility m_YDDVisibility;

        public System.Windows.Visibility m_WDDVisibility;

        private ObservableCollection<DateTimeDto> dateTimeList = new ObservableCollection<DateTimeDto>();

        private IApiDepositBusiness m_ApiDepositBusiness = new ApiDepositBusiness();

        /// <summary>
        /// Status filter choices, keyed by the code passed to GetReserveList; the empty key is the
        /// unfiltered entry and matches the initial SelectStatus.
        /// </summary>
        public Dictionary<string, string> m_StatusList = new Dictionary<string, string> { { "", "全部" }, { "0", "未降桌" }, { "1", "下单预定" }, { "2", "已退订" } };

        private string selectStatus = "";

        private string cond = "";

        private DateTimeDto dateTimeselect;

        /// <summary>
        /// Rows per page; InitParam raises it to 10 when the primary screen is 1080 pixels high.
        /// </summary>
        private int pageSize = 5;

        public System.DateTime m_ArrivalTime;

        public int m_CurrentPage = 1;

        /// <summary>
        /// Both column widths are forced to 0 by InitParam on screens 1024 pixels wide or less.
        /// </summary>
        public int m_Column1Width = 10;

        public int m_Column2Width = 426;

        public bool m_ResevreDetailIsOpen;

        /// <summary>
        /// While false, the SelectStatus and SelectDateTime setters skip querying, so ResetCommand
        /// can change several filters and then query once.
        /// </summary>
        private bool isInitFinish = true;

        /// <summary>
        /// Total page count taken from the last query's Data2; it bounds ResevrePageDownCommand.
        /// </summary>
        private int pages;

        private Action action;

        private IPayBusiness payBus = new PayBusiness();

        public ObservableCollection<ResevreModelDto> ResevreList { get => resevreList; set { resevreList = value; RaisePropertyChanged(() => ResevreList); } }

        public ResevreModelDto SelectResevre
        {
            get { return resevreSelect; }
            set
            {
                // The field is stored before the detail fetch, and a null selection leaves
                // ResevreModelDetail as it was.
                resevreSelect = value;
                if (value != null)
                {
                    GetResevreInfo(value.billid);
                }
                RaisePropertyChanged(() => SelectResevre);
            }
        }

        public ResevreModelDto ResevreModelDetail { get => resevreModelDetail; set { resevreModelDetail = value; RaisePropertyChanged(() => ResevreModelDetail); } }

        public ObservableCollection<DateTimeDto> DateTimeList { get => dateTimeList; set { dateTimeList = value; RaisePropertyChanged(() => DateTimeList); } }

        public Dictionary<string, string> StatusList
        {
            get { return m_StatusList; }
            set { m_StatusList = value; RaisePropertyChanged("StatusList"); }
        }

        public string SelectStatus
        {
            get { return selectStatus; }
            // Re-queries at once from page 1, so a new status is shown from its first page.
            set { selectStatus = value; if (isInitFinish) { CurrentPage = 1; QueryResevre(); } RaisePropertyChanged("SelectStatus"); }
        }

        public string Cond { get => cond; set { cond = value; CurrentPage = 1; RaisePropertyChanged("Cond"); } }

        public DateTimeDto SelectDateTime
        {
            get { return dateTimeselect; }
            // Copying the date into ArrivalTime finds this entry already selected, so the two
            // setters do not call each other again.
            set { dateTimeselect = value; if (value != null) { ArrivalTime = value.DataDateTime; } if (isInitFinish && value != null) { CurrentPage = 1; QueryResevre(); } RaisePropertyChanged("SelectDateTime"); }
        }

        public int PageSize { get => pageSize; set { pageSize = value; } }

        public int CurrentPage
        {
            get { return m_CurrentPage; }
            set { m_CurrentPage = value; }
        }

        public Visibility YDDVisibility { get => m_YDDVisibility; set { m_YDDVisibility = value; RaisePropertyChanged("YDDVisibility"); } }

        public Visibility WDDVisibility { get => m_WDDVisibility; set { m_WDDVisibility = value; RaisePropertyChanged("WDDVisibility"); } }

        /// <summary>
        /// If the date is already in the strip, that entry is selected, which queries. If it is
        /// not, the strip is rebuilt to start on it. Example: with a strip for the 2nd to the 8th,
        /// setting the 10th finds no match, so InitDate builds the 10th to the 16th and selects the
        /// 10th.
        /// </summary>
        public DateTime ArrivalTime
        {
            get { return m_ArrivalTime; }
            set
            {
                DateTime now = value;
                m_ArrivalTime = value;
                var first = DateTimeList.FirstOrDefault(i => i.DataDateTime == now);
                if (first != null)
                {
                    // This guard ends the cycle with SelectDateTime's setter, which sets
                    // ArrivalTime back to the same date.
                    if (SelectDateTime?.DataDateTime != now)
                    {

                        SelectDateTime = first;
                    }
                }
                else
                {
                    InitDate(value);
                }
                RaisePropertyChanged("ArrivalTime");
            }
        }

        public int Column1Width { get => m_Column1Width; set { m_Column1Width = value; RaisePropertyChanged("Column1Width"); } }

        public int Column2Width { get => m_Column2Width; set { m_Column2Width = value; RaisePropertyChanged("Column2Width"); } }

        public bool ResevreDetailIsOpen { get => m_ResevreDetailIsOpen; set { m_ResevreDetailIsOpen = value; RaisePropertyChanged("ResevreDetailIsOpen"); } }

        public int Pages { get => pages; set { pages = value; } }

        public ICommand UpdateResevreCommand => new RelayCommand<string>(UpdateResevre);

        public ICommand QueryResevreCommand => new RelayCommand(() =>
        {
            // Querying is permission-checked only here; filter and paging changes query without a
            // check.
            if (!UserAuthManageHelper.CheckMenuAuth("ReserveManage/QueryReserve", OwnerWindow))
            {
                return;
            }
            QueryResevre();
        });

        /// <summary>
        /// Every entry is moved back one day in place, so the selected object keeps its place in
        /// the strip but holds the earlier date. Example: a strip for the 2nd to the 8th with the
        /// 4th selected becomes the 1st to the 7th with the 3rd selected. ArrivalTime then finds
        /// that entry already selected, so only the explicit query below runs.
        /// </summary>
        public ICommand DateTimePageUpCommand => new RelayCommand(() =>
        {
            foreach (var item in DateTimeList)
            {
                item.DataDateTime = item.DataDateTime.AddDays(-1 * 1);
            }
            CurrentPage = 1;
            ArrivalTime = SelectDateTime.DataDateTime;
            QueryResevre();
        });

        /// <summary>
        /// Mirror of the page-up command: each date moves forward one day, and the selected
        /// position is queried for its new date.
        /// </summary>
        public ICommand DateTimePageDownCommand => new RelayCommand(() =>
        {
            foreach (var item in DateTimeList)
            {
                item.DataDateTime = item.DataDateTime.AddDays(1 * 1);
            }
            CurrentPage = 1;
            ArrivalTime = SelectDateTime.DataDateTime;
            QueryResevre();
        });

        public ICommand ResetCommand => new RelayCommand(() =>
        {
            // Cond and SelectStatus are cleared and InitDate reselects a date while querying is
            // suppressed, and the single query comes after InitParam. InitParam also re-applies
            // the screen-based page size and column widths.
            isInitFinish = false;
            Cond = "";
            SelectStatus = "";
            CurrentPage = 1;
            DateTimeList.Clear();
            InitParam();
            QueryResevre();
            isInitFinish = true;
        });

        public ICommand ResevrePageUpCommand => new RelayCommand(() =>
        {
            // Stops at page 1 so the page number never drops below 1.
            if (CurrentPage <= 1)
            {
                return;
            }
            CurrentPage--;
            QueryResevre();
        });

        public ICommand ResevrePageDownCommand => new RelayCommand(() =>
        {
            // Pages comes from the last successful query, so paging past the last reported page is
            // refused.
            if (CurrentPage >= Pages)
            {
                return;
            }
            CurrentPage++;
            QueryResevre();
        });

        public ICommand CancelResevreCommand => new RelayCommand(() =>
        {
            if (!UserAuthManageHelper.CheckMenuAuth("ReserveManage/CancelReserve", OwnerWindow))
            {
                return;
            }
            if (SelectResevre == null)
            {
                CMessageBox.Show("请选择预定单！", 3);
                return;
            }
            // The full pay way list is loaded only to find the display name for the refund
            // warning.
            var payResult = payBus.QueryPaywayList();
            var payway = BaseHelper.ToObservableCollection(payResult);

            // Only the three online pay ids show the refund warning. Only an explicit false from
            // that dialog aborts; any other result goes on to the cancel confirmation.
            if (SelectResevre.payid == Constants.PAY_ALIPAY || SelectResevre.payid == Constants.PAY_WECHAT || SelectResevre.payid == Constants.PAY_UNIONPAY)
            {
                var payname = payway.FirstOrDefault(a => a.payid == SelectResevre.payid).name;
                if (new View.OrderManage.OnlinePayRefundWarning(payname)
                    .ShowDialog() == false)
                {
                    return;
                }
            }
            // The cancel runs only when the confirmation view returns true.
            if (new View.ReserveManage.CancelResevreView(SelectResevre)
                .ShowDialog(OwnerWindow) == true)
            {
                BusinessResult result = m_CalberixBusiness.CancelReserve(SelectResevre);
                if (result.Success)
                {
                    CMessageBox.Show("退订成功！", 3);
                    QueryResevre();
                    // Broadcasts on QueryResevreMsg so other registered listeners can refresh
                    // their reservation data.
                    Messenger.Default.Send<string>("", Constants.QueryResevreMsg);
                }
                else
                {
                    CMessageBox.Show(result.Message, 3);
                }
            }
        });

        public ICommand OpenTableCommand => new RelayCommand(() =>
        {
            if (!UserAuthManageHelper.CheckMenuAuth("ReserveManage/OpenTable", OwnerWindow))
            {
                return;
            }
            if (ResevreModelDetail == null)
            {
                CMessageBox.Show("请选择预定单！", 3);
                return;
            }

            // Every reserved table is checked before any is touched, so one busy table aborts with
            // nothing opened. A table without a temporary sale master counts as free.
            foreach (var item in ResevreModelDetail.reservetable)
            {
                var saleMaster = m_MasterTmpBusiness.GetSaleMasterTmpDtoByTableID(item.tableid);
                if (saleMaster != null)
                {
                    if (saleMaster.tablestatus != EnumTableStatus.Free)
                    {
                        CMessageBox.Show("桌台:" + saleMaster.tablename + " 已开桌，开桌失败！", 3);
                        return;
                    }
                }
            }
            // Counts the tables already opened; the deposit is handled only when it is 0, that is,
            // on the first table.
            int ff = 0;
            foreach (var item in ResevreModelDetail.reservetable)
            {
                // The same person count goes to every table; an empty person field becomes 1.
                if (string.IsNullOrWhiteSpace(ResevreModelDetail.person))
                {
                    item.tmp.personnum = 1;
                }
                else
                {
                    item.tmp.personnum = int.Parse(ResevreModelDetail.person);
                }
                // Each table gets its own new sale id. The dish objects are shared across tables,
                // so each pass overwrites their saleid, billno and onlyid, and the calls that
                // follow in the same pass use the values just written.
                item.tmp.saleid = CommBusiness.GetVarcharPrimaryID();
                item.tmp.tablecode = item.code;
                item.tmp.machno = CommBusiness.MachNo;
                Log4NetService.NotesToFile("保存" + item.name + "购物车...");
                if (ResevreModelDetail.reserveproduct != null && ResevreModelDetail.reserveproduct.Count > 0)
                {
                    foreach (var sale in ResevreModelDetail.reserveproduct)
                    {
                        sale.saleid = item.tmp.saleid;
                        sale.billno = CommBusiness.GetCurrentBillNo();
                        sale.onlyid = CommBusiness.GetPrimaryID();
                        // Print and label flags are copied from the product record when one is
                        // found; otherwise the dish keeps its own flags.
                        var product = m_SaleDetailTmpBusiness.GetDetailProductInfo(sale);
                        if (product != null)
                        {
                            sale.printflag = product.printflag;
                            sale.labelflag = product.labelflag;
                        }
                    }
                }
                if (ResevreModelDetail.reserveproduct != null)
                {
                    // Totals are computed onto this table's temporary master from the stamped dish
                    // list before printing and the table open.
                    m_MasterTmpBusiness.MasterCalc(item, ResevreModelDetail.reserveproduct.ToList(), false);
                    var list = ResevreModelDetail.reserveproduct.ToList();
                    // A local open-table ticket is printed only when miniverflag is 2, the table
                    // id is set and is neither of the two TabIndex constants, and there is at
                    // least one dish.
                    if (CommBusiness.systemParam.StoreInfo.miniverflag == 2 && !string.IsNullOrWhiteSpace(item.tableid) && item.tableid != Constants.TabIndexValue && item.tableid != Constants.TabIndexValueTogo)
                    {
                        if (list != null && list.Count() > 0)
                        {
                            item.tmp.billdate = DateTime.Now;
                            var objs = new object[] { item.tmp, list };
                            var result1 = m_PrnBusiness.PrintAllTicketInfo(null, (int)PrintType.OpenTable, null, null, objs);
                        }
                    }
                    // When the system is online, a cloud print task is also sent for the same
                    // master and dish list.
                    if (CommBusiness.systemParam.IsOnline && item != null)
                    {
                        var printResult = m_ApiPrintBusiness.SendCloudPrintTask(item.tmp, list);
                    }
                    // lastbilltype is set before the print log is saved with this table and its
                    // dishes.
                    item.tmp.lastbilltype = 1;
                    m_PrintService.SavePrintLog(item, list, true);
                }

                // Opens the table as Use with the dishes, which may be null. On failure the
                // message is shown and the command stops; tables opened in earlier passes stay
                // open, and the reservation is not marked as opened.
                var result = m_HostTableBusiness.TableOpeFullOrderDishes(item, ResevreModelDetail.reserveproduct?.ToList(), EnumTableStatus.ToBePay, true);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3);
                    return;
                }
                if (ff == 0)
                {
                    // An unparseable or non-positive downpayment skips the deposit. A saved
                    // deposit is followed by deleting the reservation's payment record by billno,
                    // and that outcome is only logged.
                    var t_bi_paywayDto = payBus.QueryPayway(ResevreModelDetail.payid);
                    var dec = default(decimal);
                    decimal.TryParse(ResevreModelDetail.downpayment, out dec);
                    if (dec > 0)
                    {
                        var result2 = SaveDepositInfo(item, t_bi_paywayDto, dec, item.tmp.saleid);
                        if (result2 > 0)
                        {
                            if (m_PCMoneyDetailBusiness.DeleteFlow(ResevreModelDetail.billno))
                            {
                                Log4NetService.NotesToFile("删除收款记录成功，单号：" + ResevreModelDetail.billno);
                            }
                            else
                            {
                                Log4NetService.NotesToFile("删除收款记录失败，单号：" + ResevreModelDetail.billno);
                            }
                        }
                    }
                }
                ff++;
                Log4NetService.NotesToFile(item.name + " 跳转开桌...");
                // Only dishes with id 0 are checked for product warnings. A failed check stops
                // before the merge and before the reservation is marked opened.
                var CheckProductWarn = PosManageHelper.CheckProductWarn(ResevreModelDetail.reserveproduct?.Where(c => c.id == 0).ToList(), true, true);
                if (!CheckProductWarn.Success)
                {
                    return;
                }
            }
            // The first reserved table becomes the main table, and every other table is merged
            // into it.
            if (ResevreModelDetail.reservetable.Count > 0)
            {
                //合台
                var firstTable = ResevreModelDetail.reservetable.FirstOrDefault();
                var tableCodes = ResevreModelDetail.reservetable.Where(i => i.tableid != firstTable.tableid).ToList();
                m_HostTableBusiness.TableUnion(firstTable.tableid, tableCodes, new List<tableMasterTmpDto>());
            }
            // After the reservation is marked opened and the change is broadcast, the main window
            // switches to the table tab, refreshes tables if a handler is registered, and shows
            // the table page.
            var openResult = m_CalberixBusiness.OpenTable(ResevreModelDetail.billid);
            if (!openResult.Success)
            {
                CMessageBox.Show(openResult.Message, 3);
            }
            Messenger.Default.Send<string>("", Constants.QueryResevreMsg);
            Program.MainViewModel.SelectIndex = 1;
            if (MsgBusiness.UpdateTableAction != null)
            {
                MsgBusiness.UpdateTableAction();
            }
            Program.MainViewModel.ShowPage(Program.MainViewModel.TableManageView);
        });

        public ICommand PrintCommand => new RelayCommand(() =>
        {
            if (!UserAuthManageHelper.CheckMenuAuth("ReserveManage/PrintReserver", OwnerWindow))
            {
                return;
            }
            // Printing runs on a worker thread, so failures are only logged and never shown to the
            // user.
            Task.Run(() =>
            {
                if (ResevreModelDetail.reserveproduct != null && ResevreModelDetail.reserveproduct.Count() > 0)
                {
                    // Dishes are copied into productlist, which is the list handed on with the
                    // reservation to the reservation ticket print.
                    ResevreModelDetail.productlist = ResevreModelDetail.reserveproduct.ToList();
                }
                var objs = new object[] { ResevreModelDetail };
                var result = m_PrnBusiness.PrintAllTicketInfo(null, (int)PrintType.OrderReserve, null, null, objs);
                if (!result.Success)
                {
                    Log4NetService.NotesToFile("预订单打印失败：" + result.Message);
                }
            });
        });

        /// <summary>
        /// Bound to date selection but does nothing; date changes go through SelectDateTime
        /// instead.
        /// </summary>
        public ICommand SelectedDateCommand => new RelayCommand<DateTimeDto>(date =>
        {
        });

        public ICommand CancelPopupCommand => new RelayCommand(() =>
        {
            if (ResevreDetailIsOpen)
            {
                ResevreDetailIsOpen = false;
            }
        });

        public ResevreManageViewModel()
        {
            // InitDate runs with isInitFinish already true, so building the view model also runs
            // the first query.
            InitParam();
        }

        private void InitParam()
        {
            // The 1080-height check and the 1024-width check are separate, so a screen can match
            // both, one or neither.
            if (Screen.PrimaryScreen.Bounds.Height == 1080)
            {
                PageSize = 10;
            }
            //高性能版 1024*768
            if (Screen.PrimaryScreen.Bounds.Width <= 1024)
            {
                Column1Width = 0;
                Column2Width = 0;
            }

            InitDate(DateTime.Today);
        }

        /// <summary>
        /// 初始化日期选择器
        /// </summary>
        /// <param name="dateTime"></param>
        public void InitDate(DateTime dateTime)
        {
            //构建一行
            DateTimeList.Clear();
            // Builds seven consecutive days starting at the given date and selects the first day.
            // That selection queries when isInitFinish is true, and the ArrivalTime assignment
            // then finds the day already selected.
            for (int i = 0; i < 7; i++)
            {
                DateTimeList.Add(new DateTimeDto { DataDateTime = dateTime.AddDays(i) });
            }
            SelectDateTime = DateTimeList.FirstOrDefault();
            ArrivalTime = SelectDateTime.DataDateTime;
        }

        /// <summary>
        /// 预订列表
        /// </summary>
        public void QueryResevre()
        {
            // Covers the whole selected day: for day D, the range runs from D 00:00:00 to D+1
            // minus one second, which is D 23:59:59.
            string beginDate = SelectDateTime.DataDateTime.ToString("yyyy-MM-dd 00:00:00");
            string endDate = SelectDateTime.DataDateTime.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
            var result = m_CalberixBusiness.GetReserveList(Cond, SelectStatus, beginDate, endDate, CurrentPage, PageSize);
            // A failed query leaves the list, Pages and the selection unchanged and shows no
            // message.
            if (result.Success)
            {
                // A result of any other type makes the list null.
                ResevreList = result.Data as ObservableCollection<ResevreModelDto>;
                Pages = Convert.ToInt32(result.Data2);
                if (ResevreList != null && ResevreList.Count > 0)
                {
                    // Selecting the first row fetches its detail. An empty page clears the
                    // selection and detail.
                    SelectResevre = ResevreList.FirstOrDefault();
                }
                else
                {
                    SelectResevre = null;
                    ResevreModelDetail = null;
                }
            }
        }

        private void UpdateResevre(string parameter)
        {
            // The "update" parameter opens an empty editor under the add permission; any other
            // value edits the current detail under the modify permission.
            if (parameter == "update")
            {
                if (!UserAuthManageHelper.CheckMenuAuth("ReserveManage/AddReserve", OwnerWindow))
                {
                    return;
                }
                var view = new View.ReserveManage.UpdateResevreView(null);
                Program.MainViewModel.ShowPage(view);
            }
            else
            {
                if (!UserAuthManageHelper.CheckMenuAuth("ReserveManage/ModifyReserve", OwnerWindow))
                {
                    return;
                }
                if (SelectResevre == null)
                {
                    CMessageBox.Show("请选择预定单！", 3);
                    return;
                }
                var view = new View.ReserveManage.UpdateResevreView(ResevreModelDetail);
                Program.MainViewModel.ShowPage(view);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        public void GetResevreInfo(string billid)
        {
            //高性能版 1024*768
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width <= 1024)
            {
                // On narrow screens the detail popup opens before the fetch, so it opens even when
                // the fetch fails.
                ResevreDetailIsOpen = true;
            }
            var result = m_CalberixBusiness.GetReserveInfo(billid);
            if (result.Success)
            {
                ResevreModelDetail = result.Data as ResevreModelDto;
            }
            else
            {
                CMessageBox.Show(result.Message, 3);
                Log4NetService.NotesToFile(result.Message);
                return;
            }

            // Status 0 shows both groups, 1 shows only YDD, 2 hides both; any other status leaves
            // the visibility as it was.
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

        /// <summary>
        /// Returns 1 when the deposit is saved or when model is null, and -1 after showing the
        /// message on failure. The received amount is the amount times the pay way rate: 100 at
        /// rate 0.6 gives 60.
        /// </summary>
        private int SaveDepositInfo(tableMasterTmpDto model, t_bi_paywayDto pay, decimal num, string saleid)
        {
            if (model != null)
            {
                var dto = m_ApiDepositBusiness.NewDeposit(model);
                dto.payid = pay.payid;
                dto.payname = pay.name;
                dto.payamt = num;
                dto.rate = pay.rate;
                dto.rramt = num * pay.rate;
                // The pay way's wxclientid and wxtrade are stored as the deposit's third-party
                // order and trade numbers.
                dto.third_order_no = pay.wxclientid;
                dto.trade_no = pay.wxtrade;
                var result = m_ApiDepositBusiness.Add(dto, false);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 3);
                    return -1;
                }
            }
            return 1;
        }
    }
}
