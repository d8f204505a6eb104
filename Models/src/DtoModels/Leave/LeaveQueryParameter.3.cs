/*
 * Holds the filters and paging state for a leave list query. Filters are a time range, a search
 * field and keyword, a bill number, a salesperson id and an operation code. The constructor sets
 * the range to cover all of today. Assigning total rebuilds the page caption from currentpage and
 * pages, so those two must be set before total. pagesize, currentpage, pages and total raise no
 * change notification. The caption does notify, through RaisePropertyChanged from BaseModel.
 */
using System;

namespace Models.DtoModels.Leave
{
    /// <summary>
    /// 请假查询请求
    /// </summary>
    public class LeaveQueryParameter : BaseModel
    {
        private DateTime _starttime;
        private DateTime _endtime;
        private String _feild;
        private String _billno;
        private String _sid;
        private int _pagesize;
        private int _pages;
        private int _total;
        /// <summary>
        /// Paging starts on page 1. pagesize, pages and total start at 0.
        /// </summary>
        private int _currentpage = 1;
        private String _displaypaytext = "";
        private String _cond = "";
        /// <summary>
        /// Kept as text, empty by default, unlike the integer opertype on LeaveInfoDto.
        /// </summary>
        private String _opertype = "";

        public LeaveQueryParameter()
            : base()
        {
            // Today is midnight of the current date, so the range starts at 00:00:00.
            starttime = DateTime.Today;
            // Adding one day and then subtracting one second gives 23:59:59 of the current date,
            // so the range covers the whole day.
            endtime = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime starttime
        {
            get
            {
                return _starttime;
            }
            set
            {
                _starttime = value;
                this.RaisePropertyChanged("starttime");
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endtime
        {
            get
            {
                return _endtime;
            }
            set
            {
                _endtime = value;
                this.RaisePropertyChanged("endtime");
            }
        }
        /// <summary>
        /// 1按手机查询
        /// </summary>
        public String feild
        {
            get
            {
                return _feild;
            }
            set
            {
                _feild = value;

                this.RaisePropertyChanged("feild");
            }
        }
        /// <summary>
        /// 单号
        /// </summary>
        public String billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
                this.RaisePropertyChanged("billno");
            }
        }
        /// <summary>
        /// 销售员ID
        /// </summary>
        public String sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
                this.RaisePropertyChanged("sid");

            }
        }
        /// <summary>
        /// 每页几条
        /// </summary>
        public int pagesize
        {
            get
            {
                return _pagesize;
            }
            set
            {
                // Stored silently; a binding on pagesize will not see later changes.
                _pagesize = value;
            }
        }
        /// <summary>
        /// 当前第几页
        /// </summary>
        public int currentpage
        {
            get
            {
                return _currentpage;
            }
            set
            {
                // Changing the page alone does not refresh displaypaytext; only assigning total
                // does.
                _currentpage = value;
            }
        }
        /// <summary>
        /// 总计几页
        /// </summary>
        public int pages
        {
            get
            {
                return _pages;
            }
            set
            {
                _pages = value;
            }
        }
        /// <summary>
        /// 总计几条
        /// </summary>
        public int total
        {
            get
            {
                return _total;
            }
            set
            {
                _total = value;
                // The caption uses the current page and page count. For example, currentpage 2,
                // pages 5 and total 48 give 第2/5页 共48条. If pages is still 0, the caption shows
                // 第1/0页.
                this.displaypaytext = "第" + currentpage.ToString() + "/" + pages.ToString() + "页 共" + value.ToString() + "条";
            }
        }
        /// <summary>
        /// 显示文本
        /// </summary>
        public String displaypaytext
        {
            get
            {
                return _displaypaytext;
            }
            set
            {
                _displaypaytext = value;
                this.RaisePropertyChanged("displaypaytext");
            }
        }
        /// <summary>
        /// 关键词
        /// </summary>
        public String cond
        {
            get
            {
                return _cond;
            }
            set
            {
                _cond = value;
                this.RaisePropertyChanged("cond");
            }
        }
        /// <summary>
        /// 1请假2续假3销假
        /// </summary>
        public String opertype
        {
            get
            {
                return _opertype;
            }
            // Stored as given, including null, and announced to bindings.
            set
            {

                _opertype = value;
                this.RaisePropertyChanged("opertype");
            }
        }
    }
}
