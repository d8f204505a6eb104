/*
 * Carries the filter and paging values for an order query, and most setters raise a change
 * notification for binding. The constructor sets the date range to the current day, from midnight
 * to 23:59:59. The enddate setter widens a bare date to the last second of that day. Setting total
 * rebuilds the paging caption from currentpage and pages, so assign those two first.
 */
using System.Linq.Expressions;
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 查询参数
    /// </summary>
    public class QueryOrderParameter : BaseModel
    {
        /// <summary>
        /// Field initializers run before this body, so the DateTime.Now values placed in both date
        /// fields are always replaced here. eDate is midnight tomorrow minus one second, which has
        /// a time part, so the enddate setter stores it unchanged.
        /// </summary>
        public QueryOrderParameter()
        {
            this.startdate = DateTime.Today;
            var eDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            this.enddate = eDate;
        }
        /// <summary>
        /// billtype, datetype, status, pccond and the later string filters start as "" (datetype as
        /// its literal), while billno, vipcond and tabname start as null.
        /// </summary>
        private string m_billtype = "";        //订单类型
        public string billtype { get { return this.m_billtype; } set { this.m_billtype = value; this.RaisePropertyChanged("billtype"); } }
        private string m_datetype = "营业日期";       //日期类型
        public string datetype { get { return this.m_datetype; } set { this.m_datetype = value; this.RaisePropertyChanged("datetype"); } }
        private string m_billno;      //订单号
        public string billno { get { return this.m_billno; } set { this.m_billno = value; this.RaisePropertyChanged("billno"); } }
        private string m_vipcond;     //会员卡号或手机号
        public string vipcond { get { return this.m_vipcond; } set { this.m_vipcond = value; this.RaisePropertyChanged("vipcond"); } }
        private string m_tabname;     //账台名称
        public string tabname { get { return this.m_tabname; } set { this.m_tabname = value; this.RaisePropertyChanged("tabname"); } }
        /// <summary>
        /// pagesize, currentpage and pages raise no change notification, so a bound view sees them
        /// only through displaypaytext.
        /// </summary>
        private int m_pagesize;  //页面数据大小
        public int pagesize { get { return this.m_pagesize; } set { this.m_pagesize = value; } }
        private int m_currentpage = 1;        //当前页码
        public int currentpage { get { return this.m_currentpage; } set { this.m_currentpage = value; } }
        private int m_pages;          //页数
        public int pages { get { return this.m_pages; } set { this.m_pages = value; } }
        private int m_total;          //总行数
        /// <summary>
        /// The caption uses currentpage and pages as they are when total is assigned. For example,
        /// currentpage 2, pages 5 and total 93 give "第2页/共5页，93条数据". Changing a page value later
        /// leaves the caption stale until total is set again.
        /// </summary>
        public int total { get { return this.m_total; } set { this.m_total = value; this.displaypaytext = "第" + this.currentpage + "页/共" + this.pages + "页，" + value + "条数据"; } }
        public DateTime m_startdate = DateTime.Now;           //开始营业日期
        public DateTime startdate { get { return this.m_startdate; } set { this.m_startdate = value; this.RaisePropertyChanged("startdate"); } }
        private DateTime m_endate = DateTime.Now;            //结束营业日期
        public DateTime enddate
        {
            get { return this.m_endate; }
            set
            {
                // A value whose time of day is exactly midnight is treated as a whole day and
                // stored as 23:59:59 of that day. Any other time, such as 18:30, is stored as
                // given.
                if (value == value.Date)
                {
                    m_endate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    m_endate = value;
                }
                this.RaisePropertyChanged("enddate");
            }
        }

        private string m_status = "";         //订单状态
        public string status { get { return this.m_status; } set { this.m_status = value; this.RaisePropertyChanged("status"); } }
        private string m_pccond = "";     //手机或MAC地址
        public string pccond { get { return this.m_pccond; } set { this.m_pccond = value; this.RaisePropertyChanged("pccond"); } }
        private string m_displaypaytext;              //分页显示文字
        public string displaypaytext { get { return this.m_displaypaytext; } set { this.m_displaypaytext = value; this.RaisePropertyChanged("displaypaytext"); } }
        private string m_userid = "";
        public string userid { get { return this.m_userid; } set { this.m_userid = value; this.RaisePropertyChanged("userid"); } }
        private string m_payid = "";      //付款方式
        public string payid { get { return this.m_payid; } set { this.m_payid = value; this.RaisePropertyChanged("payid"); } }
        private string m_cashid = "";     //收银员
        public string cashid { get { return this.m_cashid; } set { this.m_cashid = value; this.RaisePropertyChanged("cashid"); } }
        private string m_opertype = "";    //门店
        public string opertype { get { return this.m_opertype; } set { this.m_opertype = value; this.RaisePropertyChanged("opertype"); } }
    }
}
