/*
 * Defines a blacklisted scan-order record and the filter used to look such records up.
 * BlockOrderDto holds plain stored fields plus a display name that is computed from openid on each
 * read. GetBlockOrderParmDto holds the bill number, nickname, phone and time range entered as
 * search criteria. Every setter on the filter calls RaisePropertyChanged, and its time range
 * starts out as the whole of the day the object is created.
 */
using System;

namespace Models.DtoModels.ScanOrder
{
    /// <summary>
    /// 拉黑订单记录表
    /// </summary>
    public class BlockOrderDto : BaseModel
    {
        /// <summary>
        /// Row position within a paged result; like the other stored fields of this class, its
        /// setter does not call RaisePropertyChanged.
        /// </summary>
        private int _PAGE_ROW_NUMBER;
        /// <summary>
        /// PAGE_ROW_NUMBER
        /// </summary>
        public int PAGE_ROW_NUMBER
        {
            get { return _PAGE_ROW_NUMBER; }
            set { _PAGE_ROW_NUMBER = value; }
        }
        
        /// <summary>
        /// 当前订单号
        /// </summary>
        private string _saleid;

        /// <summary>
        /// 当前订单号
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }
        private string _openid;

        /// <summary>
        /// 微信openid
        /// </summary>
        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }

        private DateTime _deltime;

        /// <summary>
        /// 当前时间
        /// </summary>
        public DateTime deltime
        {
            get { return _deltime; }
            set { _deltime = value; }
        }

        private int _spid;

        /// <summary>
        ///连锁id 
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;

        /// <summary>
        /// 商铺id
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        private string _wxname;

        /// <summary>
        /// 微信昵称
        /// </summary>
        public string wxname
        {
            get { return _wxname; }
            set { _wxname = value; }
        }

        private string _tel;

        /// <summary>
        /// 手机号
        /// </summary>
        public string tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        private string _billno;

        /// <summary>
        /// 账单流水号
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        private string _wximage;

        /// <summary>
        /// 微信图片
        /// </summary>
        public string wximage
        {
            get { return _wximage; }
            set { _wximage = value; }
        }

        /// <summary>
        /// 拉黑订单使用人
        /// </summary>
        public string orderusername
        {
            get 
            {
                // Builds the name from the last six characters of openid, e.g. openid "oAbc123456"
                // gives "用户123456"; a null, empty or whitespace-only openid gives an empty string.
                // An openid shorter than six characters gives Substring a negative start, which
                // throws ArgumentOutOfRangeException, so values reaching here must be at least six
                // characters long.
                if (!string.IsNullOrWhiteSpace(openid))
                {
                    return "用户" + openid.Substring(openid.Length - 6);
                }
                return "";
            }
            set 
            {
                // The assigned value is not stored; the setter only calls RaisePropertyChanged,
                // and the getter recomputes the name from openid on the next read.
                RaisePropertyChanged("orderusername");
            }
        }
    }
    /// <summary>
    /// 获取拉黑订单参数
    /// </summary>
    public class GetBlockOrderParmDto : BaseModel
    {
        private string _billno;

        /// <summary>
        /// 账单流水号
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
                // Each filter setter stores the value before calling RaisePropertyChanged, so
                // anything reacting to the notification reads the new value.
                RaisePropertyChanged("billno");
            }
        }

        private string _wxname;

        /// <summary>
        /// 微信昵称
        /// </summary>
        public string wxname
        {
            get { return _wxname; }
            set
            {
                _wxname = value;
                RaisePropertyChanged("wxname");
            }
        }

        private string _tel;

        /// <summary>
        /// 手机号
        /// </summary>
        public string tel
        {
            get { return _tel; }
            set
            {
                _tel = value;
                RaisePropertyChanged("tel");
            }
        }

        /// <summary>
        /// Defaults to midnight at the start of the day the filter object is created.
        /// </summary>
        private DateTime _starttime = DateTime.Now.Date;
        
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime starttime
        {
            get { return _starttime; }
            set
            {
                _starttime = value;
                RaisePropertyChanged("starttime");
            }
        }

        /// <summary>
        /// Defaults to 23:59:59 on the creation day, so together with starttime a fresh filter
        /// covers that whole day down to its last whole second.
        /// </summary>
        private DateTime _endtime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime endtime
        {
            get { return _endtime; }
            set
            {
                _endtime = value;
                RaisePropertyChanged("endtime");
            }
        }
    }
}
