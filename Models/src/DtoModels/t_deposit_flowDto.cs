/*
 * Represents one deposit payment entry that screens can bind to. Status and some money fields
 * notify listeners when set, and statusText and useamt are computed rather than stored: statusText
 * from status, useamt from status, payamt and refundamt. Each setter that feeds a computed value
 * also raises that value's name. Identifiers, order numbers and operator data are plain values
 * without notification, so changes to them after binding are not announced.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// Serialization covers the fields declared here, all of which are strings, ints, decimals or
    /// DateTime values.
    /// </summary>
    [Serializable]
    public class t_deposit_flowDto : NotificationObject
    {
        #region 属性定义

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

        private string _onlyid;
        public string onlyid
        {
            get
            {
                return _onlyid;
            }
            set
            {
                _onlyid = value;
            }
        }

        private string _billno;
        public string billno
        {
            get
            {
                return _billno;
            }
            set
            {
                _billno = value;
            }
        }

        private string _tableid;
        public string tableid
        {
            get
            {
                return _tableid;
            }
            set
            {
                _tableid = value;
            }
        }

        private string _tablename;
        public string tablename
        {
            get
            {
                return _tablename;
            }
            set
            {
                _tablename = value;
            }
        }

        private string _saleid;
        public string saleid
        {
            get
            {
                return _saleid;
            }
            set
            {
                _saleid = value;
            }
        }

        /// <summary>
        /// Formatting DateTime.Now with the current culture's general pattern and parsing it back
        /// drops fractional seconds, so the initial value is the construction time cut to whole
        /// seconds. A later assignment replaces it.
        /// </summary>
        private DateTime _createtime = DateTime.Parse(DateTime.Now.ToString());
        public DateTime createtime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
            }
        }

        private DateTime _updatetime = DateTime.Parse(DateTime.Now.ToString());
        public DateTime updatetime
        {
            get
            {
                return _updatetime;
            }
            set
            {
                _updatetime = value;
            }
        }

        /// <summary>
        /// status starts at 1, so a new record shows the first label and a useamt of 0 until status
        /// changes.
        /// </summary>
        private int _status = 1;
        public int status
        {
            get
            {
                return _status;
            }
            set
            {
                // statusText has no field of its own and is read from status, so it is raised here
                // too; otherwise a bound label would keep showing the old text.
                _status = value;
                RaisePropertyChanged("status");
                RaisePropertyChanged("statusText");
                RaisePropertyChanged("useamt");
            }
        }
        /// <summary>
        /// Maps codes 1 to 4 to fixed labels. Any other value, including 0 or a negative number,
        /// yields an empty string rather than throwing, and a subclass can override the mapping.
        /// </summary>
        public virtual string statusText
        {
            get {
                switch (status)
                {
                    case 1: return "已收";
                    case 2: return "已消";
                    case 3: return "已退";
                    case 4: return "已转";
                    default: return "";
                }
            }
        }

        private decimal _payamt;
        public decimal payamt
        {
            get
            {
                return _payamt;
            }
            set
            {
                _payamt = value;
                // useamt is raised as well because its getter subtracts refundamt from payamt;
                // without this a bound total would keep the old figure.
                RaisePropertyChanged("payamt");
                RaisePropertyChanged("useamt");
            }
        }

        /// <summary>
        /// rate is stored as given, takes no part in useamt and raises no change notification.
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

        private decimal _rramt;
        public decimal rramt
        {
            get
            {
                return _rramt;
            }
            set
            {
                _rramt = value;
                RaisePropertyChanged("rramt");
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

        private string _payname;
        public string payname
        {
            get
            {
                return _payname;
            }
            set
            {
                _payname = value;
            }
        }

        /// <summary>
        /// Like payamt, a change here raises useamt, since the refund is subtracted in its getter.
        /// </summary>
        private decimal _refundamt;
        public decimal refundamt
        {
            get
            {
                return _refundamt;
            }
            set
            {
                _refundamt = value;
                RaisePropertyChanged("refundamt");
                RaisePropertyChanged("useamt");
            }
        }

        private decimal _useamt;
        public decimal useamt
        {
            get
            {
                // While status is 1, nothing counts as used, whatever the amounts. For any other
                // status the result is payamt minus refundamt with no clamping: payamt 100 and
                // refundamt 30 at status 2 give 70, the same record at status 1 gives 0, and a
                // refund above the payment gives a negative value.
                if (status == 1)
                {
                    return 0;
                }
                return payamt - refundamt;
            }
            set
            {
                _useamt = value;
                RaisePropertyChanged("useamt");

            }
        }

        private string _third_order_no;
        public string third_order_no
        {
            get
            {
                return _third_order_no;
            }
            set
            {
                _third_order_no = value;
            }
        }

        private string _trade_no;
        public string trade_no
        {
            get
            {
                return _trade_no;
            }
            set
            {
                _trade_no = value;
            }
        }

        private string _refund_third_no;
        public string refund_third_no
        {
            get
            {
                return _refund_third_no;
            }
            set
            {
                _refund_third_no = value;
            }
        }

        private string _refund_trade_no;
        public string refund_trade_no
        {
            get
            {
                return _refund_trade_no;
            }
            set
            {
                _refund_trade_no = value;
            }
        }

        private string _operid;
        public string operid
        {
            get
            {
                return _operid;
            }
            set
            {
                _operid = value;
            }
        }

        private string _opername;
        public string opername
        {
            get
            {
                return _opername;
            }
            set
            {
                _opername = value;
            }
        }

        private string _machno;
        public string machno
        {
            get
            {
                return _machno;
            }
            set
            {
                _machno = value;
            }
        }

        /// <summary>
        /// usetime is nullable, so a record can carry no use time at all. It stays null until
        /// assigned, and nothing here sets it when status changes.
        /// </summary>
        private Nullable<DateTime> _usetime;
        public Nullable<DateTime> usetime
        {
            get
            {
                return _usetime;
            }
            set
            {
                _usetime = value;
            }
        }


        #endregion

    }
}
