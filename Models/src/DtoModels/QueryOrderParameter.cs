/*
 * Holds the order search criteria and paging state that a view binds to, with most filter setters
 * raising PropertyChanged through BaseModel. The constructor chooses the date range. When
 * CommonParameter.queryflag is 1 and both saved start and end times exist, it reuses the saved range.
 * Otherwise it uses today from midnight to 23:59:59. Both values go through the startdate and
 * enddate setters, so enddate's end-of-day rule and the notifications apply from the start. The
 * total setter rebuilds the page caption from currentpage and pages, so those two must be set
 * before total.
 */
using Models.Common;
using System;

namespace Models.DtoModels
{
    public class QueryOrderParameter : BaseModel
    {
        private string _billno;
        private string _vipcond;
        private string _tabname;
        private int _pagesize;
        private int _currentpage = 1;
        private int _pages;
        private int _total;
        private string _billtype = "";
        /// <summary>
        /// Public, unlike the other backing fields; writing it directly skips the PropertyChanged
        /// that the startdate property raises.
        /// </summary>
        public DateTime m_startdate = DateTime.Now;
        private DateTime _enddate = DateTime.Now;
        private string _status = "";
        private string _pccond = "";
        private string _displaypaytext = "";
        private string _userid = "";
        private string _payid = "";
        private string _cashid = "";
        private string _opertype = "";
        private string _datetype = "下单时间";
        public QueryOrderParameter()
        {
            // Both saved times are cast to DateTime only when both are present, so the saved range
            // is taken as a pair.
            if (CommonParameter.queryflag == 1 && (CommonParameter.querystarttime != null && CommonParameter.queryendtime != null))
            {
                startdate = (DateTime)CommonParameter.querystarttime;
                enddate = (DateTime)CommonParameter.queryendtime;
            }
            else
            {
                // The default range covers all of today: startdate is today's midnight.
                startdate = DateTime.Today;
                // For example, at 14:30 now.Date gives 00:00 today, AddDays(1) gives midnight
                // tonight, and AddSeconds(-1) gives 23:59:59 today. That value is not a midnight,
                // so the enddate setter keeps it unchanged.
                DateTime now = DateTime.Now;
                now = now.Date;
                now = now.AddDays(1);
                enddate = now.AddSeconds(-1);
            }
           
        }
        public string billtype
        {
            get { return _billtype; }
            set
            {
                _billtype = value;
                RaisePropertyChanged("billtype");
            }
        }
        public string datetype
        {
            get { return _datetype; }
            set
            {
                _datetype = value;
                RaisePropertyChanged("datetype");
            }
        }
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                RaisePropertyChanged("billno");
            }
        }
        public string vipcond
        {
            get { return _vipcond; }
            set
            {
                _vipcond = value;
                RaisePropertyChanged("vipcond");
            }
        }
        public string tabname
        {
            get { return _tabname; }
            set
            {
                _tabname = value;
                RaisePropertyChanged("tabname");
            }
        }
        /// <summary>
        /// pagesize, currentpage and pages raise no notification; a change to them shows in
        /// displaypaytext only the next time total is assigned.
        /// </summary>
        public int pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }
        public int currentpage
        {
            get { return _currentpage; }
            set { _currentpage = value; }
        }
        public int pages
        {
            get { return _pages; }
            set { _pages = value; }
        }
        public int total
        {
            get { return _total; }
            set
            {
                _total = value;
                // The caption is built from the current page, the page count and the new total.
                // With currentpage 2, pages 5 and total 48 it reads "第2/5页 共  48条". If currentpage
                // or pages is set after total, the caption keeps the old numbers.
                displaypaytext = "第" + this.currentpage.ToString() + "/" + this.pages.ToString() + "页 共  " + value.ToString() + "条";
            }
        }
        public DateTime startdate
        {
            get { return m_startdate; }
            set
            {
                m_startdate = value;
                RaisePropertyChanged("startdate");
            }

        }
        public DateTime enddate
        {
            get { return _enddate; }
            set
            {
                // A value at exactly midnight, such as a date picked without a time, is moved to
                // 23:59:59 of the same day so that the range covers the whole end day. For
                // example, 00:00:00 becomes 23:59:59, while 18:00 is kept as is. A midnight value
                // with any milliseconds does not equal value.Date and is also kept unchanged.
                if (value == value.Date)
                {
                    _enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    _enddate = value;
                }
                RaisePropertyChanged("enddate");
            }

        }
        public string status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("status");
            }
        }
        public string pccond
        {
            get { return _pccond; }
            set
            {
                _pccond = value;
                RaisePropertyChanged("pccond");
            }
        }
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set
            {
                _displaypaytext = value;
                RaisePropertyChanged("displaypaytext");
            }
        }
        public string userid
        {
            get { return _userid; }
            set
            {
                _userid = value;
                RaisePropertyChanged("userid");
            }
        }
        public string payid
        {
            get { return _payid; }
            set
            {
                _payid = value;
                RaisePropertyChanged("payid");
            }
        }
        public string cashid
        {
            get { return _cashid; }
            set
            {
                _cashid = value;
                RaisePropertyChanged("cashid");
            }
        }
        public string opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                RaisePropertyChanged("opertype");
            }
        }
    }
}
