/*
 * Describes one member card type: its discount and point settings, sale limits, rates, recharge
 * bonus settings, validity and display text. Every property simply reads or writes its backing
 * field, so nothing here enforces ranges or keeps related values consistent. Several int flags use
 * 0 and 1 codes whose sense differs from flag to flag. That makes the defaults of a new instance
 * matter: every flag starts at 0 except usegivemoneyflag, which starts at 1. A property that is
 * not a table column exists only to carry an attribute that pairs spid with typeid for indexing.
 */
namespace Models.DBModels
{
    using Models.Attributes;
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// 会员卡类型资料
    /// tables: t_vip_type fields: spid,sid,typeid,code,name,prefetype,discount,birthdiscount,birthpointratio,vipdaydiscount,vipdaypointratio,pointflag,pointtype,pointbase,point,salemoney,beginpoint,endpoint,isvipmoney,background_img,privilege_remark,validdays,nowmoney,usepointflag,usepoints,usepointtomoney,salelimittype,salelimitamt,salelimitset,isort,capitalrate,giverate,stopflag,rechargeflag,rechargetype,lowaddmoney,validflag,vipdiscountflag,usegivemoneyflag,salerateflag,defaultflag,index_vip_type_typeid,rechargepoint,rechargeamt
    /// </summary>
    [Model.Attributes.LastUpdateDateTime(("2024-07-10 09:30:00"))]
    public class t_vip_type: BaseModel
    {
        /// <summary>
        /// spid and typeid are the two names the Index attribute on Index_vip_type_typeid lists, in
        /// that order. Renaming either property means editing that string array too, because the
        /// compiler does not check those strings against the properties.
        /// </summary>
        private int _spid;
        public int spid
        {
            get { return this._spid ; }
            set { this._spid = value; }
        }
        
        private int _sid;
        public int sid
        {
            get { return this._sid ; }
            set { this._sid = value; }
        }
        
        private string _typeid;
        /// <summary>
        /// MaxLength(20) limits typeid only for code that validates DataAnnotations attributes; the
        /// setter accepts any length, and null is the default for every string in this class.
        /// </summary>
        [MaxLength(20)]
        public string typeid
        {
            get { return this._typeid ; }
            set { this._typeid = value; }
        }
        
        private string _code;
        /// <summary>
        /// code allows only 10 characters, half the limit on typeid, so a value copied over from
        /// typeid can fail validation here.
        /// </summary>
        [MaxLength(10)]
        public string code
        {
            get { return this._code ; }
            set { this._code = value; }
        }
        
        private string _name;
        [MaxLength(50)]
        public string name
        {
            get { return this._name ; }
            set { this._name = value; }
        }
        
        private int _prefetype;
        public int prefetype
        {
            get { return this._prefetype ; }
            set { this._prefetype = value; }
        }
        
        /// <summary>
        /// All decimal settings, such as discount, point, the limits and the rates, start at 0 on a
        /// new instance. There is no other default, so a card type that has not been loaded has
        /// every discount, ratio and limit at zero.
        /// </summary>
        private decimal _discount;
        public decimal discount
        {
            get { return this._discount ; }
            set { this._discount = value; }
        }
        
        private decimal _birthdiscount;
        public decimal birthdiscount
        {
            get { return this._birthdiscount ; }
            set { this._birthdiscount = value; }
        }
        
        private decimal _birthpointratio;
        public decimal birthpointratio
        {
            get { return this._birthpointratio ; }
            set { this._birthpointratio = value; }
        }
        
        private decimal _vipdaydiscount;
        public decimal vipdaydiscount
        {
            get { return this._vipdaydiscount ; }
            set { this._vipdaydiscount = value; }
        }
        
        private decimal _vipdaypointratio;
        public decimal vipdaypointratio
        {
            get { return this._vipdaypointratio ; }
            set { this._vipdaypointratio = value; }
        }
        
        private int _pointflag;
        public int pointflag
        {
            get { return this._pointflag ; }
            set { this._pointflag = value; }
        }
        
        private int _pointtype;
        public int pointtype
        {
            get { return this._pointtype ; }
            set { this._pointtype = value; }
        }
        
        private int _pointbase;
        public int pointbase
        {
            get { return this._pointbase ; }
            set { this._pointbase = value; }
        }
        
        private decimal _point;
        public decimal point
        {
            get { return this._point ; }
            set { this._point = value; }
        }
        
        private decimal _salemoney;
        public decimal salemoney
        {
            get { return this._salemoney ; }
            set { this._salemoney = value; }
        }
        
        private decimal _beginpoint;
        public decimal beginpoint
        {
            get { return this._beginpoint ; }
            set { this._beginpoint = value; }
        }
        
        private decimal _endpoint;
        public decimal endpoint
        {
            get { return this._endpoint ; }
            set { this._endpoint = value; }
        }
        
        /// <summary>
        /// The sense runs against most flags here: 0, the default for a new instance, allows the
        /// balances to be used, and 1 blocks them.
        /// </summary>
        private int _isvipmoney;
        /// <summary>
        /// 是否可以用本金.赠送金
        ///0:可以,1:不可以
        /// </summary>
        public int isvipmoney
        {
            get { return this._isvipmoney ; }
            set { this._isvipmoney = value; }
        }
        
        private string _background_img;
        /// <summary>
        /// The image text may be up to 1000 characters and privilege_remark below up to 500. Both
        /// start as null on a new instance.
        /// </summary>
        [MaxLength(1000)]
        public string background_img
        {
            get { return this._background_img ; }
            set { this._background_img = value; }
        }
        
