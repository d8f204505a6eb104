/*
 * Holds one recharge-set record as plain get/set pairs over private backing fields, with no
 * validation, conversion or cross-field checks, so every assigned value is stored and returned
 * unchanged.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Adds only field-backed properties to whatever members BaseModel supplies.
    /// </summary>
    public class t_vip_recharge_setDto : BaseModel
    {
        private int _spid;

        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private int _sid;

        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// String fields such as this one stay null until assigned, so callers reading code, name
        /// or clienttype must allow for null.
        /// </summary>
        private string _code;

        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _clienttype;

        public string clienttype
        {
            get { return _clienttype; }
            set { _clienttype = value; }
        }
        /// <summary>
        /// An unassigned DateTime holds default(DateTime), not the current time, so a new instance
        /// has no meaningful range until starttime and endtime are set.
        /// </summary>
        private DateTime _starttime;

        public DateTime starttime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }
        private DateTime _endtime;

        public DateTime endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }
        private int _rechargetimes;

        public int rechargetimes
        {
            get { return _rechargetimes; }
            set { _rechargetimes = value; }
        }
        private int _rechagetype;

        public int rechagetype
        {
            get { return _rechagetype; }
            set { _rechagetype = value; }
        }
        /// <summary>
        /// minamt and maxamt are stored independently, and nothing here relates one to the other.
        /// </summary>
        private decimal _minamt;

        public decimal minamt
        {
            get { return _minamt; }
            set { _minamt = value; }
        }
        private decimal _maxamt;

        public decimal maxamt
        {
            get { return _maxamt; }
            set { _maxamt = value; }
        }
        private decimal _giveamt;

        public decimal giveamt
        {
            get { return _giveamt; }
            set { _giveamt = value; }
        }
        private decimal _givepoint;

        public decimal givepoint
        {
            get { return _givepoint; }
            set { _givepoint = value; }
        }
        /// <summary>
        /// stopflag is a decimal rather than a bool, and like every numeric field here it reads
        /// zero until assigned.
        /// </summary>
        private decimal _stopflag;

        public decimal stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }

    }
}
