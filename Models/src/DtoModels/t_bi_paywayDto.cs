/*
 * Holds one till payment way as a serializable object derived from BaseModel. It carries the
 * configuration (codes, rate, type and flags) together with per-sale data such as member balances,
 * voucher, mobile payment ids and the amount paid. Only IsSelected, name, payamt, opendrawer and
 * shortcutKey call the inherited RaisePropertyChanged, so a bound screen sees changes to those
 * alone. showName is computed on each read from combineFlag, payid and name, and is announced
 * again only when name is set.
 */
namespace Models.DtoModels
{

	using Models;

	using System;

	using Newtonsoft.Json;


	/// <summary>
	/// Every setter stores its value exactly as given. Nothing here clamps the int flags to 0 or 1,
	/// checks a rate or amount for sign, or rejects null strings.
	/// </summary>
	[Serializable()]
	public class t_bi_paywayDto : BaseModel {
		private bool _isSelected;
		
		private int _spid;

		private int _sid;
		
		private string _payid;
		
		private string _code;

		private string _name;

		private decimal _rate;
		
		private int _handoverflag;
		
		private int _pointflag;

		private int _stopflag;

		private int _paytype;

		private int _opencashflag;

		private int _isort;

		private string _remark;

		private int _fuseflag;
		
		private int _scanflag;

		private int _operflag;

		private int _padflag;

		private int _changeflag;

		private string _vipid;
		
		private string _vipno;
		
		/// <summary>
		/// The wx_ members are public fields rather than properties, so they have no setter logic
		/// and raise no change notification. Json.NET still reads and writes public fields by
		/// default.
		/// </summary>
		public System.String wx_transaction_id;
		
		public System.String wx_merchant_id;
		
		public System.String wx_sub_merchant_id;
		
		public System.String wx_openid;
		
		private string _vipname;
		
		private string _voucher;
		
		private decimal _faceamt;

		private string _wxtrade;

		private string _wxrefund;

		private string _wxclientid;

		private decimal _vipnowmoney;

		private decimal _payamt;
		
		private int _opendrawer;

		private int _depositflag;

		private int _rechargeflag;

		/// <summary>
		/// Stays null until a caller assigns it, and nothing in this class creates or reads it.
		/// </summary>
		public Models.ClientModels.VipFavourableDto vipFavourableDto;

		private string _payremark;

		private string _viptypeid;

		private string _depositonlyid;

		private decimal _subsidyamt;

		private decimal _subsidyqty;
		
