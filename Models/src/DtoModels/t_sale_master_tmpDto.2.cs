/*
 * Holds one sale bill's header (table, member, staff, amounts, takeout and pre-settlement data) as
 * a serializable model that raises property-change notifications through BaseModel's
 * RaisePropertyChanged. Most properties just store a private field, and many setters also announce
 * other names that depend on them, so views bound to derived values refresh when an input changes.
 * The derived values are computed on read: openMinutes from billdate and the clock, totalretailamt
 * from three amounts, Dueinamt from amt, payment and RemoveZero, and the Show* values by dividing
 * by rate. Dueinamt's getter also caches its result in _dueinamt, which ShowDueinamt reads, so
 * Dueinamt must be read before ShowDueinamt for the displayed value to be current. Setting
 * resevrestatus keeps the pre-settlement message and its Visibility in step.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    /// <summary>
    /// The runtime serializers copy every field of a [Serializable] type, so the cached display
    /// values, the detail list and the Visibility field all travel with the object.
    /// </summary>
    [Serializable]
    public class t_sale_master_tmpDto : BaseModel
    {
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _billno;
        private DateTime _billdate;
        private string _tableid;
        private string _tablecode;
        private string _tablename;
        private EnumTableStatus _tablestatus;
        private string _vipid;
        private string _vipno;
        private string _vipname;
        private string _vipmobile;
        private decimal _retailamt;
        private decimal _dscamt;
        private decimal _amt;
        private decimal _addamt;
        private decimal _payment;
        private decimal _changeamt;
        /// <summary>
        /// A new bill reports billtype 1 until something assigns another value.
        /// </summary>
        private int _billtype = 1;
        private string _mallbillid;
        private int _makedataflag;
        private int _upflag;
        private string _cashid;
        private string _cashname;
        private string _serverid;
        private string _servername;
        private string _machno;
        private int _takeouttype;
        private string _localbillno;
        private string _returnbillno;
        private int _personnum;
        private int _person;
        private int _dataiflag;
        private string _unitableid;
        private string _unitableno;
        private string _dataitableid;
        private decimal _serviceamt;
        private string _remark;
        private int _lockflag;
        private string _tabletypeid;
        /// <summary>
        /// Starting at 1 makes every Show* value equal its raw amount until a different rate is
        /// set. A rate of 0 leaves those values at whatever was cached last.
        /// </summary>
        private decimal _rate = 1M;
        /// <summary>
        /// These three fields cache the Show* values. Each getter overwrites its cache whenever
        /// rate is non-zero and returns the cache unchanged when rate is 0.
        /// </summary>
        private decimal _Showamt;
        private decimal _ShowPayment;
        private decimal _ShowDueinamt;
        /// <summary>
        /// Only the Dueinamt getter and setter write this field, and ShowDueinamt reads it directly
        /// instead of calling Dueinamt.
        /// </summary>
        private decimal _dueinamt;
        private decimal _RemoveZero;
        private decimal _roundamt;
        private decimal _HandRemoveZeroAmt;
        private decimal _lowamt;
        /// <summary>
        /// A new bill reports opertype 1 until something assigns another value.
        /// </summary>
        private int _opertype = 1;
        private DateTime _paytime;
        private decimal _cxreduceamt;
        private decimal _takeoutpayamt;
        private decimal _deliverfee;
        private string _operremark;
        private decimal _operamt;
        private decimal _qty;
        private decimal _rowcount;
        private string _unitablename;
        private int _billflag;
        private int _tablenobyinput;
        private int _prodchgflag;
        private string _realbillno;
        private string _ordernumber;
        private string _printremark;
        private int _takeout;
        private int _takeoutsort;
        private string _togoinfo;
        private int _togoflag;
        /// <summary>
        /// Because this field is public, assigning it directly skips the resevrestatus setter, so
        /// resevremsg and resevreVisibility keep their old values.
        /// </summary>
        public int m_resevrestatus;
        private string _resevremsg;
        /// <summary>
        /// Collapsed matches the default status of 0, so a new bill hides the pre-settlement marker
        /// without a call to the resevrestatus setter.
        /// </summary>
        private System.Windows.Visibility _resevreVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// The list stays null until detailList is assigned. No list is created here.
        /// </summary>
        private List<t_sale_detail_tmpDto> _detailList;
        private int _hangflag;
        private string _takecode;
        private string _customername;
        private string _tel;
        private string _address;
        private decimal _psprice;
        private decimal _bagamt;
        private decimal _takeoutfavour;
        private decimal _shopfavour;

/// <summary>
	/// spid
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// sid
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// saleid
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        /// <summary>
        /// 账单号
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// 账单日期
        /// </summary>
        public DateTime billdate
        {
            get { return _billdate; }
            // openMinutes is derived from billdate, so both dependent names are raised on each
            // change. Nothing in this class raises them as time passes, so a bound elapsed-minutes
            // display only refreshes when billdate is set again.
            set { _billdate = value; RaisePropertyChanged("actualOpenMinutes"); RaisePropertyChanged(nameof(openMinutes)); }
        }

        /// <summary>
        /// 餐台ID
        /// </summary>
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        /// <summary>
        /// 餐台号
        /// </summary>
        public string tablecode
        {
            get { return _tablecode; }
            set { _tablecode = value; RaisePropertyChanged(nameof(tablecode)); }
        }

        /// <summary>
        /// 餐台名称
        /// </summary>
        public string tablename
        {
            get { return _tablename; }
            // The name raised here is a combined code-and-name property, not tablename itself, so
            // a binding to tablename alone is not notified.
            set { _tablename = value; RaisePropertyChanged("tablecodename"); }
        }
        /// <summary>
        /// 餐台状态
        /// </summary>
        public EnumTableStatus tablestatus
        {
            get { return _tablestatus; }
            // tablestatusText is computed from tablestatus, so it has to be announced whenever the
            // status changes. Otherwise the label would keep showing the previous state.
            set { _tablestatus = value; RaisePropertyChanged(nameof(tablestatusText)); RaisePropertyChanged(nameof(tablestatus)); }
        }
        /// <summary>
        /// Maps the five known statuses to fixed Chinese labels. Any other enum value, including
        /// one added later, gives an empty string. It is virtual, so a subclass can supply
        /// different text.
        /// </summary>
        public virtual string tablestatusText
        {
            get
            {
                switch (tablestatus)
                {
                    case EnumTableStatus.Free:
                        return "空闲";
                    case EnumTableStatus.ToBeOrder:
                        return "待点单";
                    case EnumTableStatus.ToBePay:
                        return "待支付";
                    case EnumTableStatus.PrePaid:
                        return "已预结";
                    case EnumTableStatus.ToBeCleared:
                        return "待清台";
                    default:
                        return "";
                }
            }
           
        }
        /// <summary>
        /// 会员Id
        /// </summary>
        public string vipid
        {
            get { return _vipid; }
            set { _vipid = value; }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno
        {
            get { return _vipno; }
            // Only the combined member name is announced, not vipno itself.
            set { _vipno = value; RaisePropertyChanged("vipcodename"); }
        }

        /// <summary>
        /// 会员姓名
        /// </summary>
        public string vipname
        {
            get { return _vipname; }
            set { _vipname = value; }
        }

        /// <summary>
        /// 手机号
        /// </summary>
        public string vipmobile
        {
            get { return _vipmobile; }
            set { _vipmobile = value; }
        }

        /// <summary>
        /// 零售金额
        /// </summary>
        public decimal retailamt
        {
            get { return _retailamt; }
            // retailamt is one of the three summands of totalretailamt, so that total has to be
            // raised too. The rounded-retail name is raised as a string literal, so renaming the
            // property it refers to won't update this call.
            set { _retailamt = value; RaisePropertyChanged(nameof(totalretailamt)); RaisePropertyChanged("roundretailamt"); }
        }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public decimal dscamt
        {
            get { return _dscamt; }
            set { _dscamt = value; RaisePropertyChanged("actualdscamt"); }
        }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal amt
        {
            get { return _amt; }
            // Showamt is computed from amt and is raised with nameof. The other three names are
            // string literals, so a rename elsewhere won't change them, and they only reach
            // bindings that use exactly these spellings.
            set { _amt = value; RaisePropertyChanged(nameof(Showamt)); RaisePropertyChanged("dueinamt"); RaisePropertyChanged("actualamt"); RaisePropertyChanged("remainingamt"); }
        }
        /// <summary>
        /// 微调金额
        /// </summary>
        public decimal addamt
        {
            get { return _addamt; }
            set { _addamt = value; }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal payment
        {
            get { return _payment; }
            // ShowPayment is payment divided by rate, so a payment change has to refresh it. The
            // literal names cover other payment-dependent displays.
            set { _payment = value; RaisePropertyChanged("dueinamt"); RaisePropertyChanged(nameof(ShowPayment)); RaisePropertyChanged("remainingamt"); }
        }
        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal changeamt
        {
            get { return _changeamt; }
            set { _changeamt = value; }
        }

        /// <summary>
        /// 账单类型
        /// </summary>
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }

        /// <summary>
        /// 电商账单号
        /// </summary>
        public string mallbillid
        {
            get { return _mallbillid; }
            set { _mallbillid = value; }
        }

        /// <summary>
        /// 数据制作状态
        /// </summary>
        public int makedataflag
        {
            get { return _makedataflag; }
            set { _makedataflag = value; }
        }

        /// <summary>
        /// 更新标志
        /// </summary>
        public int upflag
        {
            get { return _upflag; }
            set { _upflag = value; }
        }

        /// <summary>
        /// 收银员ID
        /// </summary>
        public string cashid
        {
            get { return _cashid; }
            set { _cashid = value; }
        }

        /// <summary>
        /// 收银员编号
        /// </summary>
        public string cashname
        {
            get { return _cashname; }
            set { _cashname = value; }
        }

        /// <summary>
        /// 服务员ID
        /// </summary>
        public string serverid
        {
            get { return _serverid; }
            set { _serverid = value; }
        }

        /// <summary>
        /// 服务员姓名
        /// </summary>
        public string servername
        {
            get { return _servername; }
            set { _servername = value; RaisePropertyChanged("servercodename"); }
        }

        /// <summary>
        /// 服务机器号
        /// </summary>
        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }

        /// <summary>
        /// 外卖方式
        /// </summary>
        public int takeouttype
        {
            get { return _takeouttype; }
            set { _takeouttype = value; }
        }

        /// <summary>
        /// 本地单号
        /// </summary>
        public string localbillno
        {
            get { return _localbillno; }
            set { _localbillno = value; }
        }

        /// <summary>
        /// 实体账单号
        /// </summary>
        public string returnbillno
        {
            get { return _returnbillno; }
            set { _returnbillno = value; }
        }

        /// <summary>
        /// 总人数
        /// </summary>
        public int personnum
        {
            get { return _personnum; }
            // Raises only the head-count display name, not personnum itself.
            set { _personnum = value; RaisePropertyChanged("personnumHeadCount"); }
        }

        /// <summary>
        /// 成人
        /// </summary>
        public int person
        {
            get { return _person; }
            set { _person = value; RaisePropertyChanged("personHeadCount"); }
        }

        /// <summary>
        /// 数据统计标志
        /// </summary>
        public int dataiflag
        {
            get { return _dataiflag; }
            set { _dataiflag = value; }
        }

        /// <summary>
        /// 联单台ID
        /// </summary>
        public string unitableid
        {
            get { return _unitableid; }
            set { _unitableid = value; }
        }

        /// <summary>
        /// 联单台号
        /// </summary>
        public string unitableno
        {
            get { return _unitableno; }
            set { _unitableno = value; RaisePropertyChanged(nameof(unitableno)); }
        }

        /// <summary>
        /// 来源餐台ID
        /// </summary>
        public string dataitableid
        {
            get { return _dataitableid; }
            set { _dataitableid = value; }
        }

        /// <summary>
        /// 服务费
        /// </summary>
        public decimal serviceamt
        {
            get { return _serviceamt; }
            // serviceamt is added into totalretailamt, which is why that total is announced here.
            set { _serviceamt = value; RaisePropertyChanged(nameof(totalretailamt)); RaisePropertyChanged("roundretailamt"); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string remark
        {
            get { return _remark; }
            // Only the dependent remark name is raised. A binding to remark itself gets no
            // notification.
            set { _remark = value; RaisePropertyChanged("localMaster_Remark"); }
        }

        /// <summary>
        /// 锁台标志
        /// </summary>
        public int lockflag
        {
            get { return _lockflag; }
            set { _lockflag = value; RaisePropertyChanged(nameof(lockflag)); }
        }

        /// <summary>
        /// 餐台类型ID
        /// </summary>
        public string tabletypeid
        {
            get { return _tabletypeid; }
            set { _tabletypeid = value; }
        }


        /// <summary>
        /// Returns 0 while billdate still holds default(DateTime). Otherwise it returns the whole
        /// minutes between billdate and the local clock, truncated by the int cast: a bill dated
        /// 10:00 read at 10:45:50 gives 45. A billdate in the future gives a negative count.
        /// </summary>
        public virtual int openMinutes
        {
            get
            {
                if (billdate == default(DateTime))
                    return 0;
                return (int)(DateTime.Now - billdate).TotalMinutes;
            }
        }

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal rate
        {
            get { return _rate; }
            // Each Show* property divides by rate, so all three are announced together with rate
            // whenever the rate changes.
            set { _rate = value; RaisePropertyChanged(nameof(rate)); RaisePropertyChanged(nameof(Showamt)); RaisePropertyChanged(nameof(ShowDueinamt)); RaisePropertyChanged(nameof(ShowPayment)); }
        }

        /// <summary>
        /// The getter converts amt and RemoveZero separately and subtracts the results. With rate
        /// 2, amt 100 and RemoveZero 1, the quotients 50 and 0.5 each pass through baseRound with 2
        /// as its second argument before the subtraction.
        /// </summary>
        public decimal Showamt
        {
            get
            {
                // Decimal division by zero throws DivideByZeroException, so a zero rate skips the
                // computation and returns the last cached value.
                if (rate != 0)
                {
                    _Showamt = baseRound(amt / rate,2) - baseRound(RemoveZero / rate, 2);
                }
                return _Showamt;
            }
            set
            {
                // A value set here survives only while rate is 0, because the next read with a
                // non-zero rate recomputes and overwrites it.
                _Showamt = value;
                RaisePropertyChanged(nameof(Showamt));
            }
        }


        public decimal ShowPayment
        {
            get
            {
                // Same zero-rate guard as Showamt: the cached value is returned instead of
                // dividing by 0.
                if (rate != 0)
                {
                    // With rate 2 and payment 30, the quotient 15 is passed to baseRound with 2 as
                    // its second argument.
                    _ShowPayment = baseRound(payment/rate,2);
                }
                return _ShowPayment;
            }
            set
            {
                _ShowPayment = value;
                RaisePropertyChanged(nameof(ShowPayment));
            }
        }


        public decimal ShowDueinamt
        {
            get
            {
                if (rate != 0)
                {
                    // Reads the _dueinamt field, not the Dueinamt property, so the result reflects
                    // the last time Dueinamt was read or set. After amt changes, ShowDueinamt
                    // stays stale until Dueinamt is read again.
                    _ShowDueinamt = baseRound(_dueinamt / rate,2);
                }
                return _ShowDueinamt;
            }
            set
            {
                // Like the other Show* setters, the stored value is replaced on the next read
                // whenever rate is non-zero.
                _ShowDueinamt = value;
                RaisePropertyChanged(nameof(ShowDueinamt));
            }
        }

        /// <summary>
        /// 应中金额
        /// </summary>
        public decimal Dueinamt
        {
            get
            {
                // Computes the outstanding balance and rounds it to two decimals using
                // Math.Round's default midpoint-to-even rule. For example, amt 100, payment 80 and
                // RemoveZero 0.5 give 19.5.
                _dueinamt = Math.Round(amt - payment - RemoveZero, 2);
                // Overpayment on a positive bill is clamped: amt 100 with payment 120 gives -20,
                // which becomes 0. When amt is 0 or negative, a negative balance is kept: amt -50
                // with payment 0 returns -50.
                if (_dueinamt < 0 && amt > 0)
                {
                    _dueinamt = 0;
                }
                // After the two-decimal rounding, this turns any value below one cent in magnitude
                // into a plain 0.
                if (Math.Abs(_dueinamt) < 0.01M)
                    _dueinamt = 0;
                return _dueinamt;
            }
            set
            {
                // The stored value lasts only until the next read, because the getter always
                // recomputes from amt, payment and RemoveZero. Until then, ShowDueinamt reads it
                // through the shared field.
                _dueinamt = value;
                RaisePropertyChanged("dueinamt");
                RaisePropertyChanged("remainingamt");
            }
        }

        /// <summary>
        /// 无零头金额
        /// </summary>
        public decimal RemoveZero
        {
            // RemoveZero is subtracted in both Showamt and Dueinamt, so changing it shifts both
            // the displayed amount and the balance.
            get { return _RemoveZero; }
            set
            {
                _RemoveZero = value;
                RaisePropertyChanged(nameof(RemoveZero));
                RaisePropertyChanged("remainingamt");
                // This notification makes ShowDueinamt re-read, but ShowDueinamt uses the cached
                // _dueinamt, so its value only changes once Dueinamt has been recomputed.
                RaisePropertyChanged(nameof(ShowDueinamt));
                RaisePropertyChanged(nameof(HandRemoveZeroAmt));
            }
        }

        /// <summary>
        /// 扣点尾位数金额（扣减金额）
        /// </summary>
        public decimal roundamt
        {
            get { return _roundamt; }
            // totalretailamt in this class does not read roundamt. This notification only matters
            // when an override of totalretailamt uses it.
            set { _roundamt = value; RaisePropertyChanged(nameof(totalretailamt)); RaisePropertyChanged("roundretailamt"); }
        }
        /// <summary>
        /// 需要手动清零时清掉的零头金额
        /// </summary>
        public decimal HandRemoveZeroAmt
        {
            get { return _HandRemoveZeroAmt; }
            // Unlike RemoveZero, this setter raises nothing, even though RemoveZero's setter
            // announces this property's name.
            set
            {
                _HandRemoveZeroAmt = value;
            }
        }

        /// <summary>
        /// 保底消费
        /// </summary>
        public decimal lowamt
        {
            get { return _lowamt; }
            // lowamt is the third summand of totalretailamt, so the total is announced here.
            set { _lowamt = value; RaisePropertyChanged(nameof(totalretailamt)); RaisePropertyChanged("roundretailamt"); }
        }

        /// <summary>
        /// 操作类型
        /// </summary>
        public int opertype
        {
            get { return _opertype; }
            set { _opertype = value; }
        }

        /// <summary>
        /// 买单时间
        /// </summary>
        public DateTime paytime
        {
            get { return _paytime; }
            // paytime announces itself, so a bound pay-time display refreshes when it is set.
            set { _paytime = value; RaisePropertyChanged(nameof(paytime)); }
        }

        /// <summary>
        /// 促销抹零
        /// </summary>
        public decimal cxreduceamt
        {
            get { return _cxreduceamt; }
            set { _cxreduceamt = value; }
        }

        /// <summary>
        /// 外卖已付金额
        /// </summary>
        public decimal takeoutpayamt
        {
            get { return _takeoutpayamt; }
            set { _takeoutpayamt = value; }
        }

        /// <summary>
        /// 起送费
        /// </summary>
        public decimal deliverfee
        {
            get { return _deliverfee; }
            set { _deliverfee = value; }
        }

        /// <summary>
        /// 操作备注
        /// </summary>
        public string operremark
        {
            get { return _operremark; }
            set { _operremark = value; }
        }

        /// <summary>
        /// 操作金额
        /// </summary>
        public decimal operamt
        {
            get { return _operamt; }
            set { _operamt = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            // qty announces its own name for bindings that show the item count.
            set { _qty = value; RaisePropertyChanged(nameof(qty)); }
        }


        /// <summary>
        /// 总行数
        /// </summary>
        public decimal rowcount
        {
            get { return _rowcount; }
            set { _rowcount = value; RaisePropertyChanged(nameof(rowcount)); }
        }

        /// <summary>
        /// 联单台名
        /// </summary>
        public string unitablename
        {
            get { return _unitablename; }
            set { _unitablename = value; RaisePropertyChanged(nameof(unitablename)); }
        }

        /// <summary>
        /// 账单标志
        /// </summary>
        public int billflag
        {
            get { return _billflag; }
            set { _billflag = value; }
        }

        /// <summary>
        /// 是否手动输入餐桌号
        /// </summary>
        public int tablenobyinput
        {
            get { return _tablenobyinput; }
            set { _tablenobyinput = value; }
        }

        /// <summary>
        /// 变价操作
        /// </summary>
        public int prodchgflag
        {
            get { return _prodchgflag; }
            set { _prodchgflag = value; }
        }

        /// <summary>
        /// 实际单号
        /// </summary>
        public string realbillno
        {
            get { return _realbillno; }
            set { _realbillno = value; }
        }

        /// <summary>
        /// 厨打编号
        /// </summary>
        public string ordernumber
        {
            get { return _ordernumber; }
            set { _ordernumber = value; }
        }

        /// <summary>
        /// 打印备注
        /// </summary>
        public string printremark
        {
            get { return _printremark; }
            set { _printremark = value; }
        }

        /// <summary>
        /// 点餐模式
        /// </summary>
        public int takeout
        {
            get { return _takeout; }
            set { _takeout = value; }
        }

        /// <summary>
        /// 叫号序列
        /// </summary>
        public int takeoutsort
        {
            get { return _takeoutsort; }
            set { _takeoutsort = value; }
        }

        /// <summary>
        /// 单个菜品打包信息
        /// </summary>
        public string togoinfo
        {
            get { return _togoinfo; }
            set { _togoinfo = value; }
        }

        /// <summary>
        /// 整单是否打包
        /// </summary>
        public int togoflag
        {
            get { return _togoflag; }
            set { _togoflag = value; }
        }

        /// <summary>
        /// 预结状态
        /// </summary>
        public int resevrestatus
        {
            get { return m_resevrestatus;}
            set
            {
                m_resevrestatus = value;
                // Any non-zero status counts as pre-settled. For example, 1 and 2 both show the
                // same label and make the marker visible, while only 0 hides it.
                if (value != 0)
                {
                    resevremsg = "已预结";
                    resevreVisibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    resevremsg = "";
                    resevreVisibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 预结状态字符
        /// </summary>
        public string resevremsg
        {
            get { return _resevremsg; }
            set { _resevremsg = value; RaisePropertyChanged(nameof(resevremsg)); }
        }

        /// <summary>
        /// 预结状态可见性
        /// </summary>
        public System.Windows.Visibility resevreVisibility
        {
            get { return _resevreVisibility; }
            set { _resevreVisibility = value; RaisePropertyChanged(nameof(resevreVisibility)); }
        }

        public virtual decimal totalretailamt
        {
            // Reads the backing fields directly: retail 100, service 10 and low amount 0 give 110.
            // The setters of those three amounts raise this name. The property is virtual, so a
            // subclass may compute it differently.
            get { return _retailamt + _serviceamt + _lowamt; }
        }

        /// <summary>
        /// Neither replacing the list nor changing its items raises a notification, so views bound
        /// to detailList do not refresh on their own.
        /// </summary>
        public List<t_sale_detail_tmpDto> detailList
        {
            get { return _detailList; }
            set { _detailList = value; }
        }

        /// <summary>
        /// 挂起标志
        /// </summary>
        public int hangflag
        {
            get { return _hangflag; }
            set { _hangflag = value; }
        }

        /// <summary>
        /// 取单号
        /// </summary>
        public string takecode
        {
            get { return _takecode; }
            set { _takecode = value; }
        }

        /// <summary>
        /// 客户姓名
        /// </summary>
        public string customername
        {
            get { return _customername; }
            set { _customername = value; }
        }

        /// <summary>
        /// 电话
        /// </summary>
        public string tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// 送餐价
        /// </summary>
        public decimal psprice
        {
            get { return _psprice; }
            set { _psprice = value; }
        }

        /// <summary>
        /// 餐盒费
        /// </summary>
        public decimal bagamt
        {
            get { return _bagamt; }
            set { _bagamt = value; }
        }

        /// <summary>
        /// 外卖优惠金额
        /// </summary>
        public decimal takeoutfavour
        {
            get { return _takeoutfavour; }
            set { _takeoutfavour = value; }
        }

        /// <summary>
        /// 门店优惠金额
        /// </summary>
        public decimal shopfavour
        {
            get { return _shopfavour; }
            set { _shopfavour = value; }
        }
    }
}
