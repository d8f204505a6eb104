/*
 * Records one issued discount (coupon, code or top-up bonus) for a member: where and when it was
 * issued, where and when it was used, its amounts, validity window and the bill that earned it.
 * Every property just stores and returns its field, with no change notification and no validation,
 * so rules such as realamt not exceeding faceamt, or validstart being before validend, are not
 * enforced here.
 */
namespace Models.DtoModels {
    using System;
    
    
    
    /// <summary>
    /// Unlike the other DTOs in this folder it carries no [Serializable] attribute.
    /// </summary>
    public class t_favourable_flowDto: BaseModel {
        //-公司编号-//
        private int _spid;
        //-店号-//
        private int _sid;
        //-会员-//
        private string _memberid;
        //-单号-//
        private string _fno;
        //-发放时间-//
        private DateTime _disttime;
        //-使用公司编号-//
        private int _usespid;
        //-使用店号-//
        private int _usesid;
        //-使用时间-//
        private DateTime _usetime;
        //-使用状态(0 未使用 1已使用 2 已过期)-//
        private int _useflag;
        //-备注-//
        private string _memo;
        //-openid-//
        private string _openid;
        //-名义金额-//
        private decimal _faceamt;
        //-最低消费金额-//
        private decimal _minamt;
        //-实际抵用的金额-//
        private decimal _realamt;
        //-有效期开始-//
        private DateTime _validstart;
        //-有效期结束-//
        private DateTime _validend;
        //-文件标识-//
        private string _fid;
        //-优惠券类型-//
        private int _coupontype;
        //-消费拿券单据号-//
        private string _billno;
        //-消费金额-//
        private decimal _billamt;
        //-回话密钥-//
        private string _secret;
        //-优惠类型(0 无 1 优惠券 2 优惠码 3充值送)-//
        private int _favtype;
        
        //-公司编号-//
        public int spid {
            get {
                return this._spid;
            }
            set {
                this._spid = value;
            }
        }
        
        //-店号-//
        public int sid {
            get {
                return this._sid;
            }
            set {
                this._sid = value;
            }
        }
        
        //-会员-//
        public string memberid {
            get {
                return this._memberid;
            }
            set {
                this._memberid = value;
            }
        }
        
        //-单号-//
        public string fno {
            get {
                return this._fno;
            }
            set {
                this._fno = value;
            }
        }
        
        //-发放时间-//
        public DateTime disttime {
            // A DateTime field never assigned reads as DateTime.MinValue, not null.
            get {
                return this._disttime;
            }
            set {
                this._disttime = value;
            }
        }
        
        //-使用公司编号-//
        public int usespid {
            get {
                return this._usespid;
            }
            set {
                this._usespid = value;
            }
        }
        
        //-使用店号-//
        public int usesid {
            get {
                return this._usesid;
            }
            set {
                this._usesid = value;
            }
        }
        
        //-使用时间-//
        public DateTime usetime {
            // Stays DateTime.MinValue until assigned, for example while a coupon is still unused.
            get {
                return this._usetime;
            }
            set {
                this._usetime = value;
            }
        }
        
        //-使用状态(0 未使用 1已使用 2 已过期)-//
        public int useflag {
            get {
                return this._useflag;
            }
            set {
                // Stored as given; nothing here changes it when validend passes.
                this._useflag = value;
            }
        }
        
        //-备注-//
        public string memo {
            get {
                return this._memo;
            }
            set {
                this._memo = value;
            }
        }
        
        //-openid-//
        public string openid {
            get {
                return this._openid;
            }
            set {
                this._openid = value;
            }
        }
        
        //-名义金额-//
        public decimal faceamt {
            get {
                return this._faceamt;
            }
            set {
                // faceamt, minamt and realamt are independent fields; none is computed from
                // another here.
                this._faceamt = value;
            }
        }
        
        //-最低消费金额-//
        public decimal minamt {
            get {
                return this._minamt;
            }
            set {
                this._minamt = value;
            }
        }
        
        //-实际抵用的金额-//
        public decimal realamt {
            get {
                return this._realamt;
            }
            set {
                this._realamt = value;
            }
        }
        
        //-有效期开始-//
        public DateTime validstart {
            get {
                return this._validstart;
            }
            set {
                // The validity window is not checked against disttime or usetime by this class.
                this._validstart = value;
            }
        }
        
        //-有效期结束-//
        public DateTime validend {
            get {
                return this._validend;
            }
            set {
                this._validend = value;
            }
        }
        
        //-文件标识-//
        public string fid {
            get {
                return this._fid;
            }
            set {
                this._fid = value;
            }
        }
        
        //-优惠券类型-//
        public int coupontype {
            get {
                return this._coupontype;
            }
            set {
                this._coupontype = value;
            }
        }
        
        //-消费拿券单据号-//
        public string billno {
            get {
                return this._billno;
            }
            set {
                this._billno = value;
            }
        }
        
        //-消费金额-//
        public decimal billamt {
            get {
                return this._billamt;
            }
            set {
                // Kept beside billno as stored data only; minamt is not compared with it here.
                this._billamt = value;
            }
        }
        
        //-回话密钥-//
        public string secret {
            get {
                return this._secret;
            }
            set {
                // Stored and returned as plain text like the other strings.
                this._secret = value;
            }
        }
        
        //-优惠类型(0 无 1 优惠券 2 优惠码 3充值送)-//
        public int favtype {
            get {
                return this._favtype;
            }
            set {
                // Independent of coupontype; the two are not cross-checked here.
                this._favtype = value;
            }
        }
    }
}
