/*
 * Holds one VIP record as a serializable data object: mostly plain fields for identity, contact,
 * balances and limits, plus a few read-only properties computed on each read. The expiry text, the
 * expired check and the status text are built from validflag, validdate and cardstatus. The
 * setters of those three call RaisePropertyChanged, inherited from BaseModel, naming the computed
 * properties that read them, so anything listening through BaseModel is told to re-read them.
 * nowmoneynew combines the principal and bonus balances, each scaled by its own percentage rate,
 * into one figure rounded to two decimals.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// The Serializable attribute covers every backing field below, including the password and the
    /// ID card number.
    /// </summary>
    [Serializable]
    public class t_vip_infoDto : BaseModel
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
        private string _typeid;

        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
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
        private string _mobile;

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }
        private string _address;

        public string address
        {
            get { return _address; }
            set { _address = value; }
        }
        private string _password;

        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
        private DateTime? _birthday;

        public DateTime? birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }
        private DateTime? _birthdaylan;

        public DateTime? birthdaylan
        {
            get { return _birthdaylan; }
            set { _birthdaylan = value; }
        }
        /// <summary>
        /// Starts as the string "0" rather than null, so a new object always has some sex value
        /// before any data is loaded.
        /// </summary>
        private string _sex = "0";

        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
        private string _idcardno;

        public string idcardno
        {
            get { return _idcardno; }
            set { _idcardno = value; }
        }
        private string _rfcardid;

        public string rfcardid
        {
            get { return _rfcardid; }
            set { _rfcardid = value; }
        }
        private string _jscardid;

        public string jscardid
        {
            get { return _jscardid; }
            set { _jscardid = value; }
        }
        private string _wxopenid;

        public string wxopenid
        {
            get { return _wxopenid; }
            set { _wxopenid = value; }
        }
        private int _validflag;

        /// <summary>
        /// validflag selects the expiry mode. At 0, validdateText reports that the card never
        /// expires. At 1, isValidFlag compares validdate against today.
        /// </summary>
        public int validflag
        {
            get { return _validflag; }
            // Only the dependent names are raised here, not validflag itself, because these three
            // computed properties read this value.
            set { _validflag = value;
            RaisePropertyChanged(nameof(validdateText));
            RaisePropertyChanged(nameof(isValidFlag));
            RaisePropertyChanged(nameof(cardstatusText));
            }
        }
        private DateTime? _validdate;

        public DateTime? validdate
        {
            get { return _validdate; }
            // Also raised for cardstatusText? No: only validdateText and isValidFlag are named
            // here, although cardstatusText reads isValidFlag when cardstatus is 1.
            set { _validdate = value; 

            RaisePropertyChanged(nameof(validdateText));
            RaisePropertyChanged(nameof(isValidFlag));
            
            }
        }

        /// <summary>
        /// Display text for the expiry. With validflag 0 it is the fixed "never expires" string,
        /// whatever validdate holds. Otherwise it is the date as yyyy-MM-dd, or null when validdate
        /// is null.
        /// </summary>
        public virtual string validdateText
        {
            get {

                if (validflag == 0) return "永不过期";
                // The null-conditional call means a missing date gives null text rather than an
                // exception.
                return validdate?.ToString("yyyy-MM-dd");
            }
        }
        private int _overflag;

        public int overflag
        {
            get { return _overflag; }
            set { _overflag = value; }
        }
        private decimal _overmoney;

        public decimal overmoney
        {
            get { return _overmoney; }
            set { _overmoney = value; }
        }
        private decimal _nowpoint;

        public decimal nowpoint
        {
            get { return _nowpoint; }
            set { _nowpoint = value; }
        }
        private decimal _nowmoney;

        public decimal nowmoney
        {
            get { return _nowmoney; }
            set { _nowmoney = value; }
        }
        private decimal _capitalmoney;

        public decimal capitalmoney
        {
            get { return _capitalmoney; }
            set { _capitalmoney = value; }
        }
        private decimal _givemoney;

        public decimal givemoney
        {
            get { return _givemoney; }
            set { _givemoney = value; }
        }
        private decimal _alladdmoney;

        public decimal alladdmoney
        {
            get { return _alladdmoney; }
            set { _alladdmoney = value; }
        }
        private decimal _allsalemoney;

        public decimal allsalemoney
        {
            get { return _allsalemoney; }
            set { _allsalemoney = value; }
        }
        private decimal _pocketmoney;

        public decimal pocketmoney
        {
            get { return _pocketmoney; }
            set { _pocketmoney = value; }
        }
        private DateTime? _usedate;

        public DateTime? usedate
        {
            get { return _usedate; }
            set { _usedate = value; }
        }
        private DateTime? _refunddate;

        public DateTime? refunddate
        {
            get { return _refunddate; }
            set { _refunddate = value; }
        }
        private DateTime? _lastsaledate;

        public DateTime? lastsaledate
        {
            get { return _lastsaledate; }
            set { _lastsaledate = value; }
        }
        private int _cardstatus;

        /// <summary>
        /// Card state code, read by cardstatusText and by isValidFlag's listeners.
        /// </summary>
        public int cardstatus
        {
            get { return _cardstatus; }
            // Raises the two computed properties whose output depends on the status code.
            set { _cardstatus = value;
            RaisePropertyChanged(nameof(cardstatusText));
            RaisePropertyChanged(nameof(isValidFlag));

            }
        }

        /// <summary>
        /// Maps the status code to Chinese display text: 0 pending activation, 1 normal or expired,
        /// 2 reported lost, 3 cancelled.
        /// </summary>
        public virtual string cardstatusText
        {
            
            get
            {
                switch (cardstatus)
                {
                
                    case 0: return "待激活";
                    // Only status 1 checks the date. For example, validflag 1 with validdate two
                    // days ago makes isValidFlag true, so the text is "expired" instead of
                    // "normal".
                    case 1: return isValidFlag? "已过期":"正常";
                    case 2: return "已挂失";
                    case 3: return "已注销";
                }

                // Any code outside 0 to 3 falls through to an empty string, not null.
                return "";
            }
        }

        /// <summary>
        /// Despite its name, true means the dated validity has lapsed. It is what cardstatusText
        /// uses to show the expired text.
        /// </summary>
        public virtual bool isValidFlag
        {
            get {

                // Only the date part is compared, so the card still counts as in date on its last
                // day. If validdate is null the lifted comparison is false, so a card with no date
                // is never treated as expired. With validflag 0 the result is always false.
                if (validflag == 1 && validdate?.Date < DateTime.Now.Date) return true;
                return false;
            }
        }
        private int _cardstissuesidatus;

        public int cardstissuesidatus
        {
            get { return _cardstissuesidatus; }
            set { _cardstissuesidatus = value; }
        }
        private string _memo;

        public string memo
        {
            get { return _memo; }
            set { _memo = value; }
        }
        private string _imageurl;

        public string imageurl
        {
            get { return _imageurl; }
            set { _imageurl = value; }
        }
        private int _usecardflag;

        public int usecardflag
        {
            get { return _usecardflag; }
            set { _usecardflag = value; }
        }
        private int _birthdayednum;

        public int birthdayednum
        {
            get { return _birthdayednum; }
            set { _birthdayednum = value; }
        }
        private string _thirdvipid;

        public string thirdvipid
        {
            get { return _thirdvipid; }
            set { _thirdvipid = value; }
        }
        private string _helpcode;

        public string helpcode
        {
            get { return _helpcode; }
            set { _helpcode = value; }
        }
        private int _regtype;

        public int regtype
        {
            get { return _regtype; }
            set { _regtype = value; }
        }
        private string _nickname;

        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private string _faceid;

        public string faceid
        {
            get { return _faceid; }
            set { _faceid = value; }
        }
        private decimal _arrearages;

        public decimal arrearages
        {
            get { return _arrearages; }
            set { _arrearages = value; }
        }
        private string _typename;

        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
        private int _favcount;

        public int favcount
        {
            get { return _favcount; }
            set { _favcount = value; }
        }
        private int _salelimittype;


        /// <summary>
        /// 限额方式(0：不限额 1：金额 2：消费次数
        /// </summary>
        public int salelimittype
        {
            get { return _salelimittype; }
            set { _salelimittype = value; }
        }

        private decimal _salelimitamt;

        /// <summary>
        /// 限额额度
        /// </summary>
        public decimal salelimitamt
        {
            get { return _salelimitamt; }
            set { _salelimitamt = value; }
        }
        /// <summary>
        /// Percentage applied to capitalmoney in nowmoneynew. Zero or a negative value means the
        /// full principal counts.
        /// </summary>
        private decimal _capitalrate;


        /// <summary>
        /// 本金消费比例
        /// </summary>
        public decimal capitalrate
        {
            get { return _capitalrate; }
            set { _capitalrate = value; }
        }

        /// <summary>
        /// Percentage applied to givemoney in nowmoneynew, with the same rule that a value of zero
        /// or below keeps the whole bonus amount.
        /// </summary>
        private decimal _giverate;
        /// <summary>
        /// 赠送金消费比例
        /// </summary>
        public decimal giverate
        {
            get { return _giverate; }
            set { _giverate = value; }
        }

        /// <summary>
        /// 计算消费后金额
        /// </summary>
        public decimal nowmoneynew {
            // Each balance is scaled by its rate divided by 100 only when that rate is positive.
            // For example, capitalmoney 100 at capitalrate 80 gives 80, and givemoney 50 at
            // giverate 0 stays 50, for 130. Math.Round on a decimal with two places uses
            // midpoint-to-even, so 0.125 becomes 0.12.
            get { return Math.Round((capitalrate>0? capitalmoney*capitalrate/100: capitalmoney) + (giverate>0?givemoney*giverate/100:givemoney),2); }
        }

    }
}