        private string _privilege_remark;
        [MaxLength(500)]
        public string privilege_remark
        {
            get { return this._privilege_remark ; }
            set { this._privilege_remark = value; }
        }
        
        private int _validdays;
        public int validdays
        {
            get { return this._validdays ; }
            set { this._validdays = value; }
        }
        
        private decimal _nowmoney;
        public decimal nowmoney
        {
            get { return this._nowmoney ; }
            set { this._nowmoney = value; }
        }
        
        private int _usepointflag;
        public int usepointflag
        {
            get { return this._usepointflag ; }
            set { this._usepointflag = value; }
        }
        
        private decimal _usepoints;
        public decimal usepoints
        {
            get { return this._usepoints ; }
            set { this._usepoints = value; }
        }
        
        private decimal _usepointtomoney;
        public decimal usepointtomoney
        {
            get { return this._usepointtomoney ; }
            set { this._usepointtomoney = value; }
        }
        
        private int _salelimittype;
        public int salelimittype
        {
            get { return this._salelimittype ; }
            set { this._salelimittype = value; }
        }
        
        private decimal _salelimitamt;
        public decimal salelimitamt
        {
            get { return this._salelimitamt ; }
            set { this._salelimitamt = value; }
        }
        
        private decimal _salelimitset;
        public decimal salelimitset
        {
            get { return this._salelimitset ; }
            set { this._salelimitset = value; }
        }
        
        private int _isort;
        public int isort
        {
            get { return this._isort ; }
            set { this._isort = value; }
        }
        
        private decimal _capitalrate;
        public decimal capitalrate
        {
            get { return this._capitalrate ; }
            set { this._capitalrate = value; }
        }
        
        private decimal _giverate;
        public decimal giverate
        {
            get { return this._giverate ; }
            set { this._giverate = value; }
        }
        
        /// <summary>
        /// A new instance has stopflag 0 and so reads as enabled until a stored value is assigned.
        /// </summary>
        private int _stopflag;
        /// <summary>
        /// 停用标志 
        ///0  启用  1 停用
        /// </summary>
        public int stopflag
        {
            get { return this._stopflag ; }
            set { this._stopflag = value; }
        }
        
        /// <summary>
        /// Defaults to 0, so the recharge point bonus stays off unless set. rechargetype also
        /// starts at 0, so by default the bonus is not tied to a set amount.
        /// </summary>
        private int _rechargeflag;
        /// <summary>
        /// 启用充值赠送积分
        ///0=关闭  1=开启
        /// </summary>
        public int rechargeflag
        {
            get { return this._rechargeflag ; }
            set { this._rechargeflag = value; }
        }
        
        private int _rechargetype;
        /// <summary>
        /// 充值类型  
        ///0&#61;任意金额赠送
        ///1&#61;设定金额赠送
        /// </summary>
        public int rechargetype
        {
            get { return this._rechargetype ; }
            set { this._rechargetype = value; }
        }
        
        private decimal _rechargepoint;
        /// <summary>
        /// 充值赠送积分
        /// </summary>
        public decimal rechargepoint
        {
            get { return this._rechargepoint ; }
            set { this._rechargepoint = value; }
        }
        
        private decimal _rechargeamt;
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal rechargeamt
        {
            get { return this._rechargeamt ; }
            set { this._rechargeamt = value; }
        }
        
        private decimal _lowaddmoney;
        /// <summary>
        /// 最低开卡金额
        /// </summary>
        public decimal lowaddmoney
        {
            get { return this._lowaddmoney ; }
            set { this._lowaddmoney = value; }
        }
        
        /// <summary>
        /// Defaults to 0, so the validity period is off on a new instance whatever validdays holds.
        /// </summary>
        private int _validflag;
        /// <summary>
        /// 是否启用有效期
        ///0=关闭  1=开启
        /// </summary>
        public int validflag
        {
            get { return this._validflag ; }
            set { this._validflag = value; }
        }
        
        private string _index_vip_type_typeid;
        /// <summary>
        /// The property carries the Index attribute naming spid and typeid together and is marked
        /// with the project's NotMapped attribute. Apart from its own accessors, nothing in this
        /// class reads or writes its value.
        /// </summary>
        [Index(new string[] { "spid", "typeid" })]
        [Model.Attributes.NotMapped]
        public string Index_vip_type_typeid
        {
            get { return this._index_vip_type_typeid ; }
            set { this._index_vip_type_typeid = value; }
        }
        /// <summary>
        /// This field backs usegivemoneyflag further down, not vipdiscountflag directly below. Each
        /// property uses the field it names, so declaration order has no effect. The initializer
        /// makes usegivemoneyflag 1 on every new instance, the only int in the class that does not
        /// start at 0.
        /// </summary>
        private int _usegivemoneyflag = 1;
        public int vipdiscountflag
        {
            get { return this._vipdiscountflag ; }
            set { this._vipdiscountflag = value; }
        }
        
        /// <summary>
        /// Backing field for vipdiscountflag above. It has no initializer, so vipdiscountflag
        /// starts at 0 while usegivemoneyflag starts at 1.
        /// </summary>
        private int _vipdiscountflag;
        public int usegivemoneyflag
        {
            get { return this._usegivemoneyflag ; }
            set { this._usegivemoneyflag = value; }
        }
        
        private int _salerateflag;
        public int salerateflag
        {
            get { return this._salerateflag ; }
            set { this._salerateflag = value; }
        }
        
        private int _defaultflag;
        public int defaultflag
        {
            get { return this._defaultflag ; }
            set { this._defaultflag = value; }
        }
        
        

    }
}
