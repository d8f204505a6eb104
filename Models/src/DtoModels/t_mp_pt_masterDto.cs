/*
 * Holds the header of one promotion policy: its keys, name, date mode and range, promotion type,
 * per-channel switches, review and stop state, last updater, and a member-only switch. All
 * properties are plain stores with no validation or notification in their setters, so values
 * outside the listed codes are kept as given. promotionInfo.remark switches on billtype to choose
 * its display text.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_mp_pt_masterDto : BaseModel
    {


        private int _spid;
        /// <summary>
        /// 策略ID
        ///</summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }


        private int _sid;
        /// <summary>
        /// 站点ID
        ///</summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }


        private string _billid;
        /// <summary>
        /// 策略编号
        ///</summary>
        public string billid
        {
            get { return _billid; }
            set { _billid = value; }
        }


        private string _billno;
        /// <summary>
        /// 策略编码
        ///</summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }


        private string _name;
        /// <summary>
        /// 策略名称
        ///</summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The int flags posflag, scanflag, takeoutflag, applytype, stopflag and vipflag are set to
        /// 0 explicitly, which is also the int default. appflag and billtype get 0 from the
        /// language alone.
        /// </summary>
        private int _dateflag = 0;
        /// <summary>
        /// 日期标识 
        /// 0：不限制 
        /// 1：固定日期
        /// 2：周中任意天
        /// </summary>
        public int dateflag
        {
            get { return _dateflag; }
            set { _dateflag = value; }
        }

        /// <summary>
        /// Without assignment both dates hold DateTime.MinValue. Nothing here checks that startdate
        /// comes before enddate.
        /// </summary>
        private DateTime _startdate;
        /// <summary>
        /// 开始日期
        ///</summary>
        public DateTime startdate
        {
            get { return _startdate; }
            set { _startdate = value; }
        }


        private DateTime _enddate;
        /// <summary>
        /// 结束日期
        ///</summary>
        public DateTime enddate
        {
            get { return _enddate; }
            set { _enddate = value; }
        }


        /// <summary>
        /// No value from 0 to 3 is listed. A record whose billtype was never set therefore falls to
        /// the default branch of promotionInfo.remark and shows an empty remark.
        /// </summary>
        private int _billtype;
        /// <summary>
        /// 促销类型
        /// 4：买A送B
        /// 5:买A送价格最便宜的B
        /// 6:满X元商品优惠Y元
        /// 7:满X赠Y
        /// 8:消费满X元打折
        ///</summary>
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }


        /// <summary>
        /// A free-form string that is never parsed here, so its format depends entirely on whoever
        /// fills it.
        /// </summary>
        private string _effectday;
        /// <summary>
        /// 有效星期天
        ///</summary>
        public string effectday
        {
            get { return _effectday; }
            set { _effectday = value; }
        }

        private int _posflag = 0;
        /// <summary>
        /// POS标识
        /// 0：关闭
        /// 1：开启
        /// </summary>
        public int posflag
        {
            get { return _posflag; }
            set { _posflag = value; }
        }

        private int _scanflag = 0;
        /// <summary>
        /// 扫码关注标识
        /// 0：关闭
        /// 1：开启
        /// </summary>
        public int scanflag
        {
            get { return _scanflag; }
            set { _scanflag = value; }
        }

        private int _takeoutflag = 0;
        /// <summary>
        /// 外卖标识
        /// 0：关闭
        /// 1：开启
        /// </summary>
        public int takeoutflag
        {
            get { return _takeoutflag; }
            set { _takeoutflag = value; }
        }

        private int _applytype = 0;
        /// <summary>
        /// 支持员工促销员标识
        /// 0:不支持
        /// 1：支持
        ///</summary>
        public int applytype
        {
            get { return _applytype; }
            set { _applytype = value; }
        }


        /// <summary>
        /// Stored as a single int; this class neither checks nor splits the nested codes in the
        /// summary.
        /// </summary>
        private int _stopflag = 0;
        /// <summary>
        /// 终止标识
        /// 0：欲审核(0作废/1保存)
        /// 1：已审(2不准用/3准用)
        /// 2：终止
        /// </summary>
        public int stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }

        private int _appflag;
        /// <summary>
        /// 审批标识
        /// 0：未审批
        /// 1：已审批
        /// </summary>
        public int appflag
        {
            get { return _appflag; }
            set { _appflag = value; }
        }

        /// <summary>
        /// updateid and updatename are independent strings, so nothing here keeps them matched to
        /// each other.
        /// </summary>
        private string _updateid;
        public string updateid
        {
            get { return _updateid; }
            set { _updateid = value; }
        }

        private string _updatename;
        public string updatename
        {
            get { return _updatename; }
            set { _updatename = value; }
        }

        /// <summary>
        /// Like the other flags, only 0 and 1 are described, but any int is accepted.
        /// </summary>
        private int _vipflag = 0;
        /// <summary>
        /// 仅会员使用
        /// 0：非会员
        /// 1：会员 
        /// </summary>
        public int vipflag
        {
            get { return _vipflag; }
            set { _vipflag = value; }
        }
    }
}
