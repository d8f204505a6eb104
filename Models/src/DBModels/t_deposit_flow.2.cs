/*
 * Records one prepaid payment for a tenant, a store and a table: the amounts, the conversion rate,
 * third-party trade and refund numbers, the operator, the machine and the timestamps. Although it
 * derives from NotificationObject, none of its setters raise a notification, so bound views do not
 * update on their own. New instances start with the status and both timestamps filled in, while
 * every other field keeps its type default.
 */
using Model.Attributes;
using Models.DtoModels;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    /// <summary>
    /// 预付流水 [t_deposit_flow]
    /// </summary>
    [LastUpdateDateTime("2024-01-19 09:33:00")]
    public class t_deposit_flow : NotificationObject
    {
        /// <summary>
        /// The tenant and store ids default to 0 when they are not set.
        /// </summary>
        private int _spid;
        /// <summary>
        /// 租户
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { this._spid = value; }
        }
        private int _sid;
        /// <summary>
        /// 门店
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { this._sid = value; }
        }
        /// <summary>
        /// This business id and the related ids are strings capped by annotation at 20 characters.
        /// The setters do not enforce the cap.
        /// </summary>
        private string _onlyid;
        /// <summary>
        /// 业务唯一标识
        /// </summary>
        [MaxLength(20)]
        public string onlyid
        {
            get { return _onlyid; }
            set { this._onlyid = value; }
        }
        private string _billno;
        /// <summary>
        /// 小票
        /// </summary>
        [MaxLength(30)]
        public string billno
        {
            get { return _billno; }
            set { this._billno = value; }
        }
        private string _tableid;
        /// <summary>
        /// 桌台id
        /// </summary>
        [MaxLength(20)]
        public string tableid
        {
            get { return _tableid; }
            set { this._tableid = value; }
        }
        private string _tablename;
        /// <summary>
        /// 桌台
        /// </summary>
        [MaxLength(30)]
        public string tablename
        {
            get { return _tablename; }
            set { this._tablename = value; }
        }
        private string _saleid;
        /// <summary>
        /// 订单
        /// </summary>
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set { this._saleid = value; }
        }
        /// <summary>
        /// The default is the local clock at construction time. It is formatted with a pattern from
        /// EncodedStrings.Table and parsed back, so the stored value keeps only what that pattern
        /// writes out.
        /// </summary>
        private DateTime _createtime = DateTime.Parse(DateTime.Now.ToString(EncodedStrings.Table.Get(unchecked(-(1684487554)) ^ -1684487528)));
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime
        {
            get { return _createtime; }
            set { this._createtime = value; }
        }
        /// <summary>
        /// This uses the same format-and-parse default as createtime, computed separately. The two
        /// can differ slightly if construction crosses a clock tick. Callers update it when a
        /// payment is made.
        /// </summary>
        private DateTime _updatetime = DateTime.Parse(DateTime.Now.ToString(EncodedStrings.Table.Get(684178911 ^ 684178745)));
        /// <summary>
        /// 更新时间[最近支付时间]
        /// </summary>
        public DateTime updatetime
        {
            get { return _updatetime; }
            set { this._updatetime = value; }
        }
        /// <summary>
        /// A new record starts at 1, meaning a prepayment in progress. The setter accepts any int,
        /// including values outside the listed -1, 1 and 2.
        /// </summary>
        private int _status = 1;
        /// <summary>
        /// 状态:-1-取消预付,1-预付中,2-预付成功
        /// </summary>
        public int status
        {
            get { return _status; }
            set { this._status = value; }
        }
        private decimal _payamt;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal payamt
        {
            get { return _payamt; }
            set { this._payamt = value; }
        }
        /// <summary>
        /// The rate and the converted amount are stored independently. Nothing here derives rramt
        /// from payamt and rate, so callers must keep them consistent.
        /// </summary>
        private decimal _rate;
        /// <summary>
        /// 折算率
        /// </summary>
        public decimal rate
        {
            get { return _rate; }
            set { this._rate = value; }
        }
        private decimal _rramt;
        /// <summary>
        /// 折算金额
        /// </summary>
        public decimal rramt
        {
            get { return _rramt; }
            set { this._rramt = value; }
        }
        private string _payid;
        /// <summary>
        /// 支付方式
        /// </summary>
        [MaxLength(20)]
        public string payid
        {
            get { return _payid; }
            set { this._payid = value; }
        }
        private string _payname;
        /// <summary>
        /// name
        /// </summary>
        [MaxLength(50)]
        public string payname
        {
            get { return _payname; }
            set { this._payname = value; }
        }
        /// <summary>
        /// The refunded amount starts at 0. Nothing here limits it to payamt.
        /// </summary>
        private decimal _refundamt;
        /// <summary>
        /// 已退款金额
        /// </summary>
        public decimal refundamt
        {
            get { return _refundamt; }
            set { this._refundamt = value; }
        }
        /// <summary>
        /// The backing field names use camel case, but the public properties use underscored names.
        /// Code that matches by property name must use the underscored forms.
        /// </summary>
        private string _thirdOrderNo;
        /// <summary>
        /// 第三方支付单号
        /// </summary>
        [MaxLength(50)]
        public string third_order_no
        {
            get { return _thirdOrderNo; }
            set { this._thirdOrderNo = value; }
        }
        private string _tradeNo;
        /// <summary>
        /// 交易单号
        /// </summary>
        [MaxLength(50)]
        public string trade_no
        {
            get { return _tradeNo; }
            set { this._tradeNo = value; }
        }
        private string _refundThirdNo;
        /// <summary>
        /// 第三方退款单号
        /// </summary>
        [MaxLength(50)]
        public string refund_third_no
        {
            get { return _refundThirdNo; }
            set { this._refundThirdNo = value; }
        }
        private string _refundTradeNo;
        /// <summary>
        /// 退款交易单
        /// </summary>
        [MaxLength(50)]
        public string refund_trade_no
        {
            get { return _refundTradeNo; }
            set { this._refundTradeNo = value; }
        }
        private string _operid;
        /// <summary>
        /// 操作员
        /// </summary>
        [MaxLength(20)]
        public string operid
        {
            get { return _operid; }
            set { this._operid = value; }
        }
        private string _opername;
        /// <summary>
        /// 操作员
        /// </summary>
        [MaxLength(30)]
        public string opername
        {
            get { return _opername; }
            set { this._opername = value; }
        }
        private string _machno;
        /// <summary>
        /// 机号
        /// </summary>
        [MaxLength(10)]
        public string machno
        {
            get { return _machno; }
            set { this._machno = value; }
        }
        /// <summary>
        /// This is the only nullable time in the record, so null means no consumption time was
        /// recorded. createtime and updatetime always carry a value.
        /// </summary>
        private DateTime? _usetime;
        /// <summary>
        /// 消费时间
        /// </summary>
        public DateTime? usetime
        {
            get { return _usetime; }
            set { this._usetime = value; }
        }
    }
}
