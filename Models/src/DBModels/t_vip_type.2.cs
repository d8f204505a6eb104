/*
 * Holds the settings of one membership tier. These cover store ids, type id, code and name,
 * discount rates, point rules, point-to-cash redemption, spending limits, validity days and
 * recharge rules. Each property is a private field behind a getter and a setter that only stores
 * the value; this class runs no validation, derives no values and raises no change notification.
 * Length limits exist only as MaxLength attributes on five string properties, and they matter only
 * where something reads them.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// The timestamp argument is a plain string, so the compiler does not check its format.
    /// </summary>
    [Model.Attributes.LastUpdateDateTime("2023-11-03 11:40:00")]
    public class t_vip_type : Models.DBModels.BaseModel
    {
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
            }
        }

        private int _sid;
        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
            }
        }

        private string _typeid;
        /// <summary>
        /// MaxLength(20) is only metadata from System.ComponentModel.DataAnnotations: the setter
        /// accepts a longer string, and the limit applies only when a validator or mapping tool
        /// reads the attribute.
        /// </summary>
        [MaxLength(20)]
        public string typeid
        {
            get { return _typeid; }
            set
            {
                _typeid = value;
            }
        }

        private string _code;
        /// <summary>
        /// The limits for code (10) and name (50) work the same way; a 12-character code is stored
        /// here and is rejected only by a validation that reads the attribute.
        /// </summary>
        [MaxLength(10)]
        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
            }
        }

        private string _name;
        [MaxLength(50)]
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Flag and type codes such as prefetype, pointflag, pointtype and pointbase are plain
        /// ints, and the setter accepts any value, so their meaning and range are set by the code
        /// that reads them.
        /// </summary>
        private int _prefetype;
        /// <summary>
        /// 折扣登录位
        /// </summary>
        public int prefetype
        {
            get { return _prefetype; }
            set
            {
                _prefetype = value;
            }
        }

        /// <summary>
        /// The discount rates and point multipliers are stored exactly as given; nothing here fixes
        /// their scale or keeps a rate within a range.
        /// </summary>
        private decimal _discount;
        /// <summary>
        /// 折扣率
        /// </summary>
        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
            }
        }

        private decimal _birthdiscount;
        /// <summary>
        /// 生日折扣率
        /// </summary>
        public decimal birthdiscount
        {
            get { return _birthdiscount; }
            set
            {
                _birthdiscount = value;
            }
        }

        private decimal _birthpointratio;
        /// <summary>
        /// 生日积分倍数
        /// </summary>
        public decimal birthpointratio
        {
            get { return _birthpointratio; }
            set
            {
                _birthpointratio = value;
            }
        }

        private decimal _vipdaydiscount;
        /// <summary>
        /// 会员日折扣率
        /// </summary>
        public decimal vipdaydiscount
        {
            get { return _vipdaydiscount; }
            set
            {
                _vipdaydiscount = value;
            }
        }

        private decimal _vipdaypointratio;
        /// <summary>
        /// 会员日积分倍数
        /// </summary>
        public decimal vipdaypointratio
        {
            get { return _vipdaypointratio; }
            set
            {
                _vipdaypointratio = value;
            }
        }

        private int _pointflag;
        /// <summary>
        /// 积分方式标志
        /// </summary>
        public int pointflag
        {
            get { return _pointflag; }
            set
            {
                _pointflag = value;
            }
        }

        private int _pointtype;
        /// <summary>
        /// 积分返利类型
        /// </summary>
        public int pointtype
        {
            get { return _pointtype; }
            set
            {
                _pointtype = value;
            }
        }

        private int _pointbase;
        /// <summary>
        /// 积分标识
        /// </summary>
        public int pointbase
        {
            get { return _pointbase; }
            set
            {
                _pointbase = value;
            }
        }

        private decimal _point;
        /// <summary>
        /// 返利百分比
        /// </summary>
        public decimal point
        {
            get { return _point; }
            set
            {
                _point = value;
            }
        }

        private decimal _salemoney;
        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal salemoney
        {
            get { return _salemoney; }
            set
            {
                _salemoney = value;
            }
        }

        /// <summary>
        /// beginpoint and endpoint are independent fields; nothing keeps beginpoint at or below
        /// endpoint, so a reversed pair such as 500 and 100 is stored unchanged.
        /// </summary>
        private decimal _beginpoint;
        /// <summary>
        /// 起始积分
        /// </summary>
        public decimal beginpoint
        {
            get { return _beginpoint; }
            set
            {
                _beginpoint = value;
            }
        }

        private decimal _endpoint;
        /// <summary>
        /// 结束积分
        /// </summary>
        public decimal endpoint
        {
            get { return _endpoint; }
            set
            {
                _endpoint = value;
            }
        }

        /// <summary>
        /// isvipmoney is an int, not a bool, and its setter stores any integer.
        /// </summary>
        private int _isvipmoney;
        /// <summary>
        /// 是否只能用会员充值支付
        /// </summary>
        public int isvipmoney
        {
            get { return _isvipmoney; }
            set
            {
                _isvipmoney = value;
            }
        }

        private string _background_img;
        /// <summary>
        /// 背景图
        /// </summary>
        [MaxLength(1000)]
        public string background_img
        {
            get { return _background_img; }
            set
            {
                _background_img = value;
            }
        }

        private string _privilege_remark;
        /// <summary>
        /// 特权备注
        /// </summary>
        [MaxLength(500)]
        public string privilege_remark
        {
            get { return _privilege_remark; }
            set
            {
                _privilege_remark = value;
            }
        }

        /// <summary>
        /// validdays is a plain int: zero or negative values are stored as given, and no expiry
        /// date is derived from it here.
        /// </summary>
        private int _validdays;
        /// <summary>
        /// 有效天数
        /// </summary>
        public int validdays
        {
            get { return _validdays; }
            set
            {
                _validdays = value;
            }
        }

        private decimal _nowmoney;
        /// <summary>
        /// 金额起始值
        /// </summary>
        public decimal nowmoney
        {
            get { return _nowmoney; }
            set
            {
                _nowmoney = value;
            }
        }

        /// <summary>
        /// usepointflag, usepoints and usepointtomoney are separate fields; this class computes no
        /// conversion between points and money.
        /// </summary>
        private int _usepointflag;
        /// <summary>
        /// 积分抵现启用标志
        /// </summary>
        public int usepointflag
        {
            get { return _usepointflag; }
            set
            {
                _usepointflag = value;
            }
        }

        private decimal _usepoints;
        /// <summary>
        /// 抵现积分
        /// </summary>
        public decimal usepoints
        {
            get { return _usepoints; }
            set
            {
                _usepoints = value;
            }
        }

        private decimal _usepointtomoney;
        /// <summary>
        /// 抵现金额
        /// </summary>
        public decimal usepointtomoney
        {
            get { return _usepointtomoney; }
            set
            {
                _usepointtomoney = value;
            }
        }

        /// <summary>
        /// The setter does not restrict salelimittype to the 0, 1 and 2 listed above, and
        /// salelimitamt and salelimitset sit alongside it with no link enforced here.
        /// </summary>
        private int _salelimittype;
        /// <summary>
        /// 限额方式,0:不限制额度,1:限次数,2:限消费总额
        /// </summary>
        public int salelimittype
        {
            get { return _salelimittype; }
            set
            {
                _salelimittype = value;
            }
        }

        private decimal _salelimitamt;
        /// <summary>
        /// 限额
        /// </summary>
        public decimal salelimitamt
        {
            get { return _salelimitamt; }
            set
            {
                _salelimitamt = value;
            }
        }

        private decimal _salelimitset;
        /// <summary>
        /// 限额设定
        /// </summary>
        public decimal salelimitset
        {
            get { return _salelimitset; }
            set
            {
                _salelimitset = value;
            }
        }

        /// <summary>
        /// isort is a plain int with no uniqueness or ordering check, so two tiers may hold the
        /// same level.
        /// </summary>
        private int _isort;
        /// <summary>
        /// 等级
        /// </summary>
        public int isort
        {
            get { return _isort; }
            set
            {
                _isort = value;
            }
        }

        /// <summary>
        /// capitalrate and giverate are stored independently; nothing here combines them into a
        /// recharge or gift amount.
        /// </summary>
        private decimal _capitalrate;
        /// <summary>
        /// 充值比率
        /// </summary>
        public decimal capitalrate
        {
            get { return _capitalrate; }
            set
            {
                _capitalrate = value;
            }
        }

        private decimal _giverate;
        /// <summary>
        /// 赠送比率
        /// </summary>
        public decimal giverate
        {
            get { return _giverate; }
            set
            {
                _giverate = value;
            }
        }

        /// <summary>
        /// stopflag is another int flag; nothing in this class reads it, so setting it changes no
        /// other value here.
        /// </summary>
        private int _stopflag;
        /// <summary>
        /// 积分停用标志
        /// </summary>
        public int stopflag
        {
            get { return _stopflag; }
            set
            {
                _stopflag = value;
            }
        }

        /// <summary>
        /// The recharge flags, types and amounts likewise carry no checks; lowaddmoney, for
        /// example, is never compared with rechargeamt.
        /// </summary>
        private int _rechargeflag;
        /// <summary>
        /// 充值标志
        /// </summary>
        public int rechargeflag
        {
            get { return _rechargeflag; }
            set
            {
                _rechargeflag = value;
            }
        }

        private int _rechargetype;
        /// <summary>
        /// 充值返利类型
        /// </summary>
        public int rechargetype
        {
            get { return _rechargetype; }
            set
            {
                _rechargetype = value;
            }
        }

        private decimal _rechargepoint;
        /// <summary>
        /// 返点数，充值返点时取
        /// </summary>
        public decimal rechargepoint
        {
            get { return _rechargepoint; }
            set
            {
                _rechargepoint = value;
            }
        }

        private decimal _rechargeamt;
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal rechargeamt
        {
            get { return _rechargeamt; }
            set
            {
                _rechargeamt = value;
            }
        }

        private decimal _lowaddmoney;
        /// <summary>
        /// 最低充值金额
        /// </summary>
        public decimal lowaddmoney
        {
            get { return _lowaddmoney; }
            set
            {
                _lowaddmoney = value;
            }
        }

    }
}
