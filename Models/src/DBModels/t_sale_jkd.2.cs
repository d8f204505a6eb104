/*
 * Holds one record of sale figures as plain mutable state: identifiers and flow keys, operator and
 * time fields, sale and return counts, a long run of decimal amounts, and integer flags. Each
 * public property reads and writes its own private backing field with no check, conversion or side
 * effect, so what a caller assigns is exactly what is read back. Length limits and the identity
 * marker exist only as attributes for code that inspects them. The setters only assign their
 * field; they call nothing on the NotificationObject base.
 */
using System;

using Model.Attributes;
using Models.Types;
using Models.DBTypes;
using Models.Business.Util.Extensions;


namespace Models.DBModels {
    /// <summary>
    /// 时间：2023-09-26 16:30:00
    /// </summary>
    [LastUpdateDateTime("2023-09-26 16:30:00")]
    public class t_sale_jkd : NotificationObject {
        /*字段*/
        private int _id;
        /// <summary>
        /// Until assigned, these fields hold language defaults: 0 for the int counts and flags, 0m
        /// for the decimal amounts, null for the strings, and DateTime.MinValue for the
        /// non-nullable DateTime fields; only _status and _appupdateflag, declared further down,
        /// start at 1.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _flowid;
        private string _flowno;
        private string _operid;
        private string _opername;
        /// <summary>
        /// Only logintime is nullable, so it alone can hold no value; logouttime and createtime
        /// cannot, and an unassigned one reads back as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime? _logintime;
        private DateTime _logouttime;
        private string _machno;
        private int _salecnt;
        private int _returncnt;
        private decimal _returnamt;
        private decimal _halfdraw;
        private decimal _saleamt;
        private decimal _payableamt;
        private decimal _payamt;
        private int _upflag;
        private string _remark;
        private decimal _dutyamt;
        private decimal _discountamt;
        private decimal _presentqty;
        private decimal _presentamt;
        private int _payflag;
        private decimal _rechargeamt;
        private decimal _rechargesubmitamt;
        private decimal _amt;
        private int _personnum;
        private decimal _perpersonprice;
        private int _reservecnt;
        private decimal _reserveamt;
        private decimal _reservepayamt;
        private int _billnum;
        private decimal _dscamt;
        private DateTime _createtime;

        /// <summary>
        /// The setter accepts any int here, including 0 or a negative value, whatever the Identity
        /// attribute is used for elsewhere.
        /// </summary>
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
        /// <summary>
        /// MaxLength(20) is System.ComponentModel.DataAnnotations metadata that the setter does not
        /// read, so a 25-character string is stored and returned unchanged unless some validator
        /// checks the attribute.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string flowid {
            get {
                return _flowid;
            }
            set {
                _flowid = value;
            }
        }
        /// <summary>
        /// flowno allows 30 characters against 20 for flowid; t_sale_jkd_detail declares both
        /// properties with the same two limits.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(30)]
        public string flowno {
            get {
                return _flowno;
            }
            set {
                _flowno = value;
            }
        }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string operid {
            get {
                return _operid;
            }
            set {
                _operid = value;
            }
        }
        [System.ComponentModel.DataAnnotations.MaxLength(20)]
        public string opername {
            get {
                return _opername;
            }
            set {
                _opername = value;
            }
        }
        public DateTime? logintime {
            get {
                return _logintime;
            }
            set {
                _logintime = value;
            }
        }
        public DateTime logouttime {
            get {
                return _logouttime;
            }
            set {
                _logouttime = value;
            }
        }
        /// <summary>
        /// This is the tightest limit in the class: "123" fits the three characters and "1234" does
        /// not, though the setter stores either.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(3)]
        public string machno {
            get {
                return _machno;
            }
            set {
                _machno = value;
            }
        }
        /// <summary>
        /// The setters do not relate counts to amounts, so salecnt and saleamt, or returncnt and
        /// returnamt, can be set independently and may disagree.
        /// </summary>
        public int salecnt {
            get {
                return _salecnt;
            }
            set {
                _salecnt = value;
            }
        }
        public int returncnt {
            get {
                return _returncnt;
            }
            set {
                _returncnt = value;
            }
        }
        /// <summary>
        /// Amounts are decimal, which keeps base-ten sums exact: 0.1m + 0.2m is exactly 0.3m, where
        /// double would not be. Signs are not checked, so negative amounts are kept as given.
        /// </summary>
        public decimal returnamt {
            get {
                return _returnamt;
            }
            set {
                _returnamt = value;
            }
        }
        public decimal halfdraw {
            get {
                return _halfdraw;
            }
            set {
                _halfdraw = value;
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
        /// upflag, payflag, status and appupdateflag are plain ints with no range check, and the
        /// class gives them no meaning of its own.
        /// </summary>
        public int upflag {
            get {
                return _upflag;
            }
            set {
                _upflag = value;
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
        public decimal dutyamt {
            get {
                return _dutyamt;
            }
            set {
                _dutyamt = value;
            }
        }
        public decimal discountamt {
            get {
                return _discountamt;
            }
            set {
                _discountamt = value;
            }
        }
        /// <summary>
        /// presentqty is decimal rather than int, unlike the other count fields, so a fractional
        /// quantity such as 1.5 is kept.
        /// </summary>
        public decimal presentqty {
            get {
                return _presentqty;
            }
            set {
                _presentqty = value;
            }
        }
        public decimal presentamt {
            get {
                return _presentamt;
            }
            set {
                _presentamt = value;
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
        public decimal rechargeamt {
            get {
                return _rechargeamt;
            }
            set {
                _rechargeamt = value;
            }
        }
        public decimal rechargesubmitamt {
            get {
                return _rechargesubmitamt;
            }
            set {
                _rechargesubmitamt = value;
            }
        }
        public decimal amt {
            get {
                return _amt;
            }
            set {
                _amt = value;
            }
        }
        public int personnum {
            get {
                return _personnum;
            }
            set {
                _personnum = value;
            }
        }
        /// <summary>
        /// perpersonprice is stored, not computed: changing amt or personnum leaves it as it was,
        /// and a personnum of 0 causes no division here.
        /// </summary>
        public decimal perpersonprice {
            get {
                return _perpersonprice;
            }
            set {
                _perpersonprice = value;
            }
        }
        public int reservecnt {
            get {
                return _reservecnt;
            }
            set {
                _reservecnt = value;
            }
        }
        public decimal reserveamt {
            get {
                return _reserveamt;
            }
            set {
                _reserveamt = value;
            }
        }
        public decimal reservepayamt {
            get {
                return _reservepayamt;
            }
            set {
                _reservepayamt = value;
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
        public decimal dscamt {
            get {
                return _dscamt;
            }
            set {
                _dscamt = value;
            }
        }
        /// <summary>
        /// The initializer of 1 means a freshly constructed record reads status 1, while every
        /// other int field reads 0.
        /// </summary>
        private int _status = 1;
        public int status {
            get {
                return _status;
            }
            set {
                _status = value;
            }
        }
        
        public DateTime createtime {
            get {
                return _createtime;
            }
            set {
                _createtime = value;
            }
        }
        /// <summary>
        /// This field also starts at 1; t_sale_jkd_detail gives its appupdateflag the same starting
        /// value.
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
