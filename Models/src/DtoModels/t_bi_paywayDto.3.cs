/*
 * Describes one payment method: ids, code and name, exchange rate, payment type, and a set of
 * integer behaviour flags. It also holds member, voucher and scan-pay account details, plus
 * per-transaction state such as selection, amount paid and drawer opening. Only IsSelected, name,
 * payamt and opendrawer notify on change; every other property is a plain field accessor. The
 * trailing public fields have no accessors or notification, yet [Serializable] binary
 * serialization still includes them with the private fields.
 */
using Models.ClientModels;
using System;

namespace Models.DtoModels
{
    [Serializable]
     public class t_bi_paywayDto:BaseModel
    {
        
        private bool _IsSelected = false;
        /// <summary>
        /// Selection state for the payment list. It starts as false and notifies on every set.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        /// <summary>
        /// 门店流水号
        /// </summary>
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        /// <summary>
        /// 序号
        /// </summary>
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// 支付方式ID
        /// </summary>
        private string _payid;
        public string payid
        {
            get { return _payid; }
            set { _payid = value; }
        }
        /// <summary>
        /// 支付编号
        /// </summary>
        private string _code;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// 支付名称
        /// </summary>
        private string _name;
        /// <summary>
        /// Of the descriptive properties, only name notifies. A renamed payment method therefore
        /// shows up for listeners, while changes to code or payid do not.
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name");}
        }
        /// <summary>
        /// 汇率
        /// </summary>
        private decimal _rate;
        /// <summary>
        /// Stored as a decimal, which avoids binary rounding of fractional rates. This class
        /// applies no conversion with it.
        /// </summary>
        public decimal rate
        {
            get { return _rate; }
            set { _rate = value; }
        }
        /// <summary>
        /// 交接班方式收款
        /// </summary>
        private int _handoverflag;
        public int handoverflag
        {
            get { return _handoverflag; }
            set { _handoverflag = value; }
        }
        /// <summary>
        /// 是否换取积分
        /// </summary>
        private int _pointflag;
        public int pointflag
        {
            get { return _pointflag; }
            set { _pointflag = value; }
        }
        /// <summary>
        /// 是否可停用
        /// </summary>
        private int _stopflag;
        public int stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }
        /// <summary>
        /// 支付类型:0现金类/1银行卡/2代金卷/3会员/4储值/5扫码/6信用/11平台/15京西
        /// </summary>
        private int _paytype;
        /// <summary>
        /// The summary lists the type codes, but any int is accepted here. Checks against a type
        /// must use the numeric codes as written there.
        /// </summary>
        public int paytype
        {
            get { return _paytype; }
            set { _paytype = value; }
        }
        /// <summary>
        /// 是否强制开钱箱:1是
        /// </summary>
        private int _opencashflag;
        /// <summary>
        /// Here 1 means yes. Several flags below (fuseflag, operflag, padflag, changeflag,
        /// depositflag, rechargeflag) use 0 for allowed and 1 for not allowed. Check each flag's
        /// convention before testing it.
        /// </summary>
        public int opencashflag
        {
            get { return _opencashflag; }
            set { _opencashflag = value; }
        }
        /// <summary>
        /// 排序
        /// </summary>
        private int _isort;
        public int isort
        {
            get { return _isort; }
            set { _isort = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _remark;
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 是否可优惠:0可/1不可
        /// </summary>
        private int _fuseflag;
        /// <summary>
        /// 0 means a discount may be applied and 1 means it may not, the reverse of the yes-is-1
        /// convention used by opencashflag and scanflag.
        /// </summary>
        public int fuseflag
        {
            get { return _fuseflag; }
            set { _fuseflag = value; }
        }
        /// <summary>
        /// 是否扫二维码支付:1是
        /// </summary>
        private int _scanflag;
        public int scanflag
        {
            get { return _scanflag; }
            set { _scanflag = value; }
        }
        /// <summary>
        /// 是否可用操作员计数:0可/1不可
        /// </summary>
        private int _operflag;
        public int operflag
        {
            get { return _operflag; }
            set { _operflag = value; }
        }
        /// <summary>
        /// 是否可用小键盘报数:0可/1不可
        /// </summary>
        private int _padflag;
        public int padflag
        {
            get { return _padflag; }
            set { _padflag = value; }
        }
        /// <summary>
        /// 是否可用于找零:0是/1否
        /// </summary>
        private int _changeflag;
        /// <summary>
        /// 0 means the method can give change and 1 means it cannot. A test written as "changeflag
        /// == 1 means usable" would invert the rule.
        /// </summary>
        public int changeflag
        {
            get { return _changeflag; }
            set { _changeflag = value; }
        }
        private string _vipid;
        public string vipid
        {
            get { return _vipid; }
            set { _vipid = value; }
        }
        private string _vipno;
        public string vipno
        {
            get { return _vipno; }
            set { _vipno = value; }
        }
        private string _vipname;
        public string vipname
        {
            get { return _vipname; }
            set { _vipname = value; }
        }
        private string _voucher;
        public string voucher
        {
            get { return _voucher; }
            set { _voucher = value; }
        }
        /// <summary>
        /// 面额，需要录入面额
        /// </summary>
        private decimal _faceamt;
        /// <summary>
        /// A decimal denomination that is kept alongside payamt and is separate from it; setting
        /// one does not change the other.
        /// </summary>
        public decimal faceamt
        {
            get { return _faceamt; }
            set { _faceamt = value; }
        }
        /// <summary>
        /// 扫码支付账号
        /// </summary>
        private string _wxtrade;
        public string wxtrade
        {
            get { return _wxtrade; }
            set { _wxtrade = value; }
        }
        /// <summary>
        /// 扫码退款账号
        /// </summary>
        private string _wxrefund;
        public string wxrefund
        {
            get { return _wxrefund; }
            set { _wxrefund = value; }
        }
        /// <summary>
        /// 扫码支付密钥
        /// </summary>
        private string _wxclientid;
        public string wxclientid
        {
            get { return _wxclientid; }
            set { _wxclientid = value; }
        }
        private decimal _vipnowmoney;
        public decimal vipnowmoney
        {
            get { return _vipnowmoney; }
            set { _vipnowmoney = value; }
        }
        /// <summary>
        /// Starts at 0 so an unused method contributes nothing. It notifies on set, so a displayed
        /// total or balance can follow entry.
        /// </summary>
        private decimal _payamt = 0;
        public decimal payamt
        {
            get { return _payamt; }
            set { _payamt = value; RaisePropertyChanged("payamt"); }
        }
        private int _opendrawer = 0;
        /// <summary>
        /// Per-transaction state that is separate from the opencashflag setting; changing one does
        /// not change the other. It starts at 0 and notifies on set.
        /// </summary>
        public int opendrawer
        {
            get { return _opendrawer; }
            set { _opendrawer = value; RaisePropertyChanged("opendrawer"); }
        }
        /// <summary>
        /// 是否可用于押金0是1不可
        /// </summary>
        private int _depositflag;
        public int depositflag
        {
            get { return _depositflag; }
            set { _depositflag = value; }
        }
        /// <summary>
        /// 是否可用于充值0是1不可
        /// </summary>
        private int _rechargeflag;
        public int rechargeflag
        {
            get { return _rechargeflag; }
            set { _rechargeflag = value; }
        }

        /// <summary>
        /// 活动备注
        /// </summary>
        private string _payremark;
        public string payremark
        {
            get { return _payremark; }
            set { _payremark = value; }
        }
        /// <summary>
        /// 优惠会员类型
        /// </summary>
        private string _viptypeid;
        public string viptypeid
        {
            get { return _viptypeid; }
            set { _viptypeid = value; }
        }
        
        /// <summary>
        /// These are public fields rather than properties, so they raise no change notification.
        /// Binary serialization under [Serializable] still includes them.
        /// </summary>
        public string wx_transaction_id;
        public string wx_merchant_id;
        public string wx_sub_merchant_id;
        public string wx_openid;

        /// <summary>
        /// As an instance field of a [Serializable] class, this value is included in binary
        /// serialization. When it is non-null, its type must itself be serializable, or
        /// serialization fails.
        /// </summary>
        public Models.ClientModels.VipFavourableDto vipFavourableDto;
        


    }
}
