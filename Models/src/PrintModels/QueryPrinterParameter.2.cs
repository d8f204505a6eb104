/*
 * Collects the filter and paging values for a print-log query: order and bill numbers, operation
 * type, status, page type, page index and size, and a start/end time window. Nearly all are
 * strings with textual defaults such as "0", "20" and "1", so they are passed on as text without
 * conversion; only currentpage is an int. Setters raise change notifications through
 * NotificationObject.GetPropertyName, except currentpage, which just stores. By default the time
 * window spans the whole day on which the instance is created.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 查询打印日志的参数
    /// </summary>
    public class QueryPrinterParameter : BaseModel
    {
        private string _pono = string.Empty;
        public string pono
        {
            get { return _pono; }
            set
            {
                _pono = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => pono));
            }
        }
        /// <summary>
        /// Text, defaulting to "0", while currentpage separately starts at 1; this class does not
        /// keep the two in step.
        /// </summary>
        private string _page = "0";
        public string page
        {
            get { return _page; }
            set
            {
                _page = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => page));
            }
        }
        /// <summary>
        /// Default page size is 20, kept as a string.
        /// </summary>
        private string _pagesize = "20";
        public string pagesize
        {
            get { return _pagesize; }
            set
            {
                _pagesize = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => pagesize));
            }
        }
        private string _opertype = "0";
        public string opertype
        {
            get { return _opertype; }
            set
            {
                _opertype = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => opertype));
            }
        }
        private string _billno = "0";
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => billno));
            }
        }
        /// <summary>
        /// 当前搜索页码
        /// </summary>
        private int _currentpage = 1;
        /// <summary>
        /// 当前搜索页码
        /// </summary>
        public int currentpage
        {
            // Raises no change notification, so observers are not told when the page number moves.
            get
            {
                return _currentpage;
            }
            set
            {
                _currentpage = value;
            }
        }

        /// <summary>
        /// A public field that backs starttime; writing it directly skips the notification the
        /// property setter raises. Its default is midnight of the creation day, formatted by
        /// DateTime.ToString in the current culture.
        /// </summary>
        public string m_starttime = DateTime.Today.ToString();
        /// <summary>
        /// 开始时间
        /// </summary>
        public string starttime
        {
            get
            {
                return m_starttime;
            }
            set
            {
                m_starttime = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => starttime));
            }
        }
        /// <summary>
        /// 结束时间
        /// </summary>
        private string _endtime = (DateTime.Today.AddDays(1).AddSeconds(-1)).ToString();
        /// <summary>
        /// 结束时间
        /// </summary>
        public string endtime
        {
            // Default is the last second of the creation day: Today is that day at 00:00:00,
            // AddDays(1) moves to the next midnight, and AddSeconds(-1) gives 23:59:59 of the same
            // day, formatted in the current culture.
            get { return _endtime; }
            set
            {
                _endtime = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => endtime));
            }
        }

        /// <summary>
        /// The backing field differs in case from the status property; the lambda supplies the
        /// property name, so notifications use "status".
        /// </summary>
        private string _Status = "1";

        public string status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => status));
            }
        }
        /// <summary>
        /// Backing field for pagetype, defaulting to "1"; the name does not match the property, but
        /// notifications use pagetype.
        /// </summary>
        private string _PagePageType = "1";

        public string pagetype
        {
            get { return _PagePageType; }
            set
            {
                _PagePageType = value;
                RaisePropertyChanged(NotificationObject.GetPropertyName(() => pagetype));
            }
        }
    }
}
