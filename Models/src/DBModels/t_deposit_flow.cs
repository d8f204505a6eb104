/*
 * Records one deposit movement for a table and order: the amount and its converted value, the
 * payment method, the third-party and trade numbers for the payment and for any refund, and the
 * operator and machine involved. status tells a receipt (1, the default) apart from a refund (-1),
 * so a new instance counts as a receipt unless it is changed. createtime and updatetime are filled
 * from the local clock when the object is built, each passed through GlobalParam.DateFormat, while
 * usetime starts empty. Apart from these defaults, every property simply stores what it is given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Attributes;
using Models.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// t_deposit_flow
    /// 订金流水记录
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_deposit_flow : NotificationObject
    {
        /// <summary>
        /// spid and sid, together with onlyid, scope every record; both are plain ints that stay 0
        /// until assigned.
        /// </summary>
        private int _spid;
        /// <summary>
        /// 分区ID
        /// </summary>
        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }

        private int _sid;
        /// <summary>
        /// 门店ID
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
        /// This order ID is one of the three columns named by the Index attribute at the end of the
        /// class, and it is kept apart from saleid and billno.
        /// </summary>
        private string _onlyid;
        /// <summary>
        /// 订单ID
        /// </summary>
        [MaxLength(20)]
        public string onlyid
        {
            get
            {
                return _onlyid;
            }
            set
            {
                _onlyid = value;
            }
        }

        private string _billno;
        /// <summary>
        /// 单据号
        /// </summary>
        [MaxLength(30)]
        public string billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
            }
        }

        private string _tableid;
        /// <summary>
        /// 台位ID
        /// </summary>
        [MaxLength(20)]
        public string tableid
        {
            get
            {
                return _tableid;
            }
            set
            {
                _tableid = value;
            }
        }

        private string _tablename;
        /// <summary>
        /// 台位名称
        /// </summary>
        [MaxLength(30)]
        public string tablename
        {
            get
            {
                return _tablename;
            }
            set
            {
                _tablename = value;
            }
        }

        private string _saleid;
        /// <summary>
        /// 点菜账单ID
        /// </summary>
        [MaxLength(20)]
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
        /// Formatting the current time with GlobalParam.DateFormat and parsing it back keeps only
        /// the parts that format includes; a format without fractional seconds drops the
        /// milliseconds. DateTime.Parse uses the current culture, so a format it cannot read back
        /// throws FormatException while the object is being created.
        /// </summary>
        private System.DateTime _createtime = DateTime.Parse(DateTime.Now.ToString(GlobalParam.DateFormat));
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
            }
        }

        /// <summary>
        /// Initialised the same way but from a separate clock read, so it can differ from
        /// createtime when the two reads fall on either side of a boundary of the format's
        /// precision; nothing updates it when other properties change.
        /// </summary>
        private DateTime _updatetime = DateTime.Parse(DateTime.Now.ToString(GlobalParam.DateFormat));
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime updatetime
        {
            get
            {
                return _updatetime;
            }
            set
            {
                _updatetime = value;
            }
        }

        /// <summary>
        /// The setter accepts any int, not only the two listed codes, and setting -1 does not
        /// change payamt or refundamt, which keep whatever values are assigned.
        /// </summary>
        private int _status = 1;
        /// <summary>
        /// 1=收款
        /// -1=退款
        /// </summary>
        public int status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        private decimal _payamt;
        /// <summary>
        /// 金额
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
        /// Nothing here computes rramt from payamt and rate, and both start at 0, so a record only
        /// carries a converted amount if a caller sets one.
        /// </summary>
        private decimal _rate;
        /// <summary>
        /// 汇率
        /// </summary>
        public decimal rate
        {
            get
            {
                return _rate;
            }
            set
            {
                _rate = value;
            }
        }

        private decimal _rramt;
        /// <summary>
        /// 折人民币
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

        private string _payid;
        /// <summary>
        /// 支付方式ID
        /// </summary>
        [MaxLength(20)]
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

        private string _payname;
        /// <summary>
        /// 支付方式名称
        /// </summary>
        [MaxLength(50)]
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
        /// A separate figure from payamt, and both start at 0; refund_third_no and refund_trade_no
        /// below hold the matching refund identifiers.
        /// </summary>
        private decimal _refundamt;
        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal refundamt
        {
            get
            {
                return _refundamt;
            }
            set
            {
                _refundamt = value;
            }
        }

        /// <summary>
        /// third_order_no and trade_no identify the original payment, up to 50 characters each.
        /// </summary>
        private string _third_order_no;
        /// <summary>
        /// 第三方订单号
        /// </summary>
        [MaxLength(50)]
        public string third_order_no
        {
            get
            {
                return _third_order_no;
            }
            set
            {
                _third_order_no = value;
            }
        }

        private string _trade_no;
        /// <summary>
        /// 交易单号
        /// </summary>
        [MaxLength(50)]
        public string trade_no
        {
            get
            {
                return _trade_no;
            }
            set
            {
                _trade_no = value;
            }
        }

        private string _refund_third_no;
        /// <summary>
        /// 退款第三方单号
        /// </summary>
        [MaxLength(50)]
        public string refund_third_no
        {
            get
            {
                return _refund_third_no;
            }
            set
            {
                _refund_third_no = value;
            }
        }

        private string _refund_trade_no;
        /// <summary>
        /// 退款交易单号
        /// </summary>
        [MaxLength(50)]
        public string refund_trade_no
        {
            get
            {
                return _refund_trade_no;
            }
            set
            {
                _refund_trade_no = value;
            }
        }

        private string _operid;
        /// <summary>
        /// 操作员ID
        /// </summary>
        [MaxLength(20)]
        public string operid
        {
            get
            {
                return _operid;
            }
            set
            {
                _operid = value;
            }
        }

        private string _opername;
        /// <summary>
        /// 操作员名称
        /// </summary>
        [MaxLength(30)]
        public string opername
        {
            get
            {
                return _opername;
            }
            set
            {
                _opername = value;
            }
        }

        /// <summary>
        /// At most 10 characters, the shortest limit declared in this record.
        /// </summary>
        private string _machno;
        /// <summary>
        /// 机器码
        /// </summary>
        [MaxLength(10)]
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
        /// Nullable, unlike createtime and updatetime, and it has no initialiser; per its summary
        /// it holds server time rather than the local clock those two initialisers read.
        /// </summary>
        private System.Nullable<System.DateTime> _usetime;
        /// <summary>
        /// 线下实际下单时间，存服务器时间
        /// </summary>
        public DateTime? usetime
        {
            get
            {
                return _usetime;
            }
            set
            {
                _usetime = value;
            }
        }

        /// <summary>
        /// The Index attribute on this property names spid, sid and onlyid, the same columns that
        /// tie a deposit row to one order in one store and partition.
        /// </summary>
        private string _index_deposit_flow_onlyid;
        [Index("spid", "sid", "onlyid")]
        [NotMapped]
        public string Index_deposit_flow_onlyid
        {
            get
            {
                return _index_deposit_flow_onlyid;
            }
            set
            {
                _index_deposit_flow_onlyid = value;
            }
        }
    }
}
