/*
 * Describes one payment method the cashier can pick and, once it is picked, the amounts and
 * references gathered while paying with it. IsSelected, name, payamt and opendrawer raise change
 * notifications on each set; every other member stores its value silently, so a view bound to
 * those others will not refresh after reassignment. Besides properties, the class exposes several
 * public fields, which behave differently from properties under data binding. Nothing validates
 * input: flags take any int, amounts take any decimal, and strings may stay null.
 */
namespace Models.DtoModels
{
    using System;
    using System.CodeDom.Compiler;
    using Models.ClientModels;

    /// <summary>
    /// Marked serializable, so binary formatters copy every instance field, the public ones
    /// included; a non-null vipFavourableDto must then also be of a serializable type, or
    /// serialization fails.
    /// </summary>
    [Serializable]
    public class t_bi_paywayDto : BaseModel
    {
        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            // Notifies even when the assigned value equals the current one, because the setter
            // does no comparison.
            set
            {
                this._isSelected = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-48812152 ^ -48808600));
            }
        }
        /// <summary>
        /// spid and sid are plain ints that default to zero, so an instance with unset ids cannot
        /// be told apart from one whose ids are both zero.
        /// </summary>
        private int _spid;

        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }
        private int _sid;

        public int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        private string _payid;

        public string payid
        {
            get
            {
                return _payid;
            }
            set
            {
                _payid = value;
            }
        }

        private string _code;

        public string code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }
        /// <summary>
        /// payid and code also identify the method but change silently; only changes to name reach
        /// listeners.
        /// </summary>
        private string _name;

        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(-1666065449 ^ -1666070029));
            }
        }
        /// <summary>
        /// rate is kept as an exact decimal and is applied nowhere in this class; for example, a
        /// rate of 0.95 is not multiplied into payamt here.
        /// </summary>
        private decimal _rate;

        public decimal rate
        {
            get
            {
                return _rate;
            }
            set
            {
                _rate = value;
            }
        }

        /// <summary>
        /// The flag members are ints rather than bools, so values other than 0 and 1 are kept
        /// unchanged; their meaning is left to the code that reads them.
        /// </summary>
        private int _handoverflag;
        public int handoverflag
        {
            get
            {
                return _handoverflag;
            }
            set
            {
                _handoverflag = value;
            }
        }
        private int _pointflag;

        public int pointflag
        {
            get
            {
                return _pointflag;
            }
            set
            {
                _pointflag = value;
            }
        }

        private int _stopflag;

        public int stopflag
        {
            get
            {
                return this._stopflag;
            }
            set
            {
                this._stopflag = value;
            }
        }

        private int _paytype;

        public int paytype
        {
            get
            {
                return this._paytype;
            }
            set
            {
                this._paytype = value;
            }
        }

        private int _opencashflag;

        public int opencashflag
        {
            get
            {
                return this._opencashflag;
            }
            set
            {
                this._opencashflag = value;
            }
        }
        /// <summary>
        /// isort is a plain int with no ordering logic here; sorting a list of these by it is left
        /// to callers, and equal values are allowed.
        /// </summary>
        private int _isort;

        public int isort
        {
            get
            {
                return this._isort;
            }
            set
            {
                this._isort = value;
            }
        }

        /// <summary>
        /// remark and payremark are two separate strings; writing one leaves the other as it was.
        /// </summary>
        private string _remark;

        public string remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }
        private int _fuseflag;

        public int fuseflag
        {
            get
            {
                return this._fuseflag;
            }
            set
            {
                this._fuseflag = value;
            }
        }

        private int _scanflag;

        public int scanflag
        {
            get
            {
                return this._scanflag;
            }
            set
            {
                this._scanflag = value;
            }
        }
        private int _operflag;
        public int operflag
        {
            get
            {
                return _operflag;
            }
            set
            {
                _operflag = value;
            }
        }

        private int _padflag;

        public int padflag
        {
            get
            {
                return _padflag;
            }
            set
            {
                _padflag = value;
            }
        }

        private int _changeflag;

        public int changeflag
        {
            get
            {
                return _changeflag;
            }
            set
            {
                _changeflag = value;
            }
        }
        /// <summary>
        /// vipid, vipno, vipname and vipnowmoney are set independently and never cross-checked, so
        /// they can disagree with one another.
        /// </summary>
        private string _vipid;

        public string vipid
        {
            get
            {
                return _vipid;
            }
            set
            {
                _vipid = value;
            }
        }

        private string _vipno;

        public string vipno
        {
            get
            {
                return _vipno;
            }
            set
            {
                _vipno = value;
            }
        }

        private string _vipname;
        public string vipname
        {
            get
            {
                return _vipname;
            }
            set
            {
                _vipname = value;
            }
        }

        private string _voucher;

        public string voucher
        {
            get
            {
                return _voucher;
            }
            set
            {
                _voucher = value;
            }
        }

        /// <summary>
        /// faceamt and payamt are independent decimals; setting one never changes the other.
        /// </summary>
        private decimal _faceamt;

        public decimal faceamt
        {
            get
            {
                return _faceamt;
            }
            set
            {
                _faceamt = value;
            }
        }

        /// <summary>
        /// The wx strings are kept exactly as given; none is parsed, trimmed or checked for null.
        /// </summary>
        private string _wxtrade;

        public string wxtrade
        {
            get
            {
                return _wxtrade;
            }
            set
            {
                _wxtrade = value;
            }
        }
        private string _wxrefund;

        public string wxrefund
        {
            get
            {
                return _wxrefund;
            }
            set
            {
                _wxrefund = value;
            }
        }
        private string _wxclientid;
        public string wxclientid
        {
            get
            {
                return _wxclientid;
            }
            set
            {
                _wxclientid = value;
            }
        }
        /// <summary>
        /// These four are public fields, not properties: property-based data binding cannot bind to
        /// them, and they have no setter logic or notification, so readers get whatever was last
        /// assigned directly.
        /// </summary>
        public string wx_transaction_id;
        public string wx_merchant_id;
        public string wx_sub_merchant_id;
        public string wx_openid;
        private decimal _vipnowmoney;
        public decimal vipnowmoney
        {
            get
            {
                return _vipnowmoney;
            }
            set
            {
                _vipnowmoney = value;
            }
        }
        /// <summary>
        /// Stores and announces zero or negative amounts like any other value, since the setter
        /// checks nothing.
        /// </summary>
        private decimal _payamt;
        public decimal payamt
        {
            get
            {
                return _payamt;
            }
            set
            {
                this._payamt = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(1625728161 ^ 1625746749));
            }
        }

        /// <summary>
        /// opendrawer notifies, while opencashflag is set silently; they are separate fields, and
        /// setting one never updates the other.
        /// </summary>
        private int _opendrawer;
        public int opendrawer
        {
            get
            {
                return this._opendrawer;
            }
            set
            {
                this._opendrawer = value;
                this.RaisePropertyChanged(nR72qyFtqAwZ2h6TCZoU.P8QvVUFtL4tRaepJPpN1.PIGFtKWFFWr(848234125 ^ 848251203));
            }
        }
        private int _depositflag;
        public int depositflag
        {
            get
            {
                return _depositflag;
            }
            set
            {
                _depositflag = value;
            }
        }
        private int _rechargeflag;
        public int rechargeflag
        {
            get
            {
                return _rechargeflag;
            }
            set
            {
                _rechargeflag = value;
            }
        }
        /// <summary>
        /// A public field that stays null until a caller assigns it, so code reading it must handle
        /// null.
        /// </summary>
        public VipFavourableDto vipFavourableDto;
        private string _payremark;
        public string payremark
        {
            get
            {
                return _payremark;
            }
            set
            {
                _payremark = value;
            }
        }
        private string _viptypeid;
        public string viptypeid
        {
            get
            {
                return _viptypeid;
            }
            set
            {
                _viptypeid = value;
            }
        }
        /// <summary>
        /// Like the other id strings, depositonlyid is null until assigned, so any comparison
        /// against it must allow for null.
        /// </summary>
        private string _depositonlyid;
        public string depositonlyid
        {
            get
            {
                return _depositonlyid;
            }
            set
            {
                _depositonlyid = value;
            }
        }
        /// <summary>
        /// subsidyamt and subsidyqty are plain decimals with no link to payamt; nothing here
        /// subtracts a subsidy from the amount paid.
        /// </summary>
        private decimal _subsidyamt;
        public decimal subsidyamt
        {
            get
            {
                return _subsidyamt;
            }
            set
            {
                _subsidyamt = value;
            }
        }
        private decimal _subsidyqty;
        public decimal subsidyqty
        {
            get
            {
                return _subsidyqty;
            }
            set
            {
                _subsidyqty = value;
            }
        }
    }
}
