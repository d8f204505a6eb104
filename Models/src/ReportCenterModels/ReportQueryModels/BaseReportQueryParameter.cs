/*
 * Shared base for report query parameters: it seeds the date range when created, carries paging
 * values and filter fields, and raises change notifications so bound views refresh. The
 * constructor picks either the range stored on CommonParameter or the whole of today. Setting
 * total rewrites the page caption from currentpage and pages, so those two must be set before
 * total.
 */
using System;
using Models.Common;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class BaseReportQueryParameter:BaseModel
    {
        public BaseReportQueryParameter()
        {
            // When queryflag is 1 and both shared start and end times exist, both are copied in;
            // otherwise the range runs from today's midnight to 23:59:59. Both values go through
            // the property setters, so a date-only end value is stretched to the end of that day.
            if (CommonParameter.queryflag == 1 && (CommonParameter.querystarttime.HasValue && CommonParameter.queryendtime.HasValue))
            {
                startdate = CommonParameter.querystarttime.Value;
                enddate = CommonParameter.queryendtime.Value;
            }
            else
            {
                startdate = DateTime.Today;
                enddate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            }
        }

        private string _billno;
        /// <summary>
        /// 单号
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set {
                _billno = value;
                RaisePropertyChanged("billno");
            }
        }
        /// <summary>
        /// 每页显示几条
        /// </summary>
        public int pagesize { get; set; } = 8;
        /// <summary>
        /// 当前页数
        /// </summary>
        public int currentpage { get; set; } = 1;

        /// <summary>
        /// 总页数
        /// </summary>
        public int pages { get; set; }

        private int _total;
        /// <summary>
        /// 总记录数
        /// </summary>
        public int total
        {
            get { return _total; }
            // Only displaypaytext is notified here, not total itself. The caption reads
            // currentpage and pages at this moment, so setting total before them shows stale page
            // numbers. For example, with currentpage 2, pages 5 and total 37 it reads 第2页/共5页数37条.
            set {
                _total = value;
                displaypaytext = "第" + currentpage.ToString() + "页/共" + pages.ToString() + "页数" + value.ToString() + "条";
            }
        }

        /// <summary>
        /// 记录开始时间
        /// </summary>
        public DateTime m_startdate = DateTime.Now;
        /// <summary>
        /// 业务起始时间
        /// </summary>
        public DateTime startdate
        {
            get { return m_startdate; }
            set {
                
                m_startdate = value;
                RaisePropertyChanged("startdate");
            }
        }

        /// <summary>
        /// 记录结束时间
        /// </summary>
        DateTime m_enddate = DateTime.Now;
        /// <summary>
        /// 业务截止时间
        /// </summary>
        public DateTime enddate
        {
            get { return m_enddate; }
            set {
                // An end time of exactly midnight is treated as a whole day and replaced by
                // 23:59:59 of that same day, so a range picked by date alone includes all of its
                // last day. Any other time of day is kept as given.
                if (value == value.Date)
                {
                    m_enddate = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }
                else
                {
                    m_enddate = value;
                }
               
                RaisePropertyChanged("enddate");                
            }
        }
        private string _status = "";
        /// <summary>
        /// 状态  用于判断是否查询历史表
        /// </summary>
        public string status
        {
            get { return _status; }
            set {
                _status = value;
                RaisePropertyChanged("status");
            }
        }
        private string _displaypaytext = "";
        /// <summary>
        /// 显示翻页文本
        /// </summary>
        public string displaypaytext
        {
            get { return _displaypaytext; }
            set {
                _displaypaytext = value;
                RaisePropertyChanged("displaypaytext");
            }
        }
        string _cashid = "";
        /// <summary>
        /// 会话号.收银员号
        /// </summary>
        public string cashid
        {
            get { return _cashid; }
            set {
                _cashid = value;
                RaisePropertyChanged("cashid");
            }
        }
        private int _bsid = -1;
        /// <summary>
        /// 班结号
        /// </summary>
        public int bsid
        {
            get { return _bsid; }
            set { _bsid = value;
                RaisePropertyChanged("bsid");
            }
        }
    }
}
