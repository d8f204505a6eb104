/*
 * Backs a paged cash register details report screen. Init fills the cashier and payment method
 * selectors, seeds the shared query parameter with the logged-in user's id and a page size derived
 * from the window height, then runs the first query. SelectDateType writes the parameter's start
 * and end dates, Up and Down move its current page, and Reset replaces it. Querying, paging and
 * Init all end in Query, which checks the menu permission before asking the report service for
 * rows and selecting the first one.
 */
using DravaTro.ViewModelHelper;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.IWebApiBusiness;
using ComBusinessLayer.WebApiBusiness;
using GalaSoft.MvvmLight.Command;
using Models.DBModels;
using Models.DtoModels;
using Models.ReportCenterModels;
using Models.ReportCenterModels.ReportQueryModels;
using SeviceLayer;
using StyleCommon.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DravaTro.ViewModel.RepostManage
{
   public class CashRegisterDetailsReportViewModel:BaseViewModel
    {
        /// <summary>
        /// Callback supplied by whoever creates the view model; GetBackCommand invokes it to leave
        /// the report.
        /// </summary>
        private Action _action;

        private IPayBusiness PayBusiness = new PayBusiness();
        private IUserBusiness userBusiness = new UserBusiness();
        private IApiOrderBusiness apiOrderBusiness = new ApiOrderBusiness();
        private IApiReportBusiness _apiReportBusiness=new ApiReportBusiness();

        /// <summary>
        /// Keys are the values SelectDateType accepts and values are the display text; choosing the
        /// empty prompt key is handled the same as choosing today.
        /// </summary>
        public Dictionary<string, string> m_DateTypeList = new Dictionary<string, string>()
        {
            {"","请选择日期类型" },
            {"Today","今日" },
            {"Yesterday","昨日" },
            {"ThisWeek","本周" },
            {"ThisMonth","本月" },
            {"LastWeek","上周" },
            {"LastMonth","上月" }
        };
        public Dictionary<string, string> DateTypeList
        {
            get
            {
                return m_DateTypeList;
            }
            set
            {
                m_DateTypeList = value;
                RaisePropertyChanged("DateTypeList");
            }
        }

        private ObservableCollection<t_bi_paywayDto> m_PaywayList;
        public ObservableCollection<t_bi_paywayDto> PaywayList
        {
            get
            {
                return m_PaywayList;
            }
            set
            {
                m_PaywayList = value;
                RaisePropertyChanged("PaywayList");
            }
        }

        private ObservableCollection<sys_user> m_UserList;
        public ObservableCollection<sys_user> UserList
        {
            get { return m_UserList; }
            set
            {
                m_UserList = value;
                RaisePropertyChanged(() => UserList);
            }
        }

        private CashRegisterDetailsReportQueryParameter m_QueryOrderParameter =new CashRegisterDetailsReportQueryParameter();
        public CashRegisterDetailsReportQueryParameter QueryOrderParameter
        {
            get { return m_QueryOrderParameter; }
            set
            {
                m_QueryOrderParameter = value;
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }
        private ObservableCollection<CashRegisterDetailsReportDto> m_CashRegisterDetailsList;
        public ObservableCollection<CashRegisterDetailsReportDto> CashRegisterDetailsList
        {
            get { return m_CashRegisterDetailsList; }
            set
            {
                m_CashRegisterDetailsList = value;
                RaisePropertyChanged(() => CashRegisterDetailsList);
            }
        }
        private CashRegisterDetailsReportDto m_SelectOrder;
        public CashRegisterDetailsReportDto SelectOrder
        {
            get { return m_SelectOrder; }
            set
            {
                m_SelectOrder = value;
                RaisePropertyChanged(() => SelectOrder);
            }
        }
        private string m_SelectDateType = "";
        /// <summary>
        /// Setting a key recomputes the date range at once. The week ranges start on Sunday,
        /// because DayOfWeek numbers Sunday as 0.
        /// </summary>
        public string SelectDateType
        {
            get { return m_SelectDateType; }
            set
            {
                m_SelectDateType = value;
                DateTime? newdate = null, enddate = null;
                // An empty selection falls back to today, running from midnight to 23:59:59.
                if (value == "Today" || value == "")
                {
                    //今日
                    newdate = DateTime.Today;
                    enddate = DateTime.Today.AddDays(1).AddSeconds(-1);
                }
                else if (value == "Yesterday")
                {
                    //昨日
                    newdate = DateTime.Today.AddDays(-1);
                    // Ends one second before today's midnight, so yesterday runs from 00:00:00 to
                    // 23:59:59.
                    enddate = DateTime.Today.AddSeconds(-1);
                }
                else if (value == "ThisWeek")
                {
                    //本周
                    newdate = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                    // Example: on a Wednesday DayOfWeek is 3, so the start is the Sunday three
                    // days back and the end is the Saturday six days after it, at 00:00.
                    enddate = newdate.Value.AddDays(6);
                }
                else if (value == "ThisMonth")
                {
                    //本月
                    DateTime curdate = DateTime.Today;
                    newdate = new DateTime(curdate.Year, curdate.Month, 1);
                    // Adding a month and stepping back a day gives the month's last day at 00:00;
                    // in a non-leap February, 1 Feb goes to 1 Mar and back to 28 Feb.
                    enddate = newdate.Value.AddMonths(1).AddDays(-1);
                }
                else if (value == "LastWeek")
                {
                    //上周
                    DateTime curdate = DateTime.Today;
                    int weekDay = (int)curdate.DayOfWeek;
                    // This is the Sunday that opens the current week, so the previous week runs
                    // from the Sunday seven days earlier to the Saturday just before this one.
                    DateTime lastWeekEndDate = curdate.AddDays(-weekDay);
                    newdate = lastWeekEndDate.AddDays(-7);
                    enddate = lastWeekEndDate.AddDays(-1);
                }
                else if (value == "LastMonth")
                {
                    //上月
                    DateTime curdate = DateTime.Today;
                    DateTime dtthisMonth = new DateTime(curdate.Year, curdate.Month, 1);
                    // AddMonths(-1) on the first of this month gives the first of last month, and
                    // the end is found as for ThisMonth.
                    newdate = dtthisMonth.AddMonths(-1);
                    enddate = newdate.Value.AddMonths(1).AddDays(-1);
                }
                // Only the two date fields change on the shared parameter object, so the other
                // filters and the page stay as they were; both notifications are raised so bound
                // date controls refresh.
                m_QueryOrderParameter.startdate = newdate.Value;
                m_QueryOrderParameter.enddate = enddate.Value;
                RaisePropertyChanged(() => SelectDateType);
                RaisePropertyChanged(() => QueryOrderParameter);
            }
        }

        /// <summary>
        /// Each getter builds a new RelayCommand around the matching handler.
        /// </summary>
        public ICommand QueryCommand
        {
            get { return new RelayCommand(Query); }
        }
        public ICommand UpCommand
        {
            get { return new RelayCommand(ExecuteUpCommand); }
        }
        public ICommand DownCommand
        {
            get { return new RelayCommand(ExecuteDownCommand); }
        }
        public ICommand GetBackCommand
        {
            get { return new RelayCommand(ExecuteGetBackCommand); }
        }
        public ICommand ResetCommand
        {
            get { return new RelayCommand(ExecuteResetCommand); }
        }
        public CashRegisterDetailsReportViewModel(Action action)
        {
            _action = action;
        }
        private void ExecuteResetCommand()
        {
            // Replaces the whole parameter object, so every filter and the page go back to the
            // type's defaults. The exceptions are the cashier, set back to the logged-in user, and
            // the page size, carried over from the old object.
            QueryOrderParameter = new CashRegisterDetailsReportQueryParameter { cashid = CommBusiness.systemParam.SysUserModel.userid, pagesize = QueryOrderParameter.pagesize };
        }

        private void ExecuteGetBackCommand()
        {
            _action();
        }

        /// <summary>
        /// Each selector gets a placeholder at index 0 with an empty id, then the query's cashier
        /// and page size are set before the first query.
        /// </summary>
        public void Init(double windowheight)
        {
            UserList = userBusiness.QueryUserList().ToObservableCollection();
            UserList.Insert(0, new sys_user() { userid = "", name = "请选择收银员" });

            PaywayList = PayBusiness.QueryPaywayList().ToObservableCollection();
            PaywayList.Insert(0, new t_bi_paywayDto() { payid = "", name = "请选择支付方式" });

            //查询参数赋值
            QueryOrderParameter.cashid = CommBusiness.systemParam.SysUserModel.userid;
            // The cast applies before the division, so the height is truncated and then
            // integer-divided by 50: 820.7 becomes 820 / 50 = 16 rows per page.
            QueryOrderParameter.pagesize = (int)windowheight / (50);
            Query();
        }
        private void Query()
        {
            // Without the menu permission the method returns here and the list keeps its old
            // contents; OwnerWindow is passed along to the check.
            if (!ViewModelHelper.UserAuthManageHelper.CheckMenuAuth("50001/8392FF9156CFCF65FA8E55F81BA30DE1", OwnerWindow))
            {
                return;
            }
            var businessResult = _apiReportBusiness.GetCashRegisterDetailsReportList(QueryOrderParameter);
            if (businessResult.Success)
            {
                // The as cast leaves the list null if Data is not this collection type; the first
                // row is selected only when rows come back, otherwise the previous selection
                // stays.
                CashRegisterDetailsList = businessResult.Data as ObservableCollection<CashRegisterDetailsReportDto>;
                if (CashRegisterDetailsList != null && CashRegisterDetailsList.Count > 0)
                    SelectOrder = CashRegisterDetailsList.FirstOrDefault();
            }
            else
            {
                // On failure the message is both shown to the user and written to the log file,
                // and the list is left unchanged.
                CMessageBox.Show(businessResult.Message);
                Log4NetService.NotesToFile(businessResult.Message);
            }
        }
        private void ExecuteDownCommand()
        {
            // Does nothing once currentpage has reached pages; otherwise moves one page on and
            // queries again.
            if (QueryOrderParameter.currentpage >= QueryOrderParameter.pages)
            {
                return;
            }
            QueryOrderParameter.currentpage += 1;
            Query();
        }

        private void ExecuteUpCommand()
        {
            // Pages count from 1, so nothing happens on the first page.
            if (QueryOrderParameter.currentpage <= 1)
            {
                return;
            }
            QueryOrderParameter.currentpage -= 1;
            Query();
        }
    }
}
