/*
 * Search and paging settings for visit lists, bound to the screen. The constructor sets the date
 * range to the whole of today. total also builds the two page-summary texts from pages and
 * currentpage. For that reason pages and currentpage must be set before total, or the texts show
 * stale numbers.
 */
using System;

namespace Models.DtoModels.Leave
{
    public class LeaveQueryParameter : BaseModel
    {
        public LeaveQueryParameter()
        {
            // Today from 00:00:00 to 23:59:59, one second before midnight.
            this.starttime = DateTime.Today;
            this.endtime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        }

        private DateTime _starttime;
        public DateTime starttime
        {
            get { return _starttime; }
            set
            {
                _starttime = value;
                this.RaisePropertyChanged("starttime");
            }
        }
        private DateTime _endtime;
        public DateTime endtime
        {
            get { return _endtime; }
            set
            {
                _endtime = value;
                this.RaisePropertyChanged("endtime");
            }
        }
        private string _feild;
        public string feild
        {
            get { return _feild; }
            set
            {
                _feild = value;
                this.RaisePropertyChanged("feild");
            }
        }
        private string _billno;
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                this.RaisePropertyChanged("billno");
            }
        }
        private string _sid;
        public string sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
                this.RaisePropertyChanged("sid");
            }
        }
        /// <summary>
        /// Left at 0 unless the caller sets it.
        /// </summary>
        public int pagesize { get; set; }
        /// <summary>
        /// Starts at 1, so the summary counts pages from one.
        /// </summary>
        public int currentpage { get; set; } = 1;
        public int pages { get; set; }
        private int _total;
        public int total
        {
            get { return _total; }
            // With pages 3, currentpage 2 and total 25, this gives "共3页，共25条" and "2/3". total
            // raises no notice itself; both texts do through their own setters.
            set
            {
                _total = value;
                displaypaytext = "共" + pages.ToString() + "页，共" + value.ToString() + "条";
                displaypaytext1 = currentpage.ToString() + "/" + pages.ToString();
            }
        }
        private string _displaypaytext = "";
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set
            {
                _displaypaytext = value;

                this.RaisePropertyChanged("displaypaytext");
            }
        }
        private string _displaypaytext1 = "";
        public string displaypaytext1
        {
            get { return _displaypaytext1; }
            set
            {
                _displaypaytext1 = value;
                this.RaisePropertyChanged("displaypaytext1");
            }
        }

        /// <summary>
        /// Starts empty rather than null, like opertype below.
        /// </summary>
        private string _cond = "";
        public string cond
        {
            get { return _cond; }
            set
            {
                _cond = value;
                this.RaisePropertyChanged("cond");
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
