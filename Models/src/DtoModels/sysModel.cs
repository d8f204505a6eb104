/*
 * Holds the order search filter a screen binds to, plus a radio-button option type.
 * QueryOrderParameter starts with a date range covering today. It turns an end date picked without
 * a time into the last second of that day. It rebuilds its paging caption whenever total is set,
 * from the currentpage and pages already present. Most filter fields raise change notifications;
 * the paging numbers do not, so only the caption reaches the screen.
 */
using System;
using Wpf.CheckControl;

namespace Models.DtoModels
{
    public class QueryOrderParameter : BaseModel
    {
        public QueryOrderParameter()
        {
            // The range runs from midnight today to today 23:59:59. The end value is not midnight,
            // so the enddate setter stores it unchanged.
            startdate = DateTime.Today;
            enddate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        }

        private string _billtype = "";
        public string billtype
        {
            get { return _billtype; }
            set { _billtype = value; this.RaisePropertyChanged("billtype"); }
        }

        private string _datetype = "全部时间";
        public string datetype
        {
            get { return _datetype; }
            set { _datetype = value; this.RaisePropertyChanged("datetype"); }
        }

        /// <summary>
        /// billno, vipcond and tabname start null, while the other string filters start as empty
        /// text, so callers reading these three should allow for null.
        /// </summary>
        private string _billno;
        public string billno
        {
            get { return _billno; }
            set { _billno = value; this.RaisePropertyChanged("billno"); }
        }

        private string _vipcond;
        public string vipcond
        {
            get { return _vipcond; }
            set { _vipcond = value; this.RaisePropertyChanged("vipcond"); }
        }

        private string _tabname;
        public string tabname
        {
            get { return _tabname; }
            set { _tabname = value; this.RaisePropertyChanged("tabname"); }
        }

        /// <summary>
        /// pagesize, currentpage and pages raise no notifications; they appear on screen only
        /// through the caption built in the total setter.
        /// </summary>
        private int _pagesize;
        public int pagesize
        {
            get { return _pagesize; }
            set { _pagesize = value; }
        }

        private int _currentpage = 1;
        public int currentpage
        {
            get { return _currentpage; }
            set { _currentpage = value; }
        }

        private int _pages;
        public int pages
        {
            get { return _pages; }
            set { _pages = value; }
        }

        private int _total;
        public int total
        {
            get { return _total; }
            set
            {
                _total = value;
                // Reads currentpage and pages as they are now, so both must be set before total:
                // page 2 of 5 with 93 rows gives 第2/5页 共93项. Changing either one afterwards leaves
                // the caption stale until total is set again.
                displaypaytext = "第" + currentpage.ToString() + "/" + pages.ToString() + "页 " + "共" + value.ToString() + "项";
            }
        }

        /// <summary>
        /// This public field is initialized to Now, but the constructor overwrites it. Unlike
        /// enddate, the startdate setter keeps any time of day as given.
        /// </summary>
        public DateTime m_startdate = DateTime.Now;
        public DateTime startdate
        {
            get { return m_startdate; }
            set { m_startdate = value; this.RaisePropertyChanged("startdate"); }
        }

        private DateTime _enddate = DateTime.Now;
        public DateTime enddate
        {
            get
            {
                return _enddate;
            }
            set
            {
                // A value with no time part is taken as a whole picked day, so 00:00:00 becomes
                // 23:59:59 on that same day and the range covers the entire day. An end time of
                // exactly midnight can therefore never be stored.
                if (value == value.Date)
                {
                    // The value is rebuilt from its parts, so its DateTimeKind comes out
                    // Unspecified whatever the input's Kind was.
                    _enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    _enddate = value;
                }

                this.RaisePropertyChanged("enddate");
            }
        }

        private string _status = "";
        public string status
        {
            get { return _status; }
            set { _status = value; this.RaisePropertyChanged("status"); }
        }

        private string _pccond = "";
        public string pccond
        {
            get { return _pccond; }
            set { _pccond = value; this.RaisePropertyChanged("pccond"); }
        }

        private string _displaypaytext = "";
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set { _displaypaytext = value; this.RaisePropertyChanged("displaypaytext"); }
        }

        private string _userid = "";
        public string userid
        {
            get { return _userid; }
            set { _userid = value; this.RaisePropertyChanged("userid"); }
        }

        private string _payid = "";
        public string payid
        {
            get { return _payid; }
            set
            {
                _payid = value;
                this.RaisePropertyChanged("payid");
            }
        }

        private string _cashid = "";
        public string cashid
        {
            get { return _cashid; }
            set
            {
                _cashid = value;
                this.RaisePropertyChanged("cashid");
            }
        }

        private string _opertype = "";
        public string opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                this.RaisePropertyChanged("opertype");
            }
        }
    }
}

namespace Models.DtoModels
{
    public class RadioButtonDto : BaseModel
    {
        /// <summary>
        /// Only IsChecked notifies. Name, Value and GroupName are plain auto-properties, so a bound
        /// screen will not see later changes to them.
        /// </summary>
        public string Name { get; set; }

        public string Value { get; set; }

        private bool _isChecked;
        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }
            set
            {
                this._isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }
        public string GroupName { get; set; }
    }
}