		private int _combineFlag;

		
		/// <summary>
		/// Returns the fixed combined label only when combineFlag is exactly 1 and payid equals the
		/// string "104". The comparison is ordinal, so a null or padded id falls through. Otherwise
		/// it returns name, which may itself be null. For example, combineFlag 1 with payid "101"
		/// shows name. Because the value is computed, setting combineFlag or payid raises no change
		/// for it.
		/// </summary>
		public virtual string showName {
			get {
				if (combineFlag == 1 && payid == "104") {
					return "多种支付方式";
				} else {
					return name;
				}
			}
		}
		public bool IsSelected {
			get {return _isSelected;}
			set {
				
				_isSelected = value;
				// Raises the change on every assignment, even when the value is unchanged, so
				// listeners must tolerate repeated notifications.
				this.RaisePropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// 门店id - 主键
		/// </summary>
		public int spid {
			get {
				
				return _spid;
			}
			set {
				
				_spid = value;
			}
		}
		/// <summary>
		/// 支付方式品牌编码 - 主键
		/// </summary>
		public int sid {
			get {
				
				return _sid;
			}
			set {
				
				_sid = value;
			}
		}
		/// <summary>
		/// 支付方式编码 - 主键
		/// </summary>
		public string payid {
			get {
				
				return _payid;
			}
			set {
				
				_payid = value;
			}
		}
		/// <summary>
		/// 支付方式代码
		/// </summary>
		public string code {
			get {
				
				return _code;
			}
			set {
				
				_code = value;
			}
		}
		/// <summary>
		/// 支付方式名称
		/// </summary>
		public string name {
			get {
				
				return _name;
			}
			set {
				
				_name = value;
				this.RaisePropertyChanged("name");
				// showName is derived from name, so it is announced here as well. Without this
				// call, a bound label would keep the old text after a rename.
				this.RaisePropertyChanged("showName");
			}
		}

		/// <summary>
		/// Starts at -1 while the other balances start at 0. A caller testing for zero will
		/// therefore not mistake an unassigned value for an empty balance.
		/// </summary>
		private decimal _vipsalecapitalmoney = decimal.MinusOne;

		/// <summary>
		/// 储值售卡本金余额
		/// </summary>
		public decimal vipsalecapitalmoney {
			get {
				return _vipsalecapitalmoney;
			}
			set {
				_vipsalecapitalmoney = value;
			}
		}

		private decimal _capitalmoney;

		/// <summary>
		/// 充值本金余额
		/// </summary>
		public decimal capitalmoney {
			get {
				return _capitalmoney;
			}
			set {
				_capitalmoney = value;
			}
		}

		private decimal _givemoney;

		/// <summary>
		/// 赠送金额余额
		/// </summary>
		public decimal givemoney {
			get {
				return _givemoney;
			}
			set {
				_givemoney = value;
			}
		}

		private decimal _salegivemoney;

		/// <summary>
		/// 储值售卡赠送金额余额
		/// </summary>
		public decimal salegivemoney {
			get {
				return _salegivemoney;
			}
			set {
				_salegivemoney = value;
			}
		}
		/// <summary>
		/// 兑换汇率
		/// </summary>
		public decimal rate {
			// Stored only; no amount in this class is converted by the rate.
			get {
				
				return _rate;
			}
			set {
				
				_rate = value;
			}
		}
		/// <summary>
		/// 此付款方式是否需交接款(0:否1:是)
		/// </summary>
		public int handoverflag {
			get {
				
				return _handoverflag;
			}
			set {
				
				_handoverflag = value;
			}
		}
		/// <summary>
		/// 计点点计算标志
		/// </summary>
		public int pointflag {
			get {
				
				return _pointflag;
			}
			set {
				
				_pointflag = value;
			}
		}
		/// <summary>
		/// 禁用标志(0:启用 1:停用)
		/// </summary>
		public int stopflag {
			get {
				
				return _stopflag;
			}
			set {
				
				_stopflag = value;
			}
		}
		/// <summary>
		/// 支付类型(0:现金 1:银行卡 2:支票 3:微信 4:支付宝 5:优惠劵 6:会员卡 7:礼品卡 8:提货券-加油 9:提货券-加气 11提货券-洗车 12:银联二维码 19:商家券 21:其他支付 31:抹零金额 100:购物找零 101:储值找零 132:信用不足 130:收款找零)
		/// </summary>
		public int paytype {
			// Stored as a plain int. No code here maps it or checks it against the listed codes,
			// so an unlisted value is kept as it is.
			get {
				
				return _paytype;
			}
			set {
				
				_paytype = value;
			}
		}
		/// <summary>
		/// 开抽屉(0:否 1:是)
		/// </summary>
		public int opencashflag {
			get {
				
				return _opencashflag;
			}
			set {
				
				_opencashflag = value;
			}
		}
		/// <summary>
		/// 排序
		/// </summary>
		public int isort {
			get {
				
				return _isort;
			}
			set {
				
				_isort = value;
			}
		}
		/// <summary>
		/// 备注
		/// </summary>
		public string remark {
			get {
				
				return _remark;
			}
			set {
				
				_remark = value;
			}
		}
		/// <summary>
		/// 参与融合优惠
		/// </summary>
		public int fuseflag {
			get {
				
				return _fuseflag;
			}
			set {
				
				_fuseflag = value;
			}
		}
		/// <summary>
		/// 扫描标识
		/// </summary>
		public int scanflag {
			get {
				
				return _scanflag;
			}
			set {
				
				_scanflag = value;
			}
		}
		/// <summary>
		/// 运营中心在使用
		/// </summary>
		public int operflag {
			get {
				
				return _operflag;
			}
			set {
				
				_operflag = value;
			}
		}
		/// <summary>
		/// 银行卡密码
		/// </summary>
		public int padflag {
			get {
				
				return _padflag;
			}
			set {
				
				_padflag = value;
			}
		}

		/// <summary>
		/// 扫码是否可更改 0不可以 1可以
		/// </summary>
		public int changeflag {
			get {
				return _changeflag;
			}
			set {
				_changeflag = value;
			}
		}
		/// <summary>
		/// 会员号
		/// </summary>
		public string vipid {
			get {
				
				return _vipid;
			}
			set {
				
				_vipid = value;
			}
		}
		/// <summary>
		/// 会员卡号
		/// </summary>
		public string vipno {
			get {
				
				return _vipno;
			}
			set {
				
				_vipno = value;
			}
		}
		/// <summary>
		/// 会员姓名
		/// </summary>
		public string vipname {
			get {
				
				return _vipname;
			}
			set {
				
				_vipname = value;
			}
		}
		/// <summary>
		/// 优惠劵号
		/// </summary>
		public string voucher {
			get {
				
				return _voucher;
			}
			set {
				
				_voucher = value;
			}
		}
		/// <summary>
		/// 优惠劵面额
		/// </summary>
		public decimal faceamt {
			get {
				
				return _faceamt;
			}
			set {
				
				_faceamt = value;
			}
		}
		/// <summary>
		/// 微信订单号
		/// </summary>
		public string wxtrade {
			get {
				
				return _wxtrade;
			}
			set {
				
				_wxtrade = value;
			}
		}
		/// <summary>
		/// 微信退款单号
		/// </summary>
		public string wxrefund {
			get {
				
				return _wxrefund;
			}
			set {
				
				_wxrefund = value;
			}
		}
		/// <summary>
		/// 微信唯一识别交易终端编号
		/// </summary>
		public string wxclientid {
			get {
				
				return _wxclientid;
			}
			set {
				
				_wxclientid = value;
			}
		}
		/// <summary>
		/// 会员现有金额
		/// </summary>
		public decimal vipnowmoney {
			get {
				
				return _vipnowmoney;
			}
			set {
				
				_vipnowmoney = value;
			}
		}
		/// <summary>
		/// 付款金额
		/// </summary>
		public decimal payamt {
			get {
				return _payamt;
			}
			set {
				// Notifies on every set. Nothing compares the amount with vipnowmoney or any other
				// balance, so limits on how much may be paid are left to the caller.
				_payamt = value;
				this.RaisePropertyChanged("payamt");
			}
		}
		/// <summary>
		/// 开钱箱标志:0否，1是
		/// </summary>
		public int opendrawer {
			get {
				return _opendrawer;
			}
			set {
				_opendrawer = value;
				// Only opendrawer is announced. opencashflag is a separate field with no
				// notification, and neither setter changes the other.
				this.RaisePropertyChanged("opendrawer");
			}
		}
		/// <summary>
		/// 是否存款(0否，1是)
		/// </summary>
		public int depositflag {
			get {
				
				return _depositflag;
			}
			set {
				
				_depositflag = value;
			}
		}
		/// <summary>
		/// 充值计算标志(0:不计算1:计算含赠送2:均不计算)
		/// </summary>
		public int rechargeflag {
			get {
				
				return _rechargeflag;
			}
			set {
				
				_rechargeflag = value;
			}
		}
		/// <summary>
		/// 支付方式备注
		/// </summary>
		public string payremark {
			get {
				
				return _payremark;
			}
			set {
				
				_payremark = value;
			}
		}
		/// <summary>
		/// 限制可用会员类别
		/// </summary>
		public string viptypeid {
			get {
				
				return _viptypeid;
			}
			set {
				
				_viptypeid = value;
			}
		}
		/// <summary>
		/// 存款限制可用支付方式
		/// </summary>
		public string depositonlyid {
			get {
				
				return _depositonlyid;
			}
			set {
				
				_depositonlyid = value;
			}
		}
		/// <summary>
		/// 补贴金额
		/// </summary>
		public decimal subsidyamt {
			get {
				
				return _subsidyamt;
			}
			set {
				
				_subsidyamt = value;
			}
		}
		/// <summary>
		/// 补贴数量
		/// </summary>
		public decimal subsidyqty {
			get {
				
				return _subsidyqty;
			}
			set {
				
				_subsidyqty = value;
			}
		}
		/// <summary>
		/// Read by showName. Changing it raises no notification, so a bound showName refreshes only
		/// when name is next set.
		/// </summary>
		public int combineFlag
		{
			get
			{
				return _combineFlag;
			}
			set
			{
				_combineFlag = value;
			}
		}
		private string _shortcutKey;
		public string shortcutKey
		{
			get
			{
				return _shortcutKey;
			}
			set
			{
				_shortcutKey = value;
				// Announced on every assignment, so a key hint shown on screen follows the new
				// value straight away.
				RaisePropertyChanged("shortcutKey");
			}
		}

		private int _faceflag;
		/// <summary>
		/// 人脸支付相关配置(101)，若操作权限中开启权限，该选项为1，否则为0
		/// </summary>
		public int faceflag
		{
			get
			{
				return this._faceflag;
			}
			set
			{
				// Set without notification, so a screen bound to faceflag will not update when it
				// changes after binding.
				this._faceflag = value;
			}
		}
	}
}
