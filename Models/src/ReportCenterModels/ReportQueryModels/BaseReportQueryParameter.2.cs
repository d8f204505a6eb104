/*
 * Shared base for the report query parameter classes in this namespace: it holds a date range,
 * paging values and a few filter fields. Most setters store the value and then call
 * RaisePropertyChanged with the string k6kuwEerD94 returns for a key. The constructor sets the
 * range to cover the whole current day. The total setter is the only code here that rebuilds
 * displaypaytext, and it reads currentpage and pages at that moment, so those two must be assigned
 * before total. pagesize, currentpage and pages raise no notification.
 */
using System;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class BaseReportQueryParameter : BaseModel
    {
        /// <summary>
        /// Sets the range to today 00:00:00 through 23:59:59. Midnight plus one day minus one
        /// second gives 23:59:59, which is not midnight, so the enddate setter stores it unchanged.
        /// Both assignments go through the setters and raise notifications.
        /// </summary>
        public BaseReportQueryParameter()
        {
            this.startdate = DateTime.Today;
            DateTime dt = DateTime.Now.Date;
            this.enddate = dt.AddDays(1).AddSeconds(-1);
        }
        /// <summary>
        /// Public field set to the current time and then overwritten by the constructor. Writing it
        /// directly skips startdate's setter and its notification.
        /// </summary>
        public DateTime m_startdate = DateTime.Now;
        DateTime m_enddate = DateTime.Now;
        #region 分页相关信息
        /// <summary>
        /// 单据编号
        /// </summary>
        private string m_billno = "";
        public string billno
        {
            get { return this.m_billno; }
            set
            {
                this.m_billno = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-81796069 ^ -2116085482));
            }
        }
        /// <summary>
        /// Backing field for pages, read and written with no notification.
        /// </summary>
        private int m_pages;
        /// <summary>
        /// 每页大小
        /// </summary>
        public int pagesize { get; set; } = 8;
        /// <summary>
        /// 当前页
        /// </summary>
        public int currentpage { get; set; } = 1;
        /// <summary>
        /// 总页数
        /// </summary>
        public int pages { get { return m_pages; } set { m_pages = value; } }
        /// <summary>
        /// 总条数
        /// </summary>
        private int m_total;
        /// <summary>
        /// Stores the count, then builds displaypaytext from four looked-up strings with
        /// currentpage, pages and the new total between them, in that order. With currentpage 2,
        /// pages 5 and total 37, the numbers 2, 5 and 37 appear in that order. A later change to
        /// currentpage or pages leaves the text stale until total is set again.
        /// </summary>
        public int total
        {
            get { return m_total; }
            set
            {
                m_total = value;
                this.displaypaytext = CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1249437427 ^ -1249438845) + currentpage.ToString() + CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(674992881 ^ 674990097) + pages.ToString() + CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1751905119 << 1 ^ -1722143249) + value.ToString() + CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1599567597 << 2 ^ -283401540);
            }

        }
        #endregion
        #region 查询条件
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime startdate
        {
            get { return this.m_startdate; }
            set
            {
                m_startdate = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1549146079 ^ 1549146353));
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime enddate
        {
            get
            { return this.m_enddate; }
            set
            {
                // A value whose time is exactly midnight is treated as a bare date and widened to
                // 23:59:59 that day; any other time is kept. A day at 00:00:00 becomes 23:59:59,
                // while 10:30 stays 10:30. So an end of exactly midnight can never be stored, and
                // the last second's fractions after 23:59:59.000 are not covered.
                if (value == value.Date)
                {
                    // The new DateTime has DateTimeKind.Unspecified, whatever Kind the incoming
                    // value carried.
                    this.m_enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    this.m_enddate = value;
                }
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-643674078 >> 2 ^ -164448119));
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        private string m_status = "";
        public string status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(618815252 ^ 618817988));
            }
        }
        /// <summary>
        /// The total setter overwrites this field; assigning displaypaytext directly also notifies,
        /// but the next total assignment replaces that text.
        /// </summary>
        private string m_displaypaytext = "";
        /// <summary>
        /// 显示
        /// </summary>
        public string displaypaytext
        {
            get { return m_displaypaytext; }
            set
            {
                this.m_displaypaytext = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-17969838 >> 1 ^ -13668751));
            }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        private string m_cashid = "";
        public string cashid
        {
            get { return m_cashid; }
            set { m_cashid = value; this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(668869047 ^ 668870333)); }
        }
        /// <summary>
        /// 班次
        /// </summary>
        private int m_bsid = -1;
        /// <summary>
        /// Starts at -1 rather than 0, and the setter takes any int without a range check.
        /// </summary>
        public int bsid
        {
            get { return m_bsid; }
            set { m_bsid = value; this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1281271538 ^ 1281273027)); }

        }
        #endregion
    }
}
