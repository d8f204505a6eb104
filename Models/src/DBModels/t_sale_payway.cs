/*
 * Holds one payment line of a completed sale as a plain record. Every public property reads and
 * writes its own private field with no checks or side effects, so a value that is set is exactly
 * the value later read. MaxLength attributes give the stored width of the string columns. The
 * NotMapped property at the end carries only an Index attribute over spid, sid and saleid, the key
 * by which the payment lines of one sale are found. The only preset value is paystatus, which
 * starts at 1; every other number starts at 0 and every string at null until assigned.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// 消费支付记录
    /// </summary>
    [LastUpdateDateTime("2024-07-31 17:00:00")]
    public class t_sale_payway : BaseModel
    {
        /// <summary>
        /// Shop and store ids scope every row, and together with _saleid they are the three columns
        /// of the index declared at the end of the class, so a lookup that filters on shop, store
        /// and sale id matches that index.
        /// </summary>
        private int _spid;
        private int _sid;
        /// <summary>
        /// Sale and payment ids are strings rather than numbers, and their properties cap them at
        /// 20 characters: an id of 20 characters fits, while one of 21 exceeds the declared column
        /// width.
        /// </summary>
        private string _saleid;
        private string _payid;
        private string _payname;
        /// <summary>
        /// Amounts are decimal, so cash values such as 12.35 are kept exactly instead of being
        /// rounded as binary floating point would. None of these fields is computed here, so any
        /// link between the paid, receivable and change amounts comes from the code that fills the
        /// record.
        /// </summary>
        private decimal _payamt;
        private decimal _rate;
        private decimal _rramt;
        private decimal _changeamt;
        /// <summary>
        /// Member fields stay null when never set, and nothing here ties vipid, vipno and vipname
        /// together, so a caller that sets one must set the others itself.
        /// </summary>
        private string _vipid;
        private string _vipno;
        private string _vipname;
        private string _voucher;
        private decimal _faceamt;
        /// <summary>
        /// Mobile-payment trade, refund and client strings, each limited to 50 characters by its
        /// property.
        /// </summary>
        private string _wxtrade;
        private string _wxrefund;
        private string _wxclientid;
        /// <summary>
        /// The member balance is stored as given with the payment; nothing here reads it back from
        /// a member record.
        /// </summary>
        private decimal _vipnowmoney;
        /// <summary>
        /// The initialiser makes a newly created payment line report status 1 before any caller
        /// sets it, while every other numeric field starts at 0.
        /// </summary>
        private int _paystatus = 1;
        private string _remark;
        private string _terminalsn;
        /// <summary>
        /// Principal and gift portions are kept as separate decimals; nothing here sums them or
        /// checks them against payamt.
        /// </summary>
        private decimal _capitalmoney;
        private decimal _givemoney;
        private string _machno;
        /// <summary>
        /// Cashier-type codes are held as text, so a comparison must use the string form, for
        /// example "2" rather than the number 2.
        /// </summary>
        private string _clienttype;
        /// <summary>
        /// Limited to 20 characters through the short MaxLength form, which is the same
        /// DataAnnotations attribute as the fully qualified ones above.
        /// </summary>
        private string _depositonlyid;

        /// <summary>
        /// 店铺id
        /// </summary>
        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                // Setters store the value unchanged, with no trimming, range or length check, so a
                // negative amount or an over-long string stays on the object as given unless
                // something that reads the attributes rejects it.
                _spid = value;
            }
        }
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }
        /// <summary>
        /// 销售单id
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string saleid
        {
            get
            {
                return _saleid;
            }
            set
            {
                _saleid = value;
            }
        }

        /// <summary>
        /// 支付单id
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string payid
        {
            get
            {
                return _payid;
            }
            set
            {
                _payid = value;
            }
        }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string payname
        {
            get
            {
                return _payname;
            }
            set
            {
                _payname = value;
            }
        }
        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal payamt
        {
            get
            {
                return _payamt;
            }
            set
            {
                _payamt = value;
            }
        }
        /// <summary>
        /// 支付比例
        /// </summary>
        public decimal rate
        {
            get
            {
                return _rate;
            }
            set
            {
                // rate is taken as given and the class never multiplies it into an amount, so the
                // code that writes and reads it decides its meaning as a proportion.
                _rate = value;
            }
        }
        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal rramt
        {
            get
            {
                return _rramt;
            }
            set
            {
                _rramt = value;
            }
        }
        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal changeamt
        {
            get
            {
                return _changeamt;
            }
            set
            {
                _changeamt = value;
            }
        }
        /// <summary>
        /// 会员id
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string vipid
        {
            get
            {
                return _vipid;
            }
            set
            {
                _vipid = value;
            }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(30)]
        public string vipno
        {
            get
            {
                return _vipno;
            }
            set
            {
                _vipno = value;
            }
        }
        /// <summary>
        /// 会员姓名
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string vipname
        {
            get
            {
                return _vipname;
            }
            set
            {
                _vipname = value;
            }
        }
        /// <summary>
        /// 优惠券号
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string voucher
        {
            get
            {
                return _voucher;
            }
            set
            {
                _voucher = value;
            }
        }
        /// <summary>
        /// 优惠券面额
        /// </summary>
        public decimal faceamt
        {
            get
            {
                return _faceamt;
            }
            set
            {
                _faceamt = value;
            }
        }
        /// <summary>
        /// 微信交易号
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string wxtrade
        {
            get
            {
                return _wxtrade;
            }
            set
            {
                _wxtrade = value;
            }
        }
        /// <summary>
        /// 微信退款号
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string wxrefund
        {
            get
            {
                return _wxrefund;
            }
            set
            {
                _wxrefund = value;
            }
        }
        /// <summary>
        /// 微信通信地址
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        public string wxclientid
        {
            get
            {
                return _wxclientid;
            }
            set
            {
                _wxclientid = value;
            }
        }
        /// <summary>
        /// 会员余额
        /// </summary>
        public decimal vipnowmoney
        {
            get
            {
                return _vipnowmoney;
            }
            set
            {
                _vipnowmoney = value;
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public int paystatus
        {
            get
            {
                return _paystatus;
            }
            set
            {
                // Any integer is accepted, including values other than the default 1; no code here
                // restricts the range.
                _paystatus = value;
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(255)]
        public string remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        /// <summary>
        /// 终端编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(100)]
        public string terminalsn
        {
            get
            {
                return _terminalsn;
            }
            set
            {
                _terminalsn = value;
            }
        }

        /// <summary>
        /// 充值本金额
        /// </summary>
        public decimal capitalmoney
        {
            get
            {
                return _capitalmoney;
            }
            set
            {
                _capitalmoney = value;
            }
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal givemoney
        {
            get
            {
                return _givemoney;
            }
            set
            {
                _givemoney = value;
            }
        }

        /// <summary>
        /// 机器编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string machno
        {
            get
            {
                return _machno;
            }
            set
            {
                _machno = value;
            }
        }
        /// <summary>
        /// 收银类型:1 点餐收银 2会员充值 3扫码退款 4 手单退款 5 扫码退款
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string clienttype
        {
            get
            {
                return _clienttype;
            }
            set
            {
                _clienttype = value;
            }
        }

        /// <summary>
        /// 只有Id
        /// </summary>
        [MaxLength(20)]
        public string depositonlyid
        {
            get
            {
                return _depositonlyid;
            }
            set
            {
                _depositonlyid = value;
            }
        }
        //创建 sale_payway 表saleId索引
        [NotMapped]
        [Models.Attributes.Index(new string[] { "spid", "sid", "saleid" })]
        public string Index_sale_payway_saleid { get; set; }
        /// <summary>
        /// 实际支付金额（兼容退款和正常的，这个字段用于退款处理）
        /// </summary>
        public decimal actulamt { get; set; }
        /// <summary>
        /// 虚拟金额（用于保存扫码优惠前的金额，用于保存支付记录供查询支付方式成本价时候用的金额）
        /// </summary>
        public decimal virtualamt { get; set; }
        /// <summary>
        /// 是否是销售单创建的支付逻辑(0:历史订单生成的支付逻辑;1:来自销售单的支付逻辑)
        /// </summary>
        public string paytype { get; set; }
        /// <summary>
        /// 销售单本金 用于支付方式统计
        /// </summary>
        public decimal salecapitalmoney { get; set; }
        /// <summary>
        /// 销售单赠送 用于支付方式统计
        /// </summary>
        public decimal salegivemoney { get; set; }
        /// <summary>
        /// 支付方式状态(0:临时，1:正常,2:作废)
        /// </summary>
        public int paywaystatus { get; set; }
        /// <summary>
        /// 退款应该退的实际支付的金额（实收金额）十进制 可输入两位
        /// </summary>
        public decimal returnrramt { get; set; }
        /// <summary>
        /// 退款应该退的总金额 十进制 可输入两位
        /// </summary>
        public decimal returnTotalamt { get; set; }
        /// <summary>
        /// 最后修改时间（PayBusiness.ReplacepaywaylistNew 写入）
        /// </summary>
        public DateTime lastupdate { get; set; }
        /// <summary>
        /// 写入时间戳 yyyy-MM-dd HH:mm:ss:fff（PayBusiness.ReplacepaywaylistNew 写入）
        /// </summary>
        [MaxLength(30)]
        public string timestamp { get; set; }
    }
}
