/*
 * Holds the filter and paging values for a print-job query: serial number, order number, order
 * type, print status, lock state, page number and page size, and a start/end time window. Every
 * value except currentpage is a string with a backing field. Most setters store the value first
 * and then pass the property name to RaisePropertyChanged from BaseModel. The constructor fills in
 * defaults (page "1", 20 rows per page, order type "1", status "0") and sets the time window to
 * the whole of the current local day.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印机xml.config参数
    /// </summary>
    public class QueryPrinterParameter : BaseModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public QueryPrinterParameter()
        {
            m_pono = ""; //流水号
            m_page = "1";//当前页数
            // The page size is kept as text, like page, so "20" is a string and not a number.
            m_pagesize = "20"; //每页数据最大值
            m_opertype = "1"; //订单类型
            // currentpage is an int kept separately from the string page; the constructor sets
            // both to 1, and nothing here keeps them in step afterwards.
            m_currentpage = 1;
            m_starttime = System.DateTime.Now.ToString();
            m_endtime = System.DateTime.Now.ToString();
            m_status = "0";

            //默认当天

            // 设置当前的日期
            DateTime TodayTime = DateTime.Today;
            // 设置查询时间，按天为单位
            starttime = TodayTime.ToString();
            // Midnight tomorrow minus one second is 23:59:59 today, so with starttime at 00:00:00
            // the range covers the whole day inclusively. Both bounds are set through the
            // properties, which also raises notifications for them, and DateTime.ToString()
            // formats them in the current culture's default date-time form.
            endtime = DateTime.Now.Date.AddDays(1).AddSeconds(-1).ToString();
        }
        
        /// <summary>
        /// The constructor sets this to "", so a new query has an empty serial number rather than
        /// null.
        /// </summary>
        private string m_pono;
        /// <summary>
        /// 流水号
        /// </summary>
        public string pono
        {
            get { return m_pono; }
            set
            {
                m_pono = value;
                RaisePropertyChanged("pono");
            }
        }

        private string m_page;
        /// <summary>
        /// 当前页码
        /// </summary>
        public string page
        {
            get { return m_page; }
            set
            {
                m_page = value;
                RaisePropertyChanged("page");
            }
        }

        private string m_pagesize;
        /// <summary>
        /// 每页最大记录数
        /// </summary>
        public string pagesize
        {
            get { return m_pagesize; }
            set
            {
                m_pagesize = value;
                RaisePropertyChanged("pagesize");
            }
        }

        private string m_opertype;
        /// <summary>
        /// 订单类型
        /// </summary>
        public string opertype
        {
            get { return m_opertype; }
            set
            {
                m_opertype = value;
                RaisePropertyChanged("opertype");
            }
        }

        /// <summary>
        /// The constructor does not set this field, so billno is null until assigned; m_pagetype
        /// below is the same.
        /// </summary>
        private string m_billno;
        /// <summary>
        /// 订单号
        /// </summary>
        public string billno
        {
            get { return m_billno; }
            set
            {
                m_billno = value;
                RaisePropertyChanged("billno");
            }
        }

        private int m_currentpage;
        /// <summary>
        /// 点击查询下移的页数（等于0永远显示第一页）
        /// </summary>
        public int currentpage
        {
            get { return m_currentpage; }
            set
            {
                // Unlike the other setters, this one raises no change notification.
                m_currentpage = value;
            }
        }


        public string m_starttime;
        /// <summary>
        /// 查询开始时间
        /// </summary>
        public string starttime
        {
            get { return m_starttime; }
            set
            {
                m_starttime = value;
                RaisePropertyChanged("starttime");
            }
        }


        private string m_endtime;
        /// <summary>
        /// 查询结束时间
        /// </summary>
        public string endtime
        {
            get { return m_endtime; }
            set
            {
                m_endtime = value;
                RaisePropertyChanged("endtime");
            }
        }

        /// <summary>
        /// The constructor sets "0", so a new query filters on that status code; the setter accepts
        /// any string.
        /// </summary>
        private string m_status;
        /// <summary>
        /// 打印状态
        /// 0=未打印
        /// 1=已打印
        /// _=全部
        /// </summary>
        public string status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
            }
        }

        private string m_pagetype;
        /// <summary>
        /// 单据是否已经锁定
        /// 0=没有被锁定
        /// 1=被锁定
        /// _=全部
        /// </summary>
        public string pagetype
        {
            get { return m_pagetype; }
            set
            {
                m_pagetype = value;
                RaisePropertyChanged("pagetype");
            }
        }
    }
}
