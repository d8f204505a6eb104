/*
 * Stores a campaign header as plain fields. Every property returns and assigns its own private
 * backing field, with no checks, conversions or side effects. The spid, sid and billid fields
 * recur in the rule, product-or-type, time and no-date records, and the index marker property at
 * the end names that same trio. Length limits exist only as MaxLength attributes, so a caller
 * writing to storage must keep values within them itself.
 */
using System; 
using System.Windows;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using Models.Attributes;
namespace Models.DBModels
{
    /// <summary>
    /// Derives from BaseModel, while the campaign detail records beside it derive from
    /// NotificationObject; no member of this class reads the attribute's timestamp string.
    /// </summary>
    [LastUpdateDateTime("2024-04-20 16:30:00")]
    public class t_mp_pt_master : BaseModel
    {

        /// <summary>
        /// Plain int with no range check, so an unset value stays 0; together with sid and billid
        /// it forms the column list named by the index property below.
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
                _spid= value;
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
                _sid= value;
            }
        }

        private string _billid;

        /// <summary>
        /// MaxLength(20) is metadata only, so the setter still accepts longer strings and null;
        /// every detail record that repeats billid declares the same limit.
        /// </summary>
        [MaxLength(20)]
        public string billid
        {
            get
            {
                return _billid;
            }

            set
            {
                _billid= value;
            }
        }

        private string _billno;

        /// <summary>
        /// billno allows 30 characters, more than billid's 20, so a value that fits here may not
        /// fit in billid.
        /// </summary>
        [MaxLength(30)]
        public string billno
        {
            get
            {
                return _billno;
            }

            set
            {
                _billno= value;
            }
        }

        private string _name;

        [MaxLength(50)]
        public string name
        {
            get
            {
                return _name;
            }

            set
            {
                _name= value;
            }
        }

        /// <summary>
        /// Any int is accepted, and nothing in this class ties this value to whether startdate and
        /// enddate are filled.
        /// </summary>
        private int _dateflag;

        public int dateflag
        {
            get
            {
                return _dateflag;
            }

            set
            {
                _dateflag= value;
            }
        }

        /// <summary>
        /// Non-nullable, so a header built without a start date holds DateTime.MinValue rather than
        /// null; enddate behaves the same way, and nothing checks that enddate is not earlier than
        /// startdate.
        /// </summary>
        private DateTime _startdate;

        public DateTime startdate
        {
            get
            {
                return _startdate;
            }

            set
            {
                _startdate= value;
            }
        }

        private DateTime _enddate;

        public DateTime enddate
        {
            get
            {
                return _enddate;
            }

            set
            {
                _enddate= value;
            }
        }

        private int _billtype;

        public int billtype
        {
            get
            {
                return _billtype;
            }

            set
            {
                _billtype= value;
            }
        }

        private string _effectday;

        /// <summary>
        /// Kept as raw text of up to 40 characters; no parsing or format check happens here.
        /// </summary>
        [MaxLength(40)]
        public string effectday
        {
            get
            {
                return _effectday;
            }

            set
            {
                _effectday= value;
            }
        }

        /// <summary>
        /// posflag, scanflag, takeoutflag, applytype, stopflag, appflag and vipflag are all
        /// unchecked ints that default to 0.
        /// </summary>
        private int _posflag;

        public int posflag
        {
            get
            {
                return _posflag;
            }

            set
            {
                _posflag= value;
            }
        }

        private int _scanflag;

        public int scanflag
        {
            get
            {
                return _scanflag;
            }

            set
            {
                _scanflag= value;
            }
        }

        private int _takeoutflag;

        public int takeoutflag
        {
            get
            {
                return _takeoutflag;
            }

            set
            {
                _takeoutflag= value;
            }
        }

        private int _applytype;

        public int applytype
        {
            get
            {
                return _applytype;
            }

            set
            {
                _applytype= value;
            }
        }

        private int _stopflag;

        public int stopflag
        {
            get
            {
                return _stopflag;
            }

            set
            {
                _stopflag= value;
            }
        }

        private int _appflag;

        public int appflag
        {
            get
            {
                return _appflag;
            }

            set
            {
                _appflag= value;
            }
        }

        private string _updateid;

        /// <summary>
        /// Unlike the other strings in this class, updateid and updatename carry no MaxLength
        /// attribute, so no length limit is declared for them.
        /// </summary>
        public string updateid
        {
            get
            {
                return _updateid;
            }

            set
            {
                _updateid= value;
            }
        }

        private string _updatename;

        public string updatename
        {
            get
            {
                return _updatename;
            }

            set
            {
                _updatename= value;
            }
        }

        private int _vipflag;

        public int vipflag
        {
            get
            {
                return _vipflag;
            }

            set
            {
                _vipflag= value;
            }
        }

        private int _sflag;

        /// <summary>
        /// 1: the promotion holds for every store of the merchant, whatever sid it carries
        /// (PromBusinessManage.LoadPromotion reads it)
        /// </summary>
        public int sflag
        {
            get
            {
                return _sflag;
            }

            set
            {
                _sflag= value;
            }
        }

        private string _indexBillid;

        /// <summary>
        /// Marker property: this class never assigns its private field, and its attributes name the
        /// column list spid, sid, billid in that order, matching the Index attribute on each
        /// related record.
        /// </summary>
        [NotMapped]
        [Index(new string[] {"spid","sid","billid"})]
        public string Index_mp_pt_master_billid
        {
            get
            {
                return _indexBillid;
            }

            set
            {
                _indexBillid= value;
            }
        }

    }

}
