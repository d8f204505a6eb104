using System;

namespace Models.DtoModels
{
    /// <summary>
    /// “表fornow支付方式对应POS机出回款数据子表》数据传输模型类 
    /// </summary>
    [Serializable]
    public class t_sale_payway_fornowDto : BaseModel
    {
        /// <summary>
        /// 连锁店ID
        /// </summary>
        private int _spid;

        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        /// <summary>
        /// POS机终端号,序号平台自动产生，从1开始
        /// </summary>
        private int _sid;

        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// 销售流水单号关系fornowid对应POS机sale.saleid
        /// </summary>
        private string _saleid;

        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        /// <summary>
        /// 出回款登记单对应fornowid对应POS机fornow.fornowid
        /// </summary>
        private string _fornowid;

        public string fornowid
        {
            get { return _fornowid; }
            set { _fornowid = value; }
        }

        #region private fields

        /// <summary>
        /// 支付方式编码
        /// </summary>
        private string _payid;

        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string payid
        {
            get { return _payid; }
            set { _payid = value; }
        }

        /// <summary>
        /// 支付方式名称
        /// </summary>
        private string _payname;

        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string payname
        {
            get { return _payname; }
            set { _payname = value; }
        }

        /// <summary>
        /// 支付弃额
        /// </summary>
        private decimal _payamt;

        /// <summary>
        /// 支付弃额
        /// </summary>
        public decimal payamt
        {
            get { return _payamt; }
            set { _payamt = value; }
        }

        /// <summary>
        /// 汇率
        /// </summary>
        private decimal _rate;

        /// <summary>
        /// 汇率
        /// </summary>
        public decimal rate
        {
            get { return _rate; }
            set { _rate = value; }
        }

        /// <summary>
        ///  实收金额=》合计金额=》金额和实付金额不同时= 
        /// 
        /// </summary>
        private decimal _rramt;

        /// <summary>
        ///  实收金额=》合计金额=》金额和实付金额不同时= 
        /// 
        /// </summary>
        public decimal rramt
        {
            get { return _rramt; }
            set { _rramt = value; }
        }

        /// <summary>
        /// 找零金额
        /// </summary>
        private decimal _changeamt;

        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal changeamt
        {
            get { return _changeamt; }
            set { _changeamt = value; }
        }

        /// <summary>
        /// 会员号
        /// </summary>
        private string _vipid;

        /// <summary>
        /// 会员号
        /// </summary>
        public string vipid
        {
            get { return _vipid; }
            set { _vipid = value; }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        private string _vipno;

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vipno
        {
            get { return _vipno; }
            set { _vipno = value; }
        }

        /// <summary>
        /// 会员名称
        /// </summary>
        private string _vipname;

        /// <summary>
        /// 会员名称
        /// </summary>
        public string vipname
        {
            get { return _vipname; }
            set { _vipname = value; }
        }

        /// <summary>
        /// 抵用券号
        /// </summary>
        private string _voucher;

        public string voucher
        {
            get { return _voucher; }
            set { _voucher = value; }
        }

        /// <summary>
        /// 抵用券面额
        /// </summary>
        private decimal _faceamt;

        public decimal faceamt
        {
            get { return _faceamt; }
            set { _faceamt = value; }
        }

        /// <summary>
        /// 微信支付交易号, 当payway是微信支付时,记录交易号用于退款时使用
        /// </summary>
        private string _wxtrade;

        /// <summary>
        /// 微信支付交易号, 当payway是微信支付时,记录交易号用于退款时使用
        /// </summary>
        public string wxtrade
        {
            get { return _wxtrade; }
            set { _wxtrade = value; }
        }

        /// <summary>
        /// 微信退款交易号, 当refund退款是微信支付时,记录交易号用于退款时使用
        /// </summary>
        private string _wxrefund;

        /// <summary>
        /// 微信退款交易号, 当refund退款是微信支付时,记录交易号用于退款时使用
        /// </summary>
        public string wxrefund
        {
            get { return _wxrefund; }
            set { _wxrefund = value; }
        }

        /// <summary>
        /// 微信交易号, 当payway是微信支付时,记录交易号用于退款时使用
        /// </summary>
        private string _wxclientid;

        /// <summary>
        /// 微信交易号, 当payway是微信支付时,记录交易号用于退款时使用
        /// </summary>
        public string wxclientid
        {
            get { return _wxclientid; }
            set { _wxclientid = value; }
        }

        /// <summary>
        /// vip余额
        /// </summary>
        private decimal _vipnowmoney;

        /// <summary>
        /// vip余额     
        /// </summary>
        public decimal vipnowmoney
        {
            get { return _vipnowmoney; }
            set { _vipnowmoney = value; }
        }

        /// <summary>
        /// 支付明细解析后的表格数据（多个字段用&lt;&lt;&gt;&gt;隔开）
        /// </summary>
        private string _list;

        /// <summary>
        /// 支付明细解析后的表格数据（多个字段用&lt;&lt;&gt;&gt;隔开）
        /// </summary>
        public string list
        {
            get { return _list; }
            set { _list = value; }
        }

        /// <summary>
        /// 支付状态默认=1（成功=1，失败=2） 
        /// </summary>
        private int _paystatus = 1;

        /// <summary>
        /// 支付状态默认=1（成功=1，失败=2） 
        /// </summary>
        public int paystatus
        {
            get { return _paystatus; }
            set { _paystatus = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _remark;

        /// <summary>
        /// 备注
        /// </summary>
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// 终端号--一般存放扫码付的最终商家SN
        /// </summary>
        private string _terminalsn;

        /// <summary>
        /// 终端号--一般存放扫码付的最终商家SN
        /// </summary>
        public string terminalsn
        {
            get { return _terminalsn; }
            set { _terminalsn = value; }
        }

        /// <summary>
        /// onlyid用于兼容平台细表onlyid结构  链接 spid、sid
        /// 初始状态下 如null、empty数据，需及时储存得到的onlyid用于非平台操作细表数据结构 
        /// 
        /// </summary>
        private string _onlyid;

        /// <summary>
        /// onlyid用于兼容平台细表onlyid结构  链接 spid、sid
        /// 初始状态下 如null、empty数据，需及时储存得到的onlyid用于非平台操作细表数据结构 
        /// 
        /// </summary>
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        #endregion private fields
    }
}
