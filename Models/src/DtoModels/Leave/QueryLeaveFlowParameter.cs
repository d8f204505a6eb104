/*
 * Holds the filter and paging state for querying hospitality bills and turns the paging counts
 * into ready-made text for the view. The filter properties raise change notifications through
 * NotificationObject. The paging properties pagesize, currentpage, pages and total only store
 * their values. The view learns of paging changes only through displaypaytext, which the total
 * setter rebuilds. Callers must therefore assign currentpage and pages before total, because the
 * text reads them at that moment.
 */
using System;


namespace Models.DtoModels.Leave
{
    public class QueryLeaveFlowParameter : NotificationObject
    {

        /// <summary>
        /// Sets the default range to the whole of the current day. Each value goes through its
        /// property, so notifications fire, though nothing can be subscribed yet.
        /// </summary>
        public QueryLeaveFlowParameter()
        {
            this.starttime = DateTime.Today;                            // 开始时间，默认为当日0点
            // Date.AddDays(1).AddSeconds(-1) gives the last second of today. For a call at 15:20
            // the range ends at 23:59:59 that same day, not at the next midnight.
            this.endtime = DateTime.Now.Date.AddDays(1).AddSeconds(-1); // 结束时间，默认为当日23:59:59
        }

        /// <summary>
        /// Both bounds are nullable, so a caller can clear either one. Nothing here checks that
        /// starttime is not after endtime.
        /// </summary>
        private DateTime? _starttime;

        /// <summary>
        /// 开始时间 对应数据表字段 checkout HB审批, 
        /// 但具体查的时候，会获取其他所有字段的最大值
        /// 找出大于开始时间的列
        /// </summary>
        public DateTime? starttime
        {
            get { return _starttime; }
            set
            {
                _starttime = value;
                RaisePropertyChanged("starttime");
            }
        }

        private DateTime? _endtime;
        /// <summary>
        /// 结束时间 对应数据表字段 checkout  HB审批, 
        /// 但具体查的时候，会获取其他所有字段的最大值，
        /// 找出小于结束时间的列
        /// </summary>
        public DateTime? endtime
        {
            get { return _endtime; }
            set
            {
                _endtime = value;
                RaisePropertyChanged("endtime");
            }
        }

        /// <summary>
        /// 限制范围  'checkout'-HB审批, 'dprintdate' -打印时间,'recheckout'-ERP审批
        /// </summary>
        private string _feild;
        public string feild
        {
            get { return _feild; }
            set
            {
                _feild = value;
                RaisePropertyChanged("feild");
            }
        }

        /// <summary>
        /// 过滤类型  ALL-所有单据, UNCHECKED-只有未审批(HB)单据, CHECKED-只有审(HB)批单据
        /// </summary>
        private string _type;
        public string type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged("type");
            }
        }
        /// <summary>
        /// 指定招待单单号
        /// </summary>
        private string _billno;
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                RaisePropertyChanged("billno");
            }
        }

        /// <summary>
        /// 自定义的where条件，和当前条件是and关系
        /// </summary>
        private string _cond;
        public string cond
        {
            get { return _cond; }
            set
            {
                _cond = value;
                RaisePropertyChanged("cond");
            }
        }

        /// <summary>
        /// 操作类型
        /// </summary>
        private string _opertype = "";
        public string opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                RaisePropertyChanged("opertype");
            }
        }


        /// <summary>
        /// 每页记录数，近端检索时如果<0 则返回整个页面,如果＝0则默认100
        /// </summary>
        private int _pagesize;
        /// <summary>
        /// Assigning it raises no notification and does not refresh displaypaytext.
        /// </summary>
        public int pagesize
        {
            get { return _pagesize; }
            set
            {
                _pagesize = value;
            }
        }

        /// <summary>
        /// 当前第几页
        /// </summary>
        private int _currentpage = 1;
        /// <summary>
        /// Starts at 1, so a query left unset asks for the first page.
        /// </summary>
        public int currentpage
        {
            get { return _currentpage; }
            set
            {
                _currentpage = value;
            }
        }
        /// <summary>
        /// 总共几页
        /// </summary>
        private int _pages;
        public int pages
        {
            get { return _pages; }
            set
            {
                _pages = value;
            }
        }

        /// <summary>
        /// 总记录数
        /// </summary>
        private int _total;
        public int total
        {
            get { return _total; }
            set
            {
                _total = value;
                // Builds the text from currentpage, pages and the new total. With currentpage 2,
                // pages 5 and total 87 it yields " 2/5  87  (项)". If currentpage or pages change
                // after this assignment, the text stays stale until total is set again.
                this.displaypaytext = " " + currentpage + "/" + pages + "  " + value + " " + " " + "(项)";
            }
        }

        private string _displaypaytext = "";
        /// <summary>
        /// 用以显示翻页的文字
        /// </summary>
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set
            {
                _displaypaytext = value;
                RaisePropertyChanged("displaypaytext");
            }

        }


    }
}
