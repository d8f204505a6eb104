/*
 * Holds one payment line taken at the till before the sale is completed, as a plain record whose
 * properties pass values straight to and from private fields. Each line belongs to a shop, store
 * and sale, and also to the till order in fornowid. Two indexes are declared at the end for this
 * reason: one over spid, sid and saleid, and one that adds fornowid so the lines of a single till
 * order can be found. paystatus starts at 1, upflag and the other numbers at 0, and strings at
 * null.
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
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_sale_payway_fornow : BaseModel
    {
        private int _spid;
        private int _sid;
        private string _saleid;
        /// <summary>
        /// Till order id, capped at 20 characters; as the last column of the second index, it
        /// narrows a sale's pending payment lines down to one till order.
        /// </summary>
        private string _fornowid;
        private string _payid;
        private string _payname;
        /// <summary>
        /// Amounts are kept as decimal and stored as set, and none is derived from another inside
        /// this record, so a pending line with payamt 50 and changeamt 0 keeps exactly those
        /// values.
        /// </summary>
        private decimal _payamt;
        private decimal _rate;
        private decimal _rramt;
        private decimal _changeamt;
        /// <summary>
        /// Member id, card number and name are independent strings capped at 20, 30 and 50
        /// characters; setting one does not fill or clear the others.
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
        private decimal _vipnowmoney;
        /// <summary>
        /// upflag has no initialiser, so a new pending line starts at 0 and keeps that value until
        /// a caller changes it; the class itself never sets it.
        /// </summary>
        private int _upflag;
        /// <summary>
        /// The property for _list carries the Text attribute instead of MaxLength, so unlike remark
        /// it has no declared length cap.
        /// </summary>
        private string _list;
        private string _remark;
        private string _terminalsn;
        /// <summary>
        /// Client id, limited to 20 characters; nothing here checks that it is set.
        /// </summary>
        private string _onlyid;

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
                // Setters store the value unchanged, with no validation, so out-of-range numbers
                // or over-long strings stay on the object exactly as assigned.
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
        /// 收银台单id
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string fornowid
        {
            get
            {
                return _fornowid;
            }
            set
            {
                _fornowid = value;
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
        /// 上传标志
        /// </summary>
        public int upflag
        {
            get
            {
                return _upflag;
            }
            set
            {
                _upflag = value;
            }
        }
        /// <summary>
        /// 备注信息
        /// </summary>
        [Models.Attributes.Text]
        public string list
        {
            get
            {
                return _list;
            }
            set
            {
                // list is stored whole with no length check here, and any text a caller puts in it
                // is kept as given.
                _list = value;
            }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public int paystatus { get; set; } = 1;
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
        /// 客户端id
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string onlyid
        {
            get
            {
                return _onlyid;
            }
            set
            {
                // Setting onlyid changes no other field; the two index properties that follow hold
                // no data and exist only to carry their Index attributes.
                _onlyid = value;
            }
        }

        //创建 sale_payway 表saleId索引
        [NotMapped]
        [Models.Attributes.Index(new string[] { "spid", "sid", "saleid" })]
        public string Index_sale_payway_fornow_saleid { get; set; }

        //创建 sale_payway 表fornowId索引
        [NotMapped]
        [Models.Attributes.Index(new string[] { "spid", "sid", "saleid", "fornowid" })]
        public string Index_sale_payway_fornow_fornowid { get; set; }
    }
}
