/*
 * Declares two plain data classes in which every property stores into or reads from a backing
 * field unchanged, so neither class computes, converts or validates anything itself. String
 * properties carry MaxLength annotations from System.ComponentModel.DataAnnotations, which are
 * metadata only. A setter accepts a string of any length, and the limit takes effect only where a
 * validator or mapper reads the attribute. Both classes declare spid, sid, saleid and onlyid with
 * the same types and the same length limits.
 */
using System.ComponentModel.DataAnnotations;
using Model.Attributes;

namespace Models.DBModels
{
    /// <summary>
    /// The timestamp reaches the attribute as a string literal, so the compiler does not check it
    /// as a date, and any parsing happens wherever the attribute is read. The class declares no
    /// constructor, so a new instance holds 0 in its int and decimal properties and null in its
    /// strings until each is set.
    /// </summary>
    [LastUpdateDateTime("2023-10-13 15:30:00")]
    public class t_sale_cook_tmp : SaleBaseModel
    {
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
            }
        }

        private int _sid;
        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
            }
        }

        private string _saleid;
        /// <summary>
        /// A 21-character saleid is still stored by the setter; only a check that reads
        /// MaxLength(20) would reject it.
        /// </summary>
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set
            {
                _saleid = value;
            }
        }

        private string _onlyid;
        [MaxLength(20)]
        public string onlyid
        {
            get { return _onlyid; }
            set
            {
                _onlyid = value;
            }
        }
        
        private string _code;
        /// <summary>
        /// With MaxLength(30), a 30-character code passes such a check and a 31-character one fails
        /// it.
        /// </summary>
        [MaxLength(30)]
        public string code
        {
            get { return _code; }
            set
            {
                _code = value;
            }
        }
        
        private string _name;
        /// <summary>
        /// A name of 61 to 100 characters passes this limit but would exceed the MaxLength(60) on
        /// t_sale_detail.productname.
        /// </summary>
        [MaxLength(100)]
        public string name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }

        private decimal _price;
        /// <summary>
        /// price and qty are stored separately and no amount is derived from them here, so any
        /// product of the two has to be computed by the caller.
        /// </summary>
        public decimal price
        {
            get { return _price; }
            set
            {
                _price = value;
            }
        }

        private decimal _qty;
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
            }
        }

        private int _ptype;
        /// <summary>
        /// Any int is stored, because no range or set of allowed values is checked.
        /// </summary>
        public int ptype
        {
            get { return _ptype; }
            set
            {
                _ptype = value;
            }
        }
        
        private string _cookonlyid;
        /// <summary>
        /// cookonlyid has the same 20-character limit as onlyid.
        /// </summary>
        [MaxLength(20)]
        public string cookonlyid
        {
            get { return _cookonlyid; }
            set
            {
                _cookonlyid = value;
            }
        }
    }

    /// <summary>
    /// As with the class above, the timestamp is only a string literal. This class derives from
    /// BaseModel instead of SaleBaseModel, so it inherits whatever that type supplies. All fields
    /// start at their type defaults except opertype.
    /// </summary>
    [LastUpdateDateTime("2023-09-25 16:50:00")]
    public class t_sale_detail : BaseModel
    {
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set
            {
                _spid = value;
            }
        }
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set
            {
                _sid = value;
            }
        }
        private string _saleid;
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set
            {
                _saleid = value;
            }
        }
        private string _onlyid;
        [MaxLength(20)]
        public string onlyid
        {
            get { return _onlyid; }
            set
            {
                _onlyid = value;
            }
        }
        private string _productid;
        [MaxLength(20)]
        public string productid
        {
            get { return _productid; }
            set
            {
                _productid = value;
            }
        }
        private string _productcode;
        [MaxLength(30)]
        public string productcode
        {
            get { return _productcode; }
            set
            {
                _productcode = value;
            }
        }
        private string _productno;
        [MaxLength(30)]
        public string productno
        {
            get { return _productno; }
            set
            {
                _productno = value;
            }
        }
        private string _productname;
        /// <summary>
        /// productname allows 60 characters, fewer than the 100 allowed for name in
        /// t_sale_cook_tmp.
        /// </summary>
        [MaxLength(60)]
        public string productname
        {
            get { return _productname; }
            set
            {
                _productname = value;
            }
        }
        private string _typeid;
        [MaxLength(20)]
        public string typeid
        {
            get { return _typeid; }
            set
            {
                _typeid = value;
            }
        }
        private string _typename;
        [MaxLength(30)]
        public string typename
        {
            get { return _typename; }
            set
            {
                _typename = value;
            }
        }
        private string _unit;
        [MaxLength(20)]
        public string unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
            }
        }
        private string _spec;
        [MaxLength(60)]
        public string spec
        {
            get { return _spec; }
            set
            {
                _spec = value;
            }
        }
        private decimal _qty;
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
            }
        }
        private decimal _subqty;
        /// <summary>
        /// qty and subqty are independent fields, and neither setter adjusts the other.
        /// </summary>
        public decimal subqty
        {
            get { return _subqty; }
            set
            {
                _subqty = value;
            }
        }
        private decimal _sellprice;
        /// <summary>
        /// The class keeps no relation among sellprice, discount, rrprice and rramt. Each is stored
        /// as given, so a caller that changes one must also update any of the others that are meant
        /// to agree with it.
        /// </summary>
        public decimal sellprice
        {
            get { return _sellprice; }
            set
            {
                _sellprice = value;
            }
        }
        private decimal _discount;
        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
            }
        }
        private decimal _rrprice;
        public decimal rrprice
        {
            get { return _rrprice; }
            set
            {
                _rrprice = value;
            }
        }
        private decimal _rramt;
        public decimal rramt
        {
            get { return _rramt; }
            set
            {
                _rramt = value;
            }
        }
        private int _presentflag;
        /// <summary>
        /// presentflag is an int rather than a bool, so any int value is accepted, not just 0 and
        /// 1.
        /// </summary>
        public int presentflag
        {
            get { return _presentflag; }
            set
            {
                _presentflag = value;
            }
        }
        private string _salesid;
        [MaxLength(20)]
        public string salesid
        {
            get { return _salesid; }
            set
            {
                _salesid = value;
            }
        }
        private string _salesname;
        [MaxLength(30)]
        public string salesname
        {
            get { return _salesname; }
            set
            {
                _salesname = value;
            }
        }
        private string _remark;
        /// <summary>
        /// remark has no MaxLength, so its annotations put no limit on its length.
        /// </summary>
        public string remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
            }
        }
        private int _combflag;
        /// <summary>
        /// combflag is stored apart from combid, combproductid and combgroupid, and no setter
        /// checks that the flag and the ids are consistent.
        /// </summary>
        public int combflag
        {
            get { return _combflag; }
            set
            {
                _combflag = value;
            }
        }
        private string _combid;
        [MaxLength(20)]
        public string combid
        {
            get { return _combid; }
            set
            {
                _combid = value;
            }
        }
        private string _combproductid;
        [MaxLength(20)]
        public string combproductid
        {
            get { return _combproductid; }
            set
            {
                _combproductid = value;
            }
        }
        private string _combgroupid;
        [MaxLength(20)]
        public string combgroupid
        {
            get { return _combgroupid; }
            set
            {
                _combgroupid = value;
            }
        }
        private string _billno;
        /// <summary>
        /// billno has no MaxLength, so, like remark, its annotations put no limit on its length.
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set
            {
                _billno = value;
            }
        }
        private string _cooktext;
        [MaxLength(100)]
        public string cooktext
        {
            get { return _cooktext; }
            set
            {
                _cooktext = value;
            }
        }
        private decimal _cookaddamt;
        /// <summary>
        /// cookaddamt is stored as given and is not added into any other amount by this class.
        /// </summary>
        public decimal cookaddamt
        {
            get { return _cookaddamt; }
            set
            {
                _cookaddamt = value;
            }
        }
        private string _specid;
        [MaxLength(20)]
        public string specid
        {
            get { return _specid; }
            set
            {
                _specid = value;
            }
        }
        private string _specname;
        [MaxLength(30)]
        public string specname
        {
            get { return _specname; }
            set
            {
                _specname = value;
            }
        }
        private int _hangflag;
        /// <summary>
        /// hangflag, callflag and urgeflag are plain ints with no range check, so each accepts any
        /// int value.
        /// </summary>
        public int hangflag
        {
            get { return _hangflag; }
            set
            {
                _hangflag = value;
            }
        }
        private int _callflag;
        public int callflag
        {
            get { return _callflag; }
            set
            {
                _callflag = value;
            }
        }
        private int _urgeflag;
        public int urgeflag
        {
            get { return _urgeflag; }
            set
            {
                _urgeflag = value;
            }
        }
        private decimal _presentprice;
        public decimal presentprice
        {
            get { return _presentprice; }
            set
            {
                _presentprice = value;
            }
        }
        private decimal _addpoint;
        public decimal addpoint
        {
            get { return _addpoint; }
            set
            {
                _addpoint = value;
            }
        }
        private decimal _roundamt;
        /// <summary>
        /// roundamt is stored as given, and no rounding is done by this class.
        /// </summary>
        public decimal roundamt
        {
            get { return _roundamt; }
            set
            {
                _roundamt = value;
            }
        }
        private int _specpriceflag;
        public int specpriceflag
        {
            get { return _specpriceflag; }
            set
            {
                _specpriceflag = value;
            }
        }
        private int _bxxpxxflag;
        /// <summary>
        /// bxxpxxflag, like the other flags, stores any int unchanged.
        /// </summary>
        public int bxxpxxflag
        {
            get { return _bxxpxxflag; }
            set
            {
                _bxxpxxflag = value;
            }
        }
        private string _cxmbillid;
        [MaxLength(20)]
        public string cxmbillid
        {
            get { return _cxmbillid; }
            set
            {
                _cxmbillid = value;
            }
        }
        
        /// <summary>
        /// seq is an auto-property with no explicit backing field. It behaves like the others and
        /// holds 0 until it is set.
        /// </summary>
        public int seq { get; set; }

        /// <summary>
        /// opertype is the only field with a non-default starting value. An instance built without
        /// setting it reports 1, and it holds 0 only if 0 is assigned explicitly.
        /// </summary>
        private int _opertype = 1;
        public int opertype
        {
            get { return _opertype; }
            set { _opertype = value; }
        }
        private string _operremark;
        /// <summary>
        /// operremark allows 255 characters, the widest limit among the annotated strings in this
        /// class.
        /// </summary>
        [MaxLength(255)]
        public string operremark
        {
            get { return _operremark; }
            set
            {
                _operremark = value;
            }
        }
        private decimal _operamt;
        /// <summary>
        /// operamt is independent of opertype and operremark, and no setter links the three.
        /// </summary>
        public decimal operamt
        {
            get { return _operamt; }
            set
            {
                _operamt = value;
            }
        }

        private decimal _costprice;
        /// <summary>
        /// costprice is stored apart from sellprice and rrprice, and no margin or difference
        /// between them is computed here.
        /// </summary>
        public decimal costprice
        {
            get { return _costprice; }
            set
            {
                _costprice = value;
            }
        }
    }
}
