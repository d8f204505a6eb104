/*
 * Carries the header of a sale bill: store and sale identifiers, bill number and date, bill type,
 * flow and machine numbers, upload flags, and the retail, actual and discount amounts. The
 * properties are plain get/set pairs over private fields, with no notification or validation.
 * statusText turns status into display text on every read. Several fields start with non-zero
 * defaults, so a new instance is not all zeros.
 */
using System;
namespace Models.DtoModels
{
    /// <summary>
    /// 销售单主表
    /// 
    /// </summary>
    public partial class t_sale_takeDto : BaseModel
    {
        #region model类型

        /// <summary>
        /// The constructor leaves billtype at 1, client at "010" and appupdateflag at 1. Every
        /// other field takes its default, so billdate is DateTime.MinValue until it is set.
        /// </summary>
        public t_sale_takeDto()
        {
        }

        #endregion
        #region 成员变量
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _billno;
        private DateTime _billdate;
        private int _billtype = 1;
        private string _flowno;
        private string _machno;
        private string _client = "010";
        private string _mallbillid;
        /// <summary>
        /// upflag starts at 0 while appupdateflag starts at 1; this class only stores both values
        /// and never changes them itself.
        /// </summary>
        private int _upflag;
        private int _appupdateflag = 1;
        #endregion
        #region 成员方法
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }
        public DateTime billdate
        {
            get { return _billdate; }
            set { _billdate = value; }
        }
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        public string flowno
        {
            get { return _flowno; }
            set { _flowno = value; }
        }
        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }
        public string client
        {
            get { return _client; }
            set { _client = value; }
        }
        public string mallbillid
        {
            get { return _mallbillid; }
            set { _mallbillid = value; }
        }
        public int upflag
        {
            get { return _upflag; }
            set { _upflag = value; }
        }
        public int appupdateflag
        {
            get { return _appupdateflag; }
            set { _appupdateflag = value; }
        }
        #endregion

        #region 额外的属性
        /// <summary>
        /// Maps status 1 to 待审核 (awaiting review), 2 to 已审核 (reviewed) and 3 to 已废弃 (voided). Any
        /// other value falls out of the switch to 未知 (unknown). The text is computed on each read
        /// and raises no notification.
        /// </summary>
        public virtual string statusText
        {
            get
            {
                switch (status)
                {
                    case 1: return "待审核";
                    case 2: return "已审核";
                    case 3: return "已废弃";
                }
                return "未知";
            }
        }

        /// <summary>
        /// retailamt, amt and dscamt are stored separately, and nothing here derives one from the
        /// others, so callers keep them in step.
        /// </summary>
        private decimal _retailamt;
        public decimal retailamt
        {
            get { return _retailamt; }
            set { _retailamt = value; }
        }

        /// <summary>
        /// 实销金额
        /// </summary>
        private decimal _amt;
        public decimal amt
        {
            get { return _amt; }
            set { _amt = value; }
        }
        private decimal _dscamt;
        public decimal dscamt
        {
            get { return _dscamt; }
            set { _dscamt = value; }
        }
        #endregion
    }
}
