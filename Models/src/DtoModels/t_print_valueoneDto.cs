/*
 * Holds the values for one printed ticket as plain strings, with one private field behind each
 * public property. Every accessor reads or writes its field directly, with no parsing, formatting,
 * validation or cross-field logic, so amounts, counts and times arrive already formatted by
 * whoever fills the object. Nothing ties fields to each other: totals, per-person prices and
 * uppercase amounts are not computed here. Unset fields stay null, and any template reading them
 * must cope with that. An instance is simply filled and then read, with no required call order.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Marked serializable so formatters that honor the attribute can write and restore it; since
    /// every member is a string, a round trip keeps the exact text, nulls included.
    /// </summary>
    [Serializable]
    public class t_print_valueoneDto : NotificationObject
    {
        /// <summary>
        /// Because amt is a string, a value such as "12.50" is printed exactly as set, and no
        /// rounding or currency formatting happens here.
        /// </summary>
        private string _amt;
        /// <summary>
        /// 应收
        /// </summary>
        public string amt { get { return _amt; } set { _amt = value; } }

        /// <summary>
        /// arrivalmin and arrivaltime are independent fields. Setting one neither fills nor checks
        /// the other, so the caller must keep them consistent.
        /// </summary>
        private string _arrivalmin;
        /// <summary>
        /// 到店时间(分钟)
        /// </summary>
        public string arrivalmin { get { return _arrivalmin; } set { _arrivalmin = value; } }

        private string _arrivaltime;
        /// <summary>
        /// 到店时间
        /// </summary>
        public string arrivaltime { get { return _arrivaltime; } set { _arrivaltime = value; } }

        private string _billno;
        /// <summary>
        /// 订单号
        /// </summary>
        public string billno { get { return _billno; } set { _billno = value; } }

        /// <summary>
        /// capitalmoney is not derived from amt or totalamt in this class. The caller supplies the
        /// uppercase text, so it matches the numeric amount only if the caller makes it so.
        /// </summary>
        private string _capitalmoney;
        /// <summary>
        /// 大写金额
        /// </summary>
        public string capitalmoney { get { return _capitalmoney; } set { _capitalmoney = value; } }

        private string _createtime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public string createtime { get { return _createtime; } set { _createtime = value; } }

        private string _downpayment;
        /// <summary>
        /// 首付金额
        /// </summary>
        public string downpayment { get { return _downpayment; } set { _downpayment = value; } }

        /// <summary>
        /// giveamt and givemoney carry the same description but are separate fields, so a template
        /// reading one sees nothing written to the other.
        /// </summary>
        private string _giveamt;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string giveamt { get { return _giveamt; } set { _giveamt = value; } }

        private string _givemoney;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string givemoney { get { return _givemoney; } set { _givemoney = value; } }

        private string _logintime;
        /// <summary>
        /// 登入时间
        /// </summary>
        public string logintime { get { return _logintime; } set { _logintime = value; } }

        private string _logouttime;
        /// <summary>
        /// 登出时间
        /// </summary>
        public string logouttime { get { return _logouttime; } set { _logouttime = value; } }

        private string _machno;
        /// <summary>
        /// 机器号
        /// </summary>
        public string machno { get { return _machno; } set { _machno = value; } }

        private string _mobile;
        /// <summary>
        /// 手机号
        /// </summary>
        public string mobile { get { return _mobile; } set { _mobile = value; } }

        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// nowmoney is stored independently of amt and downpayment; no sum or difference of these
        /// is checked here.
        /// </summary>
        private string _nowmoney;
        /// <summary>
        /// 现结金额
        /// </summary>
        public string nowmoney { get { return _nowmoney; } set { _nowmoney = value; } }

        private string _opername;
        /// <summary>
        /// 操作人
        /// </summary>
        public string opername { get { return _opername; } set { _opername = value; } }

        private string _payway;
        /// <summary>
        /// 支付方式
        /// </summary>
        public string payway { get { return _payway; } set { _payway = value; } }

        private string _payinfo;
        /// <summary>
        /// 付款信息
        /// </summary>
        public string payinfo
        {
            get { return _payinfo; }
            set { _payinfo = value; }
        }

        /// <summary>
        /// perpersonprice is stored as given, not divided from a total by personnum here. For
        /// example, a total of 300 with personnum "4" prints 75 only if the caller computes and
        /// sets "75".
        /// </summary>
        private string _perpersonprice;
        /// <summary>
        /// 人均消费
        /// </summary>
        public string perpersonprice { get { return _perpersonprice; } set { _perpersonprice = value; } }

        /// <summary>
        /// person, salename and servername share one description yet are three separate fields,
        /// each printed only where a template refers to that exact name.
        /// </summary>
        private string _person;
        /// <summary>
        /// 服务员
        /// </summary>
        public string person { get { return _person; } set { _person = value; } }

        private string _personnum;
        /// <summary>
        /// 就餐人数
        /// </summary>
        public string personnum { get { return _personnum; } set { _personnum = value; } }

        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get { return _remark; } set { _remark = value; } }

        /// <summary>
        /// salecnt is text, so a count like "3" is never checked to be numeric or non-negative.
        /// </summary>
        private string _salecnt;
        /// <summary>
        /// 数量
        /// </summary>
        public string salecnt { get { return _salecnt; } set { _salecnt = value; } }

        private string _salename;
        /// <summary>
        /// 服务员
        /// </summary>
        public string salename { get { return _salename; } set { _salename = value; } }

        private string _servername;
        /// <summary>
        /// 服务员
        /// </summary>
        public string servername { get { return _servername; } set { _servername = value; } }

        private string _storename;
        /// <summary>
        /// 门店名
        /// </summary>
        public string storename { get { return _storename; } set { _storename = value; } }

        private string _tablecode;
        /// <summary>
        /// 桌台
        /// </summary>
        public string tablecode { get { return _tablecode; } set { _tablecode = value; } }

        private string _tablename;
        /// <summary>
        /// 桌台名称
        /// </summary>
        public string tablename { get { return _tablename; } set { _tablename = value; } }

        /// <summary>
        /// tablenames sits beside tablename as a separate value. Nothing here joins several table
        /// names into it or keeps the two in step.
        /// </summary>
        private string _tablenames;
        /// <summary>
        /// 桌台名称
        /// </summary>
        public string tablenames { get { return _tablenames; } set { _tablenames = value; } }

        private string _tableno;
        /// <summary>
        /// 桌台编号
        /// </summary>
        public string tableno { get { return _tableno; } set { _tableno = value; } }

        private string _takecode;
        /// <summary>
        /// 排号
        /// </summary>
        public string takecode { get { return _takecode; } set { _takecode = value; } }

        private string _totalamt;
        /// <summary>
        /// 总计
        /// </summary>
        public string totalamt { get { return _totalamt; } set { _totalamt = value; } }

        private string _typename;
        /// <summary>
        /// 类型
        /// </summary>
        public string typename { get { return _typename; } set { _typename = value; } }

        private string _validate;
        /// <summary>
        /// 有效期
        /// </summary>
        public string validate { get { return _validate; } set { _validate = value; } }

        private string _vipno;
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno { get { return _vipno; } set { _vipno = value; } }

        private string _vipname;
        /// <summary>
        /// 会员名字
        /// </summary>
        public string vipname { get { return _vipname; } set { _vipname = value; } }

        private string _customername;
        /// <summary>
        /// 顾客姓名
        /// </summary>
        public string customername { get { return _customername; } set { _customername = value; } }

        private string _tel;
        /// <summary>
        /// 顾客电话
        /// </summary>
        public string tel { get { return _tel; } set { _tel = value; } }

        private string _address;
        /// <summary>
        /// 地址
        /// </summary>
        public string address { get { return _address; } set { _address = value; } }

        private string _phoneList;
        /// <summary>
        /// 顾客电话出堂
        /// </summary>
        public string phoneList { get { return _phoneList; } set { _phoneList = value; } }

        private string _customer;
        /// <summary>
        /// 客户姓名
        /// </summary>
        public string customer { get { return _customer; } set { _customer = value; } }

        private string _isort;
        /// <summary>
        /// 排序
        /// </summary>
        public string isort { get { return _isort; } set { _isort = value; } }

        /// <summary>
        /// The new and old table pairs hold both sides of a table change. This class does not
        /// compare them, so equal old and new values are kept as given.
        /// </summary>
        private string _newtablename;
        /// <summary>
        /// 新桌位名称
        /// </summary>
        public string newtablename { get { return _newtablename; } set { _newtablename = value; } }

        private string _newtableno;
        /// <summary>
        /// 新桌位编号
        /// </summary>
        public string newtableno { get { return _newtableno; } set { _newtableno = value; } }

        private string _oldtablename;
        /// <summary>
        /// 老桌位名称
        /// </summary>
        public string oldtablename { get { return _oldtablename; } set { _oldtablename = value; } }

        private string _oldtableno;
        /// <summary>
        /// 老桌位编号
        /// </summary>
        public string oldtableno { get { return _oldtableno; } set { _oldtableno = value; } }

        /// <summary>
        /// updatetime, like createtime, logintime, logouttime and printtime, is free text with no
        /// enforced date format, so the printed form is whatever string the caller set.
        /// </summary>
        private string _updatetime;
        /// <summary>
        /// 修改时间
        /// </summary>
        public string updatetime { get { return _updatetime; } set { _updatetime = value; } }

        private string _zctype;
        /// <summary>
        /// 消费类型
        /// </summary>
        public string zctype { get { return _zctype; } set { _zctype = value; } }

        /// <summary>
        /// headlogo is only a string; nothing here loads or checks it, so what it must contain
        /// depends on the template that reads it.
        /// </summary>
        private string _headlogo;
        /// <summary>
        /// 头部Logo
        /// </summary>
        public string headlogo { get { return _headlogo; } set { _headlogo = value; } }

        private string _printrulename;
        /// <summary>
        /// 打印规则名称
        /// </summary>
        public string printrulename { get { return _printrulename; } set { _printrulename = value; } }

        private string _titlename;
        /// <summary>
        /// 标题名称
        /// </summary>
        public string titlename { get { return _titlename; } set { _titlename = value; } }

        /// <summary>
        /// orderpayment is not computed from the parts its description lists; the class only stores
        /// the figure. A caller that changes amt or giveamt must also reset this value for the
        /// printed total to match.
        /// </summary>
        private string _orderpayment;
        /// <summary>
        /// 总计(含服务费 + 实销 - 赠送 - 优惠)
        /// </summary>
        public string orderpayment { get { return _orderpayment; } set { _orderpayment = value; } }

        /// <summary>
        /// printtime is not stamped automatically; it stays null until the caller sets it.
        /// </summary>
        private string _printtime;
        /// <summary>
        /// 打印时间
        /// </summary>
        public string printtime { get { return _printtime; } set { _printtime = value; } }
	
    }
}
