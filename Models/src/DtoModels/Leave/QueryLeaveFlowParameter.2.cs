/*
 * Search and paging settings for the deposit and take-out history. Its date range can be left
 * empty, and it starts as the whole of today. It builds one page summary that includes the current
 * page. As with the visit search, pages and currentpage must be set before total, so that the
 * summary shows current numbers.
 */
using System;

namespace Models.DtoModels.Leave
{
    public class QueryLeaveFlowParameter : NotificationObject
    {
        public QueryLeaveFlowParameter()
        {
            this.starttime = DateTime.Today;
            // The last second of today, 23:59:59.
            this.endtime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        }

        private DateTime? _starttime;
        public DateTime? starttime
        {
            get { return _starttime; }
            set
            {
                _starttime = value;
                this.RaisePropertyChanged("starttime");
            }
        }
        private DateTime? _endtime;
        public DateTime? endtime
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
        private string _type;
        public string type
        {
            get { return _type; }
            set
            {
                _type = value;
                this.RaisePropertyChanged("type");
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
        /// <summary>
        /// Starts null, not empty, unlike opertype below.
        /// </summary>
        private string _cond;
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
        /// <summary>
        /// Left at 0 unless the caller sets it; currentpage starts at 1.
        /// </summary>
        public int pagesize { get; set; }
        public int currentpage { get; set; } = 1;
        public int pages { get; set; }
        private int _total;
        public int total
        {
            get { return _total; }
            // With currentpage 2, pages 3 and total 25, this gives "第2页，共3页，共25条". total itself
            // raises no change notice.
            set
            {
                _total = value;
                displaypaytext = "第" + currentpage.ToString() + "页，共" + pages.ToString() + "页，共" + value.ToString() + "条";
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
    }
}
