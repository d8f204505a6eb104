/*
 * Search criteria and paging state for the loan list: a date range, free-text filters and page
 * counters, plus two display strings that summarise the result. The constructor sets the default
 * range to cover today, from midnight to 23:59:59. Callers report paging results by setting pages
 * and currentpage before total, because the total setter reads those two values into the texts.
 */
using System;

namespace Models.DtoModels.Leave
{
    public class LeaveQueryParameter: BaseModel
    {
        public LeaveQueryParameter() {
            this.starttime = DateTime.Today;
            // Midnight tomorrow minus one second gives 23:59:59 today, so the default range ends
            // at the last whole second of today.
            this.endtime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);

        }
        private DateTime _starttime;
        public DateTime starttime {
            get { return _starttime; }
            set
            {
                _starttime = value;
                RaisePropertyChanged("starttime");
            }
        }
        private DateTime _endtime;
        public DateTime endtime {
            get { return _endtime; }
            set
            {
                _endtime = value;
                RaisePropertyChanged("endtime");
            }
        }
        private string _feild;
        public string feild {
            get { return _feild; }
            set
            {
                _feild = value;
                RaisePropertyChanged("feild");
            }
        }
        private string _billno;
        public string billno {
            get { return _billno; }
            set
            {
                _billno = value;
                RaisePropertyChanged("billno");
            }
        }
        private string _sid;
        public string sid {
            get { return _sid; }
            set
            {
                _sid = value;
                RaisePropertyChanged("sid");
            }
        }
        /// <summary>
        /// pagesize, currentpage and pages raise no change notification; only assigning total
        /// refreshes the displayed paging text.
        /// </summary>
        private int _pagesize;
        public int pagesize {
            get { return _pagesize; }
            set { _pagesize = value; }
        }
        /// <summary>
        /// Page numbering counts from one, so a new query starts on the first page.
        /// </summary>
        private int _currentpage = 1;
        public int currentpage {
            get { return _currentpage; }
            set { _currentpage = value; }
        }
        private int _pages;
        public int pages {
            get { return _pages; }
            set { _pages = value; }
        }
        private int _total;
        public int total {
            get { return _total; }
            // Example: with pages 3 and currentpage 2, setting total to 25 gives "共3页25条记录" and
            // "2/3"; a later change to pages or currentpage alone leaves both texts unchanged.
            set { _total = value; displaypaytext = "共"+ this.pages.ToString()+"页"+value.ToString()+"条记录";
                displaypaytext1 = this.currentpage.ToString() + @"/" + pages.ToString();
            }
        }
        private string _displaypaytext="";
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set { _displaypaytext = value;
                RaisePropertyChanged("displaypaytext");
            }
        }
        private string _displaypaytext1 = "";
        public string displaypaytext1
        {
            get { return _displaypaytext1; }
            set
            {
                _displaypaytext1 = value;
                RaisePropertyChanged("displaypaytext1");
            }
        }
        /// <summary>
        /// cond and opertype start as empty strings rather than null, so they can be read without a
        /// null check before the user sets them.
        /// </summary>
        private string _cond = "";

        public string cond
        {
            get { return _cond; }
            set { _cond = value;
                RaisePropertyChanged("cond");
            }
        }
        private string _opertype = "";

        public string opertype
        {
            get { return _opertype; }
            set { _opertype = value;
                RaisePropertyChanged("opertype");
            }
        }
    }
}
