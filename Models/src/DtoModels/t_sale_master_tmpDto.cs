/*
 * Holds one order's header as a serializable object: most properties only wrap a backing field,
 * some setters raise change notifications, and a few getters compute a value each time they are
 * read. The amounts flow from amt, payment and RemoveZero into Dueinamt, which is the amount still
 * due after clamping and rounding. Divided by rate, the same inputs produce Showamt, ShowPayment
 * and ShowDueinamt. Each computed getter also writes its result back into its backing field, so
 * those fields hold the last value read, and ShowDueinamt is only current after Dueinamt has been
 * read. The reservation status sets a message and a visibility value through their own setters,
 * while openMinutes and totalretailamt are worked out on read from billdate and from three
 * amounts.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using System.Windows;

namespace Models.DtoModels
{
    /// <summary>
    /// 订单主表
    /// </summary>
    [Serializable]
    public class t_sale_master_tmpDto : BaseModel
    {
        #region 字段
        /// <summary>
        /// ID
        /// </summary>
        private int _spid;
        /// <summary>
        /// 门店ID
        /// </summary>
        private int _sid;
        /// <summary>
        /// 自定义单号
        /// </summary>
        private string _saleid;
        /// <summary>
        /// 单据编号
        /// </summary>
        private string _billno;
        /// <summary>
        /// 单据日期
        /// </summary>
        private DateTime _billdate;
        /// <summary>
        /// 桌位ID
        /// </summary>
        private string _tableid;
        /// <summary>
        /// 桌位号码
        /// </summary>
        private string _tablecode;
        /// <summary>
        /// 桌位名称
        /// </summary>
        private string _tablename;
        /// <summary>
        /// 桌位编码
        /// </summary>
        private string _tableno;
        /// <summary>
        /// 桌位状态
        /// </summary>
        private EnumTableStatus _tablestatus;
        /// <summary>
        /// 会员ID
        /// </summary>
        private string _vipid;
        /// <summary>
        /// 会员代码
        /// </summary>
        private string _vipno;
        /// <summary>
        /// 会员姓名
        /// </summary>
        private string _vipname;
        /// <summary>
        /// 会员手机号码
        /// </summary>
        private string _vipmobile;
        /// <summary>
        /// 零售金额
        /// </summary>
        private decimal _retailamt;
        /// <summary>
        /// 折扣金额
        /// </summary>
        private decimal _dscamt;
        /// <summary>
        /// 成交金额
        /// </summary>
        private decimal _amt;
        /// <summary>
        /// 加收金额
        /// </summary>
        private decimal _addamt;
        /// <summary>
        /// 收银金额
        /// </summary>
        private decimal _payment;
        /// <summary>
        /// 找零金额
        /// </summary>
        private decimal _changeamt;
        /// <summary>
        /// 单据类型
        /// </summary>
        private int _billtype = 1;
        /// <summary>
        /// 美团券单号
        /// </summary>
        private string _mallbillid;
        /// <summary>
        /// 未删除/已删除
        /// </summary>
        private int _makedataflag;
        /// <summary>
        /// 是否已经上传
        /// </summary>
        private int _upflag;
        /// <summary>
        /// 收银员ID
        /// </summary>
        private string _cashid;
        /// <summary>
        /// 收银员名称
        /// </summary>
        private string _cashname;
        /// <summary>
        /// 服务员ID
        /// </summary>
        private string _serverid;
        /// <summary>
        /// 服务员名称
        /// </summary>
        private string _servername;
        /// <summary>
        /// 机台代码
        /// </summary>
        private string _machno;
        /// <summary>
        /// 外卖类型
        /// </summary>
        private int _takeouttype;
        /// <summary>
        /// 本地单号
        /// </summary>
        private string _localbillno;
        /// <summary>
        /// 退菜单号
        /// </summary>
        private string _returnbillno;
        /// <summary>
        /// 人数
        /// </summary>
        private int _personnum;
        /// <summary>
        /// 成交人数
        /// </summary>
        private int _person;
        /// <summary>
        /// 数据标志
        /// </summary>
        private int _dataiflag;
        /// <summary>
        /// 分台桌位ID
        /// </summary>
        private string _unitableid;
        /// <summary>
        /// 分台桌位号
        /// </summary>
        private string _unitableno;
        /// <summary>
        /// 所有换台桌位名称
        /// </summary>
        private string _allunitablenames;
        /// <summary>
        /// 并台桌位ID
        /// </summary>
        private string _dataitableid;
        /// <summary>
        /// 服务费
        /// </summary>
        private decimal _serviceamt;
        /// <summary>
        /// 备注
        /// </summary>
        private string _remark;
        /// <summary>
        /// 整单并台/换台锁定
        /// </summary>
        private int _lockflag;
        /// <summary>
        /// 桌位类型ID
        /// </summary>
        private string _tabletypeid;
        /// <summary>
        /// Starts at one, so the display amounts equal the stored amounts until another rate is
        /// set. A zero rate is never used as a divisor; in that case the three Show getters keep
        /// and return their last stored value.
        /// </summary>
        private decimal _rate = decimal.One;
        /// <summary>
        /// Holds the last result of the Showamt getter, or a value written through its setter. The
        /// getter overwrites it on every read while rate is non-zero, so a value set directly only
        /// survives a read when rate is zero.
        /// </summary>
        private decimal _Showamt;
        /// <summary>
        /// Caches the same way as _Showamt, but is filled from payment divided by rate in the
        /// ShowPayment getter.
        /// </summary>
        private decimal _ShowPayment;
        /// <summary>
        /// Filled from _Dueinamt divided by rate. _Dueinamt is only refreshed when Dueinamt is
        /// read, so this follows the most recent read of Dueinamt rather than the current amt and
        /// payment.
        /// </summary>
        private decimal _ShowDueinamt;
        /// <summary>
        /// 实收金额-应收金额
        /// </summary>
        private decimal _Dueinamt;
        /// <summary>
        /// 抹零金额
        /// </summary>
        private decimal _RemoveZero;
        /// <summary>
        /// 四舍五入金额
        /// </summary>
        private decimal _roundamt;
        /// <summary>
        /// 抹零和四舍五入金额
        /// </summary>
        private decimal _HandRemoveZeroAmt;
        /// <summary>
        /// 最低消费
        /// </summary>
        private decimal _lowamt;
        /// <summary>
        /// 操作类型  1开台，2加菜，3退菜，4退货，5整单转账，6换台，并台，特价处理，折扣处理，单品改价，收银改价，押金处理，授权，改密码
        /// </summary>
        private int _opertype = 1;
        /// <summary>
        /// 转账时间
        /// </summary>
        private DateTime _paytime;
        /// <summary>
        ///  抹零-买单折扣金额
        /// </summary>
        private decimal _cxreduceamt;
        /// <summary>
        /// 	线上美团类型的订单时,payamt显示
        /// </summary>
        private decimal _takeoutpayamt;
        /// <summary>
        /// 外卖配送费
        /// </summary>
        private decimal _deliverfee;
        /// <summary>
        /// 操作备注
        /// </summary>
        private string _operremark;
        /// <summary>
        /// 操作金额
        /// </summary>
        private decimal _operamt;
        /// <summary>
        /// 数量
        /// </summary>
        private decimal _qty;
        /// <summary>
        /// 自定义序号
        /// </summary>
        private decimal _rowcount;
        /// <summary>
        /// 桌位名称
        /// </summary>
        private string _unitablename;
        /// <summary>
        /// 点菜宝上面，显示桌位的方式 1下单时输入桌位 2扫码输入桌位情况
        /// </summary>
        private int _billflag;
        /// <summary>
        /// 点菜宝上面新增字段标识空闲桌号是否是中单时输入的
        /// </summary>
        private int _tablenobyinput;
        /// <summary>
        /// 产品改变标志
        /// </summary>
        private int _prodchgflag;
        /// <summary>
        /// 3 位单号
        /// </summary>
        private string _realbillno;
        /// <summary>
        /// 点餐号
        /// </summary>
        private string _ordernumber;
        /// <summary>
        /// 打印备注
        /// </summary>
        private string _printremark;
        /// <summary>
        /// 外卖类型1堂食2外卖3打包4预点
        /// </summary>
        private int _takeout;
        /// <summary>
        /// 外卖订单序号
        /// </summary>
        private int _takeoutsort;
        /// <summary>
        /// 外卖信息
        /// </summary>
        private string _togoinfo;
        /// <summary>
        /// 产品改变标志0无改变，1新增，2减单，3修改数量
        /// </summary>
        private int _togoflag;
        /// <summary>
        /// 预订状态
        /// 0 无预订  1已预订 2已提醒 3迟到  4超时15分钟的锁定 
        /// </summary>
        public int m_resevrestatus = 0;
        /// <summary>
        /// 提示信息
        /// </summary>
        private string _resevremsg;
        /// <summary>
        /// 预订信息可见性
        /// </summary>
        private System.Windows.Visibility _resevreVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 商品列表
        /// </summary>
        private List<t_sale_detail_tmpDto> _detailList;
        /// <summary>
        /// 挂起标志
        /// </summary>
        private int _hangflag;
        /// <summary>
        /// 外卖取餐号
        /// </summary>
        private string _takecode;
        /// <summary>
        /// 客户姓名
        /// </summary>
        private string _customername;
        /// <summary>
        /// 手机号
        /// </summary>
        private string _tel;
        /// <summary>
        /// 送餐地址
        /// </summary>
        private string _address;
        /// <summary>
        /// 配送费
        /// </summary>
        private decimal _psprice;
        /// <summary>
        /// 打包费
        /// </summary>
        private decimal _bagamt;
        /// <summary>
        /// 商家活动金额
        /// </summary>
        private decimal _takeoutfavour;
        /// <summary>
        /// 餐厅减免费用
        /// </summary>
        private decimal _shopfavour;
        /// <summary>
        /// 计价类型
        /// </summary>
        private int _mealtype;
        /// <summary>
        /// 打印厨单标识
        /// </summary>
        private int _printkdflag;
        /// <summary>
        /// 打印操作单标识
        /// </summary>
        private int _printcpdflag;
        /// <summary>
        /// 旧桌台名称
        /// </summary>
        private string _oldtablename;
        /// <summary>
        /// 旧桌台号码
        /// </summary>
        private string _oldtablecode;
        /// <summary>
        /// 新桌台名称
        /// </summary>
        private string _newtablename;
        /// <summary>
        /// 新桌台号码
        /// </summary>
        private string _newtablecode;
        /// <summary>
        /// 逐单打印退菜单打印标识
        /// </summary>
        private int _prnretflag;
        #endregion

        #region 属性

        /// <summary>
        /// ID
        /// </summary>
        public int spid { get { return _spid; } set { _spid = value; } }
        /// <summary>
        /// 门店ID
        /// </summary>
        public int sid { get { return _sid; } set { _sid = value; } }
        /// <summary>
        /// 自定义单号
        /// </summary>
        public string saleid { get { return _saleid; } set { _saleid = value; } }
        /// <summary>
        /// 单据编号
        /// </summary>
        public string billno { get { return _billno; } set { _billno = value; } }
        /// <summary>
        /// 单据日期
        /// </summary>
        public DateTime billdate
        {
            // openMinutes reads this field directly, so elapsed time always counts from the date
            // assigned most recently.
            get { return _billdate; }
            set
            {
                // Leaving this at default(DateTime) makes openMinutes report zero rather than the
                // minutes since year one.
                _billdate = value;
                // Both notifications fire on every assignment, even when the new date equals the
                // old one, because the setter makes no equality check.
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 桌位ID
        /// </summary>
        public string tableid { get { return _tableid; } set { _tableid = value; } }
        /// <summary>
        /// 桌位号码
        /// </summary>
        public string tablecode { get { return _tablecode; } set { _tablecode = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 桌位名称
        /// </summary>
        public string tablename { get { return _tablename; } set { _tablename = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 桌位编码
        /// </summary>
        public string tableno { get { return _tableno; } set { _tableno = value; } }
        /// <summary>
        /// 桌位状态
        /// </summary>
        public EnumTableStatus tablestatus
        {
            // No other member writes _tablestatus, so this setter is the only place where a change
            // to tablestatusText can start; the text is derived on read and has no stored copy to
            // refresh.
            get { return _tablestatus; }
            set
            {
                // The field is stored before the notifications fire, so a listener that reads
                // tablestatusText during the callback already sees the new label.
                _tablestatus = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 桌位状态文本
        /// </summary>
        public virtual string tablestatusText
        {
            get
            {
                // Maps each of the five named statuses to a fixed label. Any other value, such as
                // an integer cast to the enum with no named member, falls to the default branch.
                switch (_tablestatus)
                {
                    case EnumTableStatus.Free:
                        return "unreadable";
                    case EnumTableStatus.ToBeOrder:
                        return "unreadable";
                    case EnumTableStatus.ToBePay:
                        return "unreadable";
                    case EnumTableStatus.PrePaid:
                        return "unreadable";
                    case EnumTableStatus.ToBeCleared:
                        return "unreadable";
                    default:
                        // Callers get an empty string and never null, so they can use the result
                        // as text without a null check.
                        return "";
                }
            }
        }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string vipid { get { return _vipid; } set { _vipid = value; } }
        /// <summary>
        /// 会员代码
        /// </summary>
        public string vipno { get { return _vipno; } set { _vipno = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string vipname { get { return _vipname; } set { _vipname = value; } }
        /// <summary>
        /// 会员手机号码
        /// </summary>
        public string vipmobile { get { return _vipmobile; } set { _vipmobile = value; } }
        /// <summary>
        /// 零售金额
        /// </summary>
        public decimal retailamt
        {
            // retailamt is one of the three terms of totalretailamt, which computes its sum on
            // read and therefore reflects a new value at once.
            get { return _retailamt; }
            set
            {
                // The value is stored before notifying, so a listener that reads totalretailamt in
                // the callback gets the updated sum.
                _retailamt = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal dscamt { get { return _dscamt; } set { _dscamt = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 成交金额
        /// </summary>
        public decimal amt
        {
            // Dueinamt and Showamt both compute from _amt at read time, so changing this value
            // changes both without any extra update step.
            get { return _amt; }
            set
            {
                // The field is assigned before any of the four notifications, so a listener that
                // re-reads a computed amount during a callback sees the new amt. Moving the
                // assignment after them would hand listeners stale totals.
                _amt = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 加收金额
        /// </summary>
        public decimal addamt { get { return _addamt; } set { _addamt = value; } }
        /// <summary>
        /// 收银金额
        /// </summary>
        public decimal payment
        {
            // Feeds Dueinamt, where it is subtracted from amt, and ShowPayment, where it is
            // divided by rate; Showamt ignores it.
            get { return _payment; }
            set
            {
                // Stored first so the computed amounts are already current when the notifications
                // below run. For example, amt 100 with payment 60 and no RemoveZero gives Dueinamt
                // 40.
                _payment = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal changeamt { get { return _changeamt; } set { _changeamt = value; } }
        /// <summary>
        /// 单据类型
        /// </summary>
        public int billtype { get { return _billtype; } set { _billtype = value; } }
        /// <summary>
        /// 美团券单号
        /// </summary>
        public string mallbillid { get { return _mallbillid; } set { _mallbillid = value; } }
        /// <summary>
        /// 未删除/已删除
        /// </summary>
        public int makedataflag { get { return _makedataflag; } set { _makedataflag = value; } }
        /// <summary>
        /// 是否已经上传
        /// </summary>
        public int upflag { get { return _upflag; } set { _upflag = value; } }
        /// <summary>
        /// 收银员ID
        /// </summary>
        public string cashid { get { return _cashid; } set { _cashid = value; } }
        /// <summary>
        /// 收银员名称
        /// </summary>
        public string cashname { get { return _cashname; } set { _cashname = value; } }
        /// <summary>
        /// 服务员ID
        /// </summary>
        public string serverid { get { return _serverid; } set { _serverid = value; } }
        /// <summary>
        /// 服务员名称
        /// </summary>
        public string servername { get { return _servername; } set { _servername = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 机台代码
        /// </summary>
        public string machno { get { return _machno; } set { _machno = value; } }
        /// <summary>
        /// 外卖类型
        /// </summary>
        public int takeouttype { get { return _takeouttype; } set { _takeouttype = value; } }
        /// <summary>
        /// 本地单号
        /// </summary>
        public string localbillno { get { return _localbillno; } set { _localbillno = value; } }
        /// <summary>
        /// 退菜单号
        /// </summary>
        public string returnbillno { get { return _returnbillno; } set { _returnbillno = value; } }
        /// <summary>
        /// 人数
        /// </summary>
        public int personnum { get { return _personnum; } set { _personnum = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 成交人数
        /// </summary>
        public int person { get { return _person; } set { _person = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 数据标志
        /// </summary>
        public int dataiflag { get { return _dataiflag; } set { _dataiflag = value; } }
        /// <summary>
        /// 分台桌位ID
        /// </summary>
        public string unitableid { get { return _unitableid; } set { _unitableid = value; } }
        /// <summary>
        /// 分台桌位号
        /// </summary>
        public string unitableno { get { return _unitableno; } set { _unitableno = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 所有换台桌位名称
        /// </summary>
        public string allunitablenames { get { return _allunitablenames; } set { _allunitablenames = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 并台桌位ID
        /// </summary>
        public string dataitableid { get { return _dataitableid; } set { _dataitableid = value; } }
        /// <summary>
        /// 服务费
        /// </summary>
        public decimal serviceamt
        {
            // serviceamt only enters totalretailamt; it plays no part in Dueinamt or Showamt,
            // which start from amt alone.
            get { return _serviceamt; }
            set
            {
                // Stored before notifying so that a listener re-reading totalretailamt gets the
                // sum that includes the new service amount.
                _serviceamt = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark { get { return _remark; } set { _remark = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 整单并台/换台锁定
        /// </summary>
        public int lockflag { get { return _lockflag; } set { _lockflag = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 桌位类型ID
        /// </summary>
        public string tabletypeid { get { return _tabletypeid; } set { _tabletypeid = value; } }
        /// <summary>
        /// 开台分钟数
        /// </summary>
        public virtual int openMinutes
        {
            // Worked out from the clock on every read. The getter raises no notification itself,
            // so a bound value only updates when something re-reads it.
            get
            {
                // A billdate that was never set counts as not opened and yields zero instead of a
                // huge span.
                if (_billdate == default(DateTime))
                {
                    return 0;
                }
                // The cast cuts TotalMinutes toward zero, so 90.7 minutes gives 90. A billdate
                // later than now gives zero or a negative count: -0.5 becomes 0 and -2.3 becomes
                // -2.
                return (int)(DateTime.Now - _billdate).TotalMinutes;
            }
        }
        /// <summary>
        /// 汇率
        /// </summary>
        public decimal rate
        {
            // The divisor for the three Show getters. Its default of one leaves the display
            // amounts equal to the stored ones.
            get { return _rate; }
            set
            {
                // Stored before notifying, so the Show getters divide by the new rate when
                // listeners read them during the callbacks.
                _rate = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 显示成交金额
        /// </summary>
        public decimal Showamt
        {
            // Computed on each read from _amt, _RemoveZero and _rate; payment does not affect it.
            get
            {
                // Skips the division when rate is zero, which would otherwise throw for decimals,
                // and falls back to the cached value.
                if (_rate != decimal.Zero)
                {
                    // Each quotient goes through baseRound on its own before the subtraction, so
                    // the result is a difference of two rounded values. For example, amt 100 with
                    // RemoveZero 0.50 and rate 2 gives 50 - 0.25 = 49.75.
                    _Showamt = baseRound(_amt / _rate, 2) - baseRound(_RemoveZero / _rate, 2);
                }
                // With a zero rate this returns whatever was stored last, either by an earlier
                // read or by the setter.
                return _Showamt;
            }
            // A value written here only stays while rate is zero; with any other rate the next
            // read recomputes it and replaces it.
            set { _Showamt = value; RaisePropertyChanged("unreadable"); }
        }
        /// <summary>
        /// 显示收银金额
        /// </summary>
        public decimal ShowPayment
        {
            // Converts payment only. Change, rounding and RemoveZero are not taken into account
            // here.
            get
            {
                if (_rate != decimal.Zero)
                {
                    // For example, payment 60 at rate 2 gives 30; at the default rate of one the
                    // display equals payment.
                    _ShowPayment = baseRound(_payment / _rate, 2);
                }
                return _ShowPayment;
            }
            // As with Showamt, a value set here is replaced on the next read unless rate is zero.
            set { _ShowPayment = value; RaisePropertyChanged("unreadable"); }
        }
        /// <summary>
        /// 显示未收金额
        /// </summary>
        public decimal ShowDueinamt
        {
            // Depends on the order of reads, because it divides the field _Dueinamt rather than
            // the Dueinamt property.
            get
            {
                if (_rate != decimal.Zero)
                {
                    // If amt, payment or RemoveZero changed since Dueinamt was last read, this
                    // shows the older due amount; read Dueinamt first to bring it up to date.
                    _ShowDueinamt = baseRound(_Dueinamt / _rate, 2);
                }
                return _ShowDueinamt;
            }
            set { _ShowDueinamt = value; RaisePropertyChanged("unreadable"); }
        }
        /// <summary>
        /// 未收金额
        /// </summary>
        public decimal Dueinamt
        {
            // Recomputed on every read and stored into _Dueinamt, which is the value ShowDueinamt
            // then converts.
            get
            {
                // Math.Round on decimal rounds midpoints to even by default, so 0.125 becomes
                // 0.12. Example: amt 100, payment 60 and RemoveZero 0.50 give 39.50.
                _Dueinamt = Math.Round(_amt - _payment - _RemoveZero, 2);
                // For a positive order, overpayment counts as nothing due: amt 100 with payment
                // 120 gives -20, which becomes 0. When amt is zero or negative a negative result
                // stays, so amt -50 with payment 0 gives -50.
                if (_Dueinamt < decimal.Zero && _amt > decimal.Zero)
                {
                    _Dueinamt = 0m;
                }
                // Once the value is rounded to two places, only a zero can pass this test. Any
                // zero result, such as 0.00 from rounding 0.004, therefore comes back as a plain
                // 0m.
                if (Math.Abs(_Dueinamt) < 0.01m)
                {
                    _Dueinamt = 0m;
                }
                return _Dueinamt;
            }
            // A value assigned here lasts only until Dueinamt is read again. Until then,
            // ShowDueinamt converts the assigned value.
            set
            {
                // Stored before the two notifications, so a listener that reads ShowDueinamt in
                // the callback converts this assigned value rather than a recomputed one.
                _Dueinamt = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 抹零金额
        /// </summary>
        public decimal RemoveZero
        {
            // Subtracted in Dueinamt, and also in Showamt after being divided by rate, so both the
            // due amount and the displayed total drop by it.
            get { return _RemoveZero; }
            set
            {
                // For example, amt 100.40 with RemoveZero 0.40 and no payment gives Dueinamt
                // 100.00. At rate 2 the Showamt terms become 50.20 and 0.20.
                _RemoveZero = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 四舍五入金额
        /// </summary>
        public decimal roundamt
        {
            // Neither Dueinamt nor Showamt uses this value, so setting it changes no computed
            // amount in this class beyond raising its notifications.
            get { return _roundamt; }
            set
            {
                _roundamt = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 抹零和四舍五入金额
        /// </summary>
        public decimal HandRemoveZeroAmt { get { return _HandRemoveZeroAmt; } set { _HandRemoveZeroAmt = value; } }
        /// <summary>
        /// 最低消费
        /// </summary>
        public decimal lowamt
        {
            // lowamt is the third term of totalretailamt and does not enter Dueinamt.
            get { return _lowamt; }
            set
            {
                // Stored before notifying, so totalretailamt read in a callback already includes
                // it.
                _lowamt = value;
                RaisePropertyChanged("unreadable");
                RaisePropertyChanged("unreadable");
            }
        }
        /// <summary>
        /// 操作类型
        /// </summary>
        public int opertype { get { return _opertype; } set { _opertype = value; } }
        /// <summary>
        /// 转账时间
        /// </summary>
        public DateTime paytime { get { return _paytime; } set { _paytime = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        ///  抹零-买单折扣金额
        /// </summary>
        public decimal cxreduceamt { get { return _cxreduceamt; } set { _cxreduceamt = value; } }
        /// <summary>
        /// 线上美团类型的订单时,payamt显示
        /// </summary>
        public decimal takeoutpayamt { get { return _takeoutpayamt; } set { _takeoutpayamt = value; } }
        /// <summary>
        /// 外卖配送费
        /// </summary>
        public decimal deliverfee { get { return _deliverfee; } set { _deliverfee = value; } }
        /// <summary>
        /// 操作备注
        /// </summary>
        public string operremark { get { return _operremark; } set { _operremark = value; } }
        /// <summary>
        /// 操作金额
        /// </summary>
        public decimal operamt { get { return _operamt; } set { _operamt = value; } }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty { get { return _qty; } set { _qty = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 自定义序号
        /// </summary>
        public decimal rowcount { get { return _rowcount; } set { _rowcount = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 桌位名称
        /// </summary>
        public string unitablename { get { return _unitablename; } set { _unitablename = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 点菜宝上面，显示桌位的方式
        /// </summary>
        public int billflag { get { return _billflag; } set { _billflag = value; } }
        /// <summary>
        /// 空闲桌号是否是中单时输入的
        /// </summary>
        public int tablenobyinput { get { return _tablenobyinput; } set { _tablenobyinput = value; } }
        /// <summary>
        /// 产品改变标志
        /// </summary>
        public int prodchgflag { get { return _prodchgflag; } set { _prodchgflag = value; } }
        /// <summary>
        /// 3 位单号
        /// </summary>
        public string realbillno { get { return _realbillno; } set { _realbillno = value; } }
        /// <summary>
        /// 点餐号
        /// </summary>
        public string ordernumber { get { return _ordernumber; } set { _ordernumber = value; } }
        /// <summary>
        /// 打印备注
        /// </summary>
        public string printremark { get { return _printremark; } set { _printremark = value; } }
        /// <summary>
        /// 外卖类型
        /// </summary>
        public int takeout { get { return _takeout; } set { _takeout = value; } }
        /// <summary>
        /// 外卖订单序号
        /// </summary>
        public int takeoutsort { get { return _takeoutsort; } set { _takeoutsort = value; } }
        /// <summary>
        /// 外卖信息
        /// </summary>
        public string togoinfo { get { return _togoinfo; } set { _togoinfo = value; } }
        /// <summary>
        /// 产品改变标志
        /// </summary>
        public int togoflag { get { return _togoflag; } set { _togoflag = value; } }
        /// <summary>
        /// 预订状态
        /// </summary>
        public int resevrestatus
        {
            // The getter reads the public field m_resevrestatus, which can also be written
            // directly. A direct write skips the message and visibility updates below, so they can
            // fall out of step with the status.
            get { return m_resevrestatus; }
            set
            {
                // The status is stored first; the setter raises no notification for the status
                // itself, only through the resevremsg and resevreVisibility setters.
                m_resevrestatus = value;
                // Only zero counts as no reservation; every other value, including ones outside
                // the documented 0 to 4 range, shows the message.
                if (value == 0)
                {
                    // Goes through the properties rather than the fields so that their own
                    // notifications fire and bound controls hide the hint.
                    resevremsg = "";
                    resevreVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    // Every non-zero status gets the same fixed message, so the text does not tell
                    // the statuses apart; only the stored number does.
                    resevremsg = "unreadable";
                    resevreVisibility = System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string resevremsg { get { return _resevremsg; } set { _resevremsg = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 预订信息可见性
        /// </summary>
        public System.Windows.Visibility resevreVisibility { get { return _resevreVisibility; } set { _resevreVisibility = value; RaisePropertyChanged("unreadable"); } }

        /// <summary>
        /// 合计零售金额
        /// </summary>
        public virtual decimal totalretailamt
        {
            // Computed on each read and raises no notification of its own, so listeners see it
            // change only when they re-read it.
            get
            {
                // For example, retailamt 120 with serviceamt 12 and lowamt 0 gives 132. dscamt,
                // addamt and RemoveZero are not part of this sum.
                return retailamt + serviceamt + lowamt;
            }
        }
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<t_sale_detail_tmpDto> detailList { get { return _detailList; } set { _detailList = value; } }

        /// <summary>
        /// 挂起标志
        /// </summary>
        public int hangflag { get { return _hangflag; } set { _hangflag = value; RaisePropertyChanged("unreadable"); } }
        /// <summary>
        /// 外卖取餐号
        /// </summary>
        public string takecode { get { return _takecode; } set { _takecode = value; } }
        /// <summary>
        /// 客户姓名
        /// </summary>
        public string customername { get { return _customername; } set { _customername = value; } }

        /// <summary>
        /// 手机号
        /// </summary>
        public string tel { get { return _tel; } set { _tel = value; } }

        /// <summary>
        /// 送餐地址
        /// </summary>
        public string address { get { return _address; } set { _address = value; } }
        /// <summary>
        /// 配送费
        /// </summary>
        public decimal psprice { get { return _psprice; } set { _psprice = value; } }
        /// <summary>
        /// 打包费
        /// </summary>
        public decimal bagamt { get { return _bagamt; } set { _bagamt = value; } }
        /// <summary>
        /// 商家活动金额
        /// </summary>
        public decimal takeoutfavour { get { return _takeoutfavour; } set { _takeoutfavour = value; } }
        /// <summary>
        /// 餐厅减免费用
        /// </summary>
        public decimal shopfavour { get { return _shopfavour; } set { _shopfavour = value; } }

        /// <summary>
        /// 计价类型 1为微单 2为整单
        /// </summary>
        public int mealtype { get { return _mealtype; } set { _mealtype = value; } }
        /// <summary>
        /// 打印厨单标识
        /// </summary>
        public int printkdflag { get { return _printkdflag; } set { _printkdflag = value; } }
        /// <summary>
        /// 打印操作单标识
        /// </summary>
        public int printcpdflag { get { return _printcpdflag; } set { _printcpdflag = value; } }
        /// <summary>
        /// 旧桌台名称
        /// </summary>
        public string oldtablename { get { return _oldtablename; } set { _oldtablename = value; } }
        /// <summary>
        /// 旧桌台号码
        /// </summary>
        public string oldtablecode { get { return _oldtablecode; } set { _oldtablecode = value; } }
        /// <summary>
        /// 新桌台名称
        /// </summary>
        public string newtablename { get { return _newtablename; } set { _newtablename = value; } }
        /// <summary>
        /// 新桌台号码
        /// </summary>
        public string newtablecode { get { return _newtablecode; } set { _newtablecode = value; } }


        /// <summary>
        /// 逐单打印退菜单打印标识
        /// </summary>
        public int prnretflag { get { return _prnretflag; } set { _prnretflag = value; } }
        /// <summary>
        /// 最后单据类型
        /// </summary>
        public int lastbilltype { get; set; } = 1;
        /// <summary>
        /// 预结单打印标识
        /// </summary>
        public int prnpreflag { get; set; }
        /// <summary>
        /// 线上渠道编码
        /// </summary>
        public string onlinecode { get; set; }
        /// <summary>
        /// 已抵扣金额（团购券）
        /// </summary>
        public decimal hasdecamt { get; set; }

        #endregion
    }
}
