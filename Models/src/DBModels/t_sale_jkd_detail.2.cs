/*
 * Holds a record with a payment-way id and name, sale, payable and paid amounts, a type code and
 * flags, next to the spid, sid, flowid and flowno keys that t_sale_jkd also declares, with the
 * same length limits. Every property stores and returns its backing field with no check or side
 * effect. Unlike t_sale_jkd, the class declares no base class.
 */
using Model.Attributes;
using Models.Types;
using Models.DBTypes;
using Models.Business.Util.Extensions;


namespace Models.DBModels {
    /// <summary>
    /// 时间：2023-09-26 15:00:00
    /// </summary>
    [LastUpdateDateTime("2023-09-26 15:00:00")]
    public class t_sale_jkd_detail {
        /*字段*/
        private int _id;
        /// <summary>
        /// Unassigned fields read as 0, 0m or null; only _appupdateflag, declared at the end,
        /// starts at 1.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _flowid;
        private string _flowno;
        private string _paywayid;
        private string _payway;
        private decimal _saleamt;
        private decimal _payableamt;
        private decimal _payamt;
        private int _itype;
        private string _remark;
        private decimal _givemoney;
        private int _payflag;
        private int _billnum;
        private decimal _resaleamt;
        private int _rebillnum;

        [Identity]
        public int id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }
        public int spid {
            get {
                return _spid;
            }
            set {
                _spid = value;
            }
        }
        public int sid {
            get {
                return _sid;
            }
            set {
                _sid = value;
            }
        }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string flowid {
            get {
                return _flowid;
            }
            set {
                _flowid = value;
            }
        }
        [System.ComponentModel.DataAnnotations.MaxLength(30)]
        public string flowno {
            get {
                return _flowno;
            }
            set {
                _flowno = value;
            }
        }
        /// <summary>
        /// paywayid and payway each allow 20 characters as attribute metadata only; the setters
        /// store longer strings unchanged.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string paywayid {
            get {
                return _paywayid;
            }
            set {
                _paywayid = value;
            }
        }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string payway {
            get {
                return _payway;
            }
            set {
                _payway = value;
            }
        }
        public decimal saleamt {
            get {
                return _saleamt;
            }
            set {
                _saleamt = value;
            }
        }
        public decimal payableamt {
            get {
                return _payableamt;
            }
            set {
                _payableamt = value;
            }
        }
        public decimal payamt {
            get {
                return _payamt;
            }
            set {
                _payamt = value;
            }
        }
        /// <summary>
        /// itype is a plain int with no range check, so any value, including a negative one, is
        /// stored.
        /// </summary>
        public int itype {
            get {
                return _itype;
            }
            set {
                _itype = value;
            }
        }
        [System.ComponentModel.DataAnnotations.MaxLength(100)]
        public string remark {
            get {
                return _remark;
            }
            set {
                _remark = value;
            }
        }
        /// <summary>
        /// The class does not derive givemoney from payamt or payableamt; it holds whatever is
        /// assigned, with decimal keeping the value exact.
        /// </summary>
        public decimal givemoney {
            get {
                return _givemoney;
            }
            set {
                _givemoney = value;
            }
        }
        public int payflag {
            get {
                return _payflag;
            }
            set {
                _payflag = value;
            }
        }
        public int billnum {
            get {
                return _billnum;
            }
            set {
                _billnum = value;
            }
        }
        /// <summary>
        /// resaleamt and rebillnum are separate from saleamt and billnum, and setting one pair
        /// never changes the other.
        /// </summary>
        public decimal resaleamt {
            get {
                return _resaleamt;
            }
            set {
                _resaleamt = value;
            }
        }
        public int rebillnum {
            get {
                return _rebillnum;
            }
            set {
                _rebillnum = value;
            }
        }
        /// <summary>
        /// Like the same field in t_sale_jkd, this starts at 1, so a new detail record reads
        /// appupdateflag 1 while billnum and rebillnum read 0.
        /// </summary>
        private int _appupdateflag = 1;
        public int appupdateflag {
            get {
                return _appupdateflag;
            }
            set {
                _appupdateflag = value;
            }
        }
    }
}
