/*
 * Holds one top-up bonus rule as plain stored values: the client type it targets, a start and end
 * time, whether every recharge or only the first one counts, the recharge amount range, and the
 * balance and points it grants. Every property reads or writes its backing field directly and
 * checks nothing. Rules such as minamt not exceeding maxamt, or starttime falling before endtime,
 * hold only if callers keep them. The class derives from BaseModel and carries a
 * LastUpdateDateTime attribute next to its table description.
 */
namespace Models.DBModels
{
    using Models.Attributes;
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// 充值有礼设置
    /// tables: t_vip_recharge_set fields: spid,sid,code,name,clienttype,starttime,endtime,rechargetimes,rechagetype,minamt,maxamt,giveamt,givepoint,stopflag
    /// </summary>
    [Model.Attributes.LastUpdateDateTime(("2023-07-28 10:00:00"))]
    public class t_vip_recharge_set: BaseModel
    {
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
        
        private string _code;
        /// <summary>
        /// MaxLength(20) is a DataAnnotations length limit, so a 21-character code fails wherever
        /// these attributes are validated; the setter itself stores any length, and null is the
        /// default.
        /// </summary>
        [MaxLength(20)]
        public string code
        {
            get { return this._code ; }
            set { this._code = value; }
        }
        
        private string _name;
        [MaxLength(30)]
        public string name
        {
            get { return this._name ; }
            set { this._name = value; }
        }
        
        /// <summary>
        /// The client type codes are held as text up to five characters, so a test for all clients
        /// compares against the string "0", not the integer 0.
        /// </summary>
        private string _clienttype;
        /// <summary>
        /// 客户端类型
        ///0&#61;ALL
        ///1&#61;ANDROID
        ///2&#61;IOS
        ///3&#61;微信
        /// </summary>
        [MaxLength(5)]
        public string clienttype
        {
            get { return this._clienttype ; }
            set { this._clienttype = value; }
        }
        
        /// <summary>
        /// DateTime is a value type, so on a new instance starttime and endtime are both
        /// DateTime.MinValue rather than null until assigned.
        /// </summary>
        private DateTime _starttime;
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime starttime
        {
            get { return this._starttime ; }
            set { this._starttime = value; }
        }
        
        private DateTime _endtime;
        /// <summary>
        /// 截至时间
        /// </summary>
        public DateTime endtime
        {
            get { return this._endtime ; }
            set { this._endtime = value; }
        }
        
        private int _rechargetimes;
        /// <summary>
        /// 充值次数
        ///0:不限制;1:第一充
        /// </summary>
        public int rechargetimes
        {
            get { return this._rechargetimes ; }
            set { this._rechargetimes = value; }
        }
        
        private int _rechagetype;
        /// <summary>
        /// 充值金额类型 
        ///    0=固定  1=不做限制
        /// </summary>
        public int rechagetype
        {
            get { return this._rechagetype ; }
            set { this._rechagetype = value; }
        }
        
        private decimal _minamt;
        /// <summary>
        /// 充值最低金额 
        /// </summary>
        public decimal minamt
        {
            get { return this._minamt ; }
            set { this._minamt = value; }
        }
        
        private decimal _maxamt;
        /// <summary>
        /// 充值最大金额
        /// </summary>
        public decimal maxamt
        {
            get { return this._maxamt ; }
            set { this._maxamt = value; }
        }
        
        private decimal _giveamt;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal giveamt
        {
            get { return this._giveamt ; }
            set { this._giveamt = value; }
        }
        
        private decimal _givepoint;
        /// <summary>
        /// 赠送积分
        /// </summary>
        public decimal givepoint
        {
            get { return this._givepoint ; }
            set { this._givepoint = value; }
        }
        
        /// <summary>
        /// Unlike the int stopflag on the card type, this flag is a decimal, so comparisons use 0m
        /// and 1m; a new instance starts at 0, which the comment lists as enabled.
        /// </summary>
        private decimal _stopflag;
        /// <summary>
        /// 停用标志
        /// 0&#61;启用;1&#61;停用
        /// </summary>
        public decimal stopflag
        {
            get { return this._stopflag ; }
            set { this._stopflag = value; }
        }
        
    }
}
