/*
 * Holds one line of a temporary sale or table order as a bindable object. Most properties only
 * store identifiers, product data and kitchen or serving flags, while a subset of setters raise
 * change notifications through the base class so bound views update. Quantity arrives either as a
 * number through qty or as typed text through Displayqty, and the line amount sellamt is never
 * stored but recomputed from qty, sellprice and cookaddamt on every read. Read-only show*
 * properties turn those values into 0/1 display flags, and Displaysubqty turns typed text into a
 * capped partial quantity lssubqty and its amount ramt. Because derived values are recomputed
 * rather than stored, each setter must name every dependent property it wants refreshed.
 */
namespace Models.DtoModels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.ComponentModel.DataAnnotations;
	using System.Windows;
	
	/// <summary>
	/// Serializable lets instances go through runtime serialization, so every private backing field
	/// below, including the cooklist and ProductInfo references, is part of the serialized state.
	/// </summary>
	[Serializable()]
	public class t_sale_detail_tmpDto : BaseModel
	{
    	
        #region  属性

    	
        /// <summary>
        /// IsSelected and IsDelFlag announce a change on every set, even when the new value equals
        /// the old one, because no setter in this class compares before raising.
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }  }
        
        private bool _IsDelFlag;
        public bool IsDelFlag { get { return _IsDelFlag; } set { _IsDelFlag = value; RaisePropertyChanged("IsDelFlag"); }  }
        
        /// <summary>
        /// Properties whose setter only assigns the field, like this one, raise no change
        /// notification, so a bound view shows a new value only if something else raises that
        /// property's name.
        /// </summary>
        private int _spid;
        public int spid { get { return _spid; } set { _spid = value; }  }
        
        private int _sid;
        public int sid { get { return _sid; } set { _sid = value; }  }
        
        private string _saleid;
        public string saleid { get { return _saleid; } set { _saleid = value; }  }
        
        private string _onlyid;
        public string onlyid { get { return _onlyid; } set { _onlyid = value; }  }
        
        private string _selloutonlyid;
        public string selloutonlyid { get { return _selloutonlyid; } set { _selloutonlyid = value; }  }
        
        private string _productid;
        public string productid { get { return _productid; } set { _productid = value; }  }
        
        private string _productcode;
        public string productcode { get { return _productcode; } set { _productcode = value; }  }
        
        private string _productno;
        public string productno { get { return _productno; } set { _productno = value; }  }

        private int _weighflag;
        public int weighflag { get { return _weighflag; } set { _weighflag = value; }  }

        private string _productname;
        public string productname { get { return _productname; } set { _productname = value; }  }
        
        private string _typeid;
        public string typeid { get { return _typeid; } set { _typeid = value; }  }
        
        private int _typesort;
        public int typesort { get { return _typesort; } set { _typesort = value; }  }

        private string _typename;
        public string typename { get { return _typename; } set { _typename = value; }  }
        
        private string _unit;
        public string unit { get { return _unit; } set { _unit = value; RaisePropertyChanged("unit"); }  }
        
        private string _spec;
        public string spec { get { return _spec; } set { _spec = value; }  }
        
        /// <summary>
        /// pricetype starts at 2 for a new line; it is stored and announced here, and nothing in
        /// this class reads it.
        /// </summary>
        private int _pricetype = 2;
        public int pricetype { get { return _pricetype; } set { _pricetype = value; RaisePropertyChanged("pricetype"); }  }
        
        /// <summary>
        /// Setting qty also overwrites the Displayqty backing field with the number's default text,
        /// replacing whatever was typed, then announces qty and the amount names; it does not raise
        /// Displayqty itself.
        /// </summary>
        private decimal _qty;
        public decimal qty { get { return _qty; } set { _qty = value; _Displayqty = value.ToString(); RaisePropertyChanged("qty"); RaisePropertyChanged("sellamt"); RaisePropertyChanged("picamt"); }  }

        private string _Displayqty = "";
        /// <summary>
        /// Typed quantity text for the line, kept apart from the numeric qty so partial input can
        /// stay on screen.
        /// </summary>
        public string Displayqty
        {
            get { return _Displayqty; }
            // When the text parses as a decimal under the current culture, qty is set first, which
            // also rewrites the field; the raw text is then stored again so the box keeps exactly
            // what was typed, e.g. "02" sets qty to 2 yet still shows "02". Text that fails to
            // parse, including an empty string, leaves qty unchanged but is still kept for
            // display.
            set
            {
                decimal dValue;
                if (decimal.TryParse(value, out dValue))
                {
                    qty = dValue;
                }

                _Displayqty = value;
                RaisePropertyChanged("Displayqty");
            }
        }
        
        
        /// <summary>
        /// Both warnqty and saleqty announce leftqty on set because leftqty is derived from them.
        /// </summary>
        private decimal _warnqty;
        public decimal warnqty { get { return _warnqty; } set { _warnqty = value; RaisePropertyChanged("warnqty"); RaisePropertyChanged("leftqty"); }  }
        
        private decimal _saleqty;
        public decimal saleqty { get { return _saleqty; } set { _saleqty = value; RaisePropertyChanged("saleqty"); RaisePropertyChanged("leftqty"); }  }
        
        private decimal _leftqty;

        /// <summary>
        /// Always computed on read as warnqty minus saleqty, e.g. warnqty 10 and saleqty 3 give 7;
        /// the result goes below zero once more has sold than warnqty.
        /// </summary>
        public decimal leftqty
        {
            get { return (warnqty - saleqty); }
            set { _leftqty = value; RaisePropertyChanged("leftqty"); }
        }
        
        private int _productwarnflag;
        public int productwarnflag
        {
            get { return _productwarnflag; } set { _productwarnflag = value; RaisePropertyChanged("productwarnflag"); }
        }
        
        private decimal _subqty;
        public decimal subqty { get { return _subqty; } set { _subqty = value; }  }
        
        private decimal _sellprice;
        /// <summary>
        /// sellprice announces sellamt as well, since the line amount is computed from it.
        /// </summary>
        public decimal sellprice { get { return _sellprice; } set { _sellprice = value; RaisePropertyChanged("sellprice"); RaisePropertyChanged("sellamt"); }  }
        
        /// <summary>
        /// discount starts at 100, and showdscflag treats both 100 and 0 as nothing to show. The
        /// discount value itself does not enter the sellamt formula; only qty, sellprice and
        /// cookaddamt do.
        /// </summary>
        private decimal _discount = new decimal(100);
        public decimal discount { get { return _discount; } set { _discount = value; RaisePropertyChanged("discount"); RaisePropertyChanged("sellamt"); } }
        
        private decimal _rrprice;
        public decimal rrprice { get { return _rrprice; } set { _rrprice = value; RaisePropertyChanged("rrprice"); }  }
        
        private decimal _rramt;

        /// <summary>
        /// rramt also announces showretailamtflag because that flag compares rramt with sellamt; in
        /// this class that is the only place the flag's change is raised, so changing qty or
        /// sellprice alone does not refresh it.
        /// </summary>
        public decimal rramt
        {
            get { return _rramt; }
            set { _rramt = value; RaisePropertyChanged("rramt"); RaisePropertyChanged("showretailamtflag"); }
        }
        
        
        private int _presentflag;
        public int presentflag
        {
            get { return _presentflag; }
            set { _presentflag = value; RaisePropertyChanged("presentflag"); }
        }
        
        private int _propresentflag;
        public int propresentflag
        {
            get { return _propresentflag; }
            set { _propresentflag = value; RaisePropertyChanged("propresentflag"); }
        }
        
        private string _salesid;
        public string salesid { get { return _salesid; } set { _salesid = value; }  }
        
        private string _salesname;
        public string salesname { get { return _salesname; } set { _salesname = value; }  }
        
        private string _remark;
        public string remark { get { return _remark; } set { _remark = value; }  }
        
        private int _combflag;
        public int combflag { get { return _combflag; } set { _combflag = value; }  }
       
        private string _combid;
        public string combid { get { return _combid; } set { _combid = value; }  }
        
        private string _combproductid;
        public string combproductid { get { return _combproductid; } set { _combproductid = value; }  }
        
        private string _combgroupid;
        public string combgroupid { get { return _combgroupid; } set { _combgroupid = value; }  }
        // the line a sub-line belongs to; TakeOutBusiness checks stock warnings on lines without one
        public string parentsaleid { get; set; }
        
        private string _comballproductid;
        public string comballproductid { get { return _comballproductid; } set { _comballproductid = value; }  }
        
        private string _billno;
        public string billno { get { return _billno; } set { _billno = value; }  }
        
        private decimal _sellamt;

        /// <summary>
        /// Recomputed on every read as qty times sellprice, rounded to two places by Round, plus
        /// cookaddamt added once for the whole line rather than per unit. Round rounds the absolute
        /// value with midpoints away from zero and then restores the sign, so 2.345 gives 2.35 and
        /// -2.345 gives -2.35. For qty 3, sellprice 12.335 and cookaddamt 2: 37.005 rounds to
        /// 37.01, giving 39.01.
        /// </summary>
        public decimal sellamt
        {
            get { return Round(qty * sellprice,2)+cookaddamt; }
            set { _sellamt = value; }
        }

        /// <summary>
        /// Returns 1 when the computed sellamt differs from rramt, e.g. 39.01 against 39.01 gives 0
        /// and 39.01 against 40 gives 1; being virtual, a subclass may compute it differently.
        /// </summary>
        public virtual int showretailamtflag
        {
            get
            {
                if (sellamt!=rramt)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }                
            }
        }
        
        /// <summary>
        /// cooklist has no initial value and stays null until assigned; code reading it must allow
        /// for that.
        /// </summary>
        private List<t_sale_cook_tmpDto> _cooklist;
        public List<t_sale_cook_tmpDto> cooklist { get { return _cooklist; } set { _cooklist = value; }  }
        
        /// <summary>
        /// cooktext starts as an empty string, not null, and announces its changes.
        /// </summary>
        private string _cooktext = "";
        public string cooktext { get { return _cooktext; } set { _cooktext = value; RaisePropertyChanged("cooktext"); }  }

        private decimal _cookaddamt;

        /// <summary>
        /// cookaddamt is added once into sellamt and, per unit, into ramt by Displaysubqty; its
        /// setter announces only cookaddamt, not sellamt or ramt.
        /// </summary>
        public decimal cookaddamt
        {
            get { return _cookaddamt; }
            set { _cookaddamt = value; RaisePropertyChanged("cookaddamt"); }
        }


        /// <summary>
        /// Returns 1 only when discount is neither 0 nor 100, e.g. 85 gives 1, while the default
        /// 100 gives 0.
        /// </summary>
        public virtual int showdscflag
        {
            get
            {
                if (discount != decimal.Zero && discount != new decimal(100))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        private t_bi_productDto _ProductInfo;
        /// <summary>
        /// Replacing ProductInfo announces the change but leaves the product fields copied onto
        /// this line, such as productname, unit or typeid, as they were.
        /// </summary>
        public t_bi_productDto ProductInfo { get { return _ProductInfo; } set { _ProductInfo = value; RaisePropertyChanged("ProductInfo"); }  }
        
        private decimal _presentprice;
        public decimal presentprice { get { return _presentprice; } set { _presentprice = value; }  }
        
        private int _hangflag;
        /// <summary>
        /// hangflag, callflag, urgeflag and their last* counterparts all announce changes, and
        /// nothing in this class copies a flag into its last* partner; callers keep them in step.
        /// </summary>
        public int hangflag { get { return _hangflag; } set { _hangflag = value; RaisePropertyChanged("hangflag"); }  }
        
        private int _callflag;
        public int callflag { get { return _callflag; } set { _callflag = value; RaisePropertyChanged("callflag"); }  }
        
        private int _urgeflag;
        public int urgeflag { get { return _urgeflag; } set { _urgeflag = value; RaisePropertyChanged("urgeflag"); }  }
        
        private int _lastpresentflag;
        public int lastpresentflag { get { return _lastpresentflag; } set { _lastpresentflag = value; RaisePropertyChanged("lastpresentflag"); }  }
        
        private int _lasthangflag;
        public int lasthangflag { get { return _lasthangflag; } set { _lasthangflag = value; RaisePropertyChanged("lasthangflag"); }  }
        
        private int _lastcallflag;
        public int lastcallflag { get { return _lastcallflag; } set { _lastcallflag = value; RaisePropertyChanged("lastcallflag"); }  }
        
        private int _lasturgeflag;
        public int lasturgeflag { get { return _lasturgeflag; } set { _lasturgeflag = value; RaisePropertyChanged("lasturgeflag"); }  }
        
        private string _specid;
        public string specid { get { return _specid; } set { _specid = value; }  }
        
        private string _specname;
        /// <summary>
        /// specname also announces ShowProductName because the display name embeds it.
        /// </summary>
        public string specname { get { return _specname; } set { _specname = value; RaisePropertyChanged("specname"); RaisePropertyChanged("ShowProductName"); }  }
        
        private decimal _addpoint;
        public decimal addpoint { get { return _addpoint; } set { _addpoint = value; }  }
        
        private decimal _roundamt;
        public decimal roundamt { get { return _roundamt; } set { _roundamt = value; }  }

        /// <summary>
        /// Display name built on every read; productname's setter raises nothing, so only specname
        /// and douyinflag changes refresh a bound name.
        /// </summary>
        public virtual string ShowProductName
        {
            get 
            {
                // Starts from productname and appends specname in parentheses when specname is not
                // null, empty or whitespace, e.g. "Tea" and "Large" give "Tea(Large)". A null
                // productname with a spec gives "(Large)", and with no spec the result stays null.
                string displayName=productname;
                if (!string.IsNullOrWhiteSpace(specname))
                {
                    displayName = displayName + "("+ specname+")";
                }
                if (combflag == 1)
                {
                    displayName = "" + displayName;
                }
                // Only a douyinflag of exactly 10 puts the fixed bracketed tag in front of the
                // name; any other value leaves it unchanged.
                if (douyinflag == 10)
                {
                    displayName =  "【抖】" + displayName;
                }
                return displayName;
            }            
        }
        
        
        private decimal _handrrprice;
        public decimal handrrprice { get { return _handrrprice; } set { _handrrprice = value; }  }
        
        private decimal _rbqty;
        public decimal rbqty { get { return _rbqty; } set { _rbqty = value; }  }
        
        private decimal _ramt;

        /// <summary>
        /// ramt is written in this class only by Displaysubqty and announces its change.
        /// </summary>
        public decimal ramt {
            get { return _ramt; }
            set { _ramt = value; RaisePropertyChanged("ramt"); }
        }
        
        private decimal _lssubqty;

        public decimal lssubqty {
            get { return _lssubqty; }
            set { _lssubqty = value; }
        }
        
        /// <summary>
        /// Displaysubqty starts as "1", yet lssubqty and ramt stay 0 until text is first assigned.
        /// </summary>
        private string _Displaysubqty = "1";
        public string Displaysubqty {
            get { return _Displaysubqty; }
            set
            {
                decimal dValue;
                // Parsed text is capped at rbqty: with rbqty 2, rrprice 10 and cookaddamt 1, "5"
                // gives lssubqty 2, shows "2" and ramt 22, while "1.5" gives 16.5. There is no
                // lower bound, so a negative entry passes through. Math.Round here uses the
                // default midpoint-to-even rule, unlike Round, so 0.125 becomes 0.12.
                if (decimal.TryParse(value, out dValue))
                {
                    if (dValue > rbqty)
                    {
                        lssubqty = rbqty;
                        _Displaysubqty = rbqty.ToString();
                    }
                    else {
                        lssubqty = dValue;
                        _Displaysubqty = value.ToString();
                    }
                    ramt = Math.Round(lssubqty * (rrprice + cookaddamt),2);
                }
                else
                {
                    // Unparsable text is kept for display only, and lssubqty and ramt keep their
                    // previous values.
                    _Displaysubqty = value;
                }

                RaisePropertyChanged("Displaysubqty");
            }
        }
        
        private int _specpriceflag;
        public int specpriceflag { get { return _specpriceflag; } set { _specpriceflag = value; }  }
        
        private int _bxxpxxflag;
        public int bxxpxxflag { get { return _bxxpxxflag; } set { _bxxpxxflag = value; }  }
        
        /// <summary>
        /// cxmbillid starts as an empty string rather than null.
        /// </summary>
        private string _cxmbillid="";
        public string cxmbillid { get { return _cxmbillid; } set { _cxmbillid = value; }  }

        /// <summary>
        /// Returns 1 when specpriceflag is nonzero and not 4, or when bxxpxxflag is nonzero;
        /// specpriceflag 4 with bxxpxxflag 0 gives 0.
        /// </summary>
        public virtual int showpromflag
        {
            get
            {
                if ((specpriceflag!=0 && specpriceflag != 4)|| bxxpxxflag!=0)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        
        private int _seq;
        public int seq { get { return _seq; } set { _seq = value; }  }
        
        private string _fornowid;
        public string fornowid { get { return _fornowid; } set { _fornowid = value; }  }
        
        private string _imageurl;
        public string imageurl { get { return _imageurl; } set { _imageurl = value; }  }
        
        /// <summary>
        /// opertype starts at 1 for a new line and raises no notification.
        /// </summary>
        private int _opertype = 1;
        public int opertype { get { return _opertype; } set { _opertype = value; }  }
        
        private string _operremark;
        public string operremark { get { return _operremark; } set { _operremark = value; }  }
        
        private decimal _operamt;
        public decimal operamt { get { return _operamt; } set { _operamt = value; }  }
        
        private decimal _costprice;
        public decimal costprice { get { return _costprice; } set { _costprice = value; }  }
        
        private int _tpdishflag;
        public int tpdishflag { get { return _tpdishflag; } set { _tpdishflag = value; }  }

        /// <summary>
        /// datatype also starts at 1; it is virtual and announces its change, so a subclass
        /// override must raise the notification itself if it still needs one.
        /// </summary>
        private int _datatype = 1;
        public virtual int datatype
        {
            get { return _datatype; }
            set { _datatype = value; RaisePropertyChanged("datatype"); }
        }
        
        private int _printflag;
        public int printflag { get { return _printflag; } set { _printflag = value; }  }
        
        private string _tpdishid;
        public string tpdishid { get { return _tpdishid; } set { _tpdishid = value; }  }

        private string _tpdishidzd;
        public string tpdishidzd { get { return _tpdishidzd; } set { _tpdishidzd = value; } }

        private string _areaid;
        public string areaid { get { return _areaid; } set { _areaid = value; }  }
        
        private int _originalflag;
        public int originalflag { get { return _originalflag; } set { _originalflag = value; }  }
        
        private int _sqlflag;
        public int sqlflag { get { return _sqlflag; } set { _sqlflag = value; }  }
        
        /// <summary>
        /// hascallflag and hasurgeflag are stored apart from callflag and urgeflag and announce
        /// nothing.
        /// </summary>
        private int _hascallflag;
        public int hascallflag { get { return _hascallflag; } set { _hascallflag = value; }  }
        
        private int _hasurgeflag;
        public int hasurgeflag { get { return _hasurgeflag; } set { _hasurgeflag = value; }  }
        
        private string _tableid;
        public string tableid { get { return _tableid; } set { _tableid = value; }  }
        
        private int _prnretflag;
        public int prnretflag { get { return _prnretflag; } set { _prnretflag = value; }  }
        
        private int _noprndishandkd;
        public int noprndishandkd { get { return _noprndishandkd; } set { _noprndishandkd = value; }  }

        /// <summary>
        /// 按精确值取舍
        /// </summary>
        /// <param name="value">输入值</param>
        /// <param name="decimals">小数点后位数</param>
        /// <returns></returns>
        public decimal Round(decimal value, int decimals)
        {
            //定义变量，若小于零，则为-1，若大于零，则为1
            int decimalss = (value < decimal.Zero) ? -1 : 1;
            //去除符号，保证入最小绝对值
            return (System.Math.Round(System.Math.Abs(value), decimals, MidpointRounding.AwayFromZero)) * decimalss;
        }
        
        private decimal _favusedqty;
        public decimal favusedqty { get { return _favusedqty; } set { _favusedqty = value; }  }
        
        private string _inputqty = "";
        /// <summary>
        /// inputqty starts empty and announces changes; unlike Displayqty it is never parsed and
        /// never changes qty.
        /// </summary>
        public string inputqty { get { return _inputqty; } set { _inputqty = value; RaisePropertyChanged("inputqty"); }  }
        
        private int _labelflag;
        public int labelflag { get { return _labelflag; } set { _labelflag = value; }  }
        
        private int _combtype;
        public int combtype { get { return _combtype; } set { _combtype = value; }  }
        
        private string _slabelsortno;
        public string slabelsortno { get { return _slabelsortno; } set { _slabelsortno = value; }  }
        
        private int _minsaleflag;
        public int minsaleflag { get { return _minsaleflag; } set { _minsaleflag = value; }  }
        
        private string _retonlyid;
        public string retonlyid { get { return _retonlyid; } set { _retonlyid = value; }  }
        
        private int _douyinflag;

        /// <summary>
        /// douyinflag also announces ShowProductName, since whether the name carries the tag
        /// depends on this value being 10.
        /// </summary>
        public int douyinflag {
            get { return _douyinflag; }
            set { _douyinflag = value; RaisePropertyChanged("douyinflag");
                RaisePropertyChanged("ShowProductName");
            }
        }
        
        /// <summary>
        /// verify_token starts as an empty string rather than null.
        /// </summary>
        private string _verify_token="";
        public string verify_token { get { return _verify_token; } set { _verify_token = value; }  }
        
        private string _returnonlyid;
        public string returnonlyid { get { return _returnonlyid; } set { _returnonlyid = value; }  }
        
        private int _mustflag;
        public int mustflag { get { return _mustflag; } set { _mustflag = value; }  }
        
        private long _AiMatchID;
        public long AiMatchID { get { return _AiMatchID; }  set { _AiMatchID = value; }  }
        
        private long _AiTargetID;
        public long AiTargetID { get { return _AiTargetID; }  set { _AiTargetID = value; }  }
        
        private int _AiAppendLockFlag;
        public int AiAppendLockFlag { get { return _AiAppendLockFlag; }  set { _AiAppendLockFlag = value; }  }
        
        private int _AiAppendSeqNo;
        /// <summary>
        /// AiAppendSeqNo is the only one of the Ai* values that announces its changes.
        /// </summary>
        public int AiAppendSeqNo { get { return _AiAppendSeqNo; } set { _AiAppendSeqNo = value; RaisePropertyChanged("AiAppendSeqNo"); }  }
        
        private int _urgeflagorg;
        /// <summary>
        /// urgeflagorg and callflagorg are held apart from urgeflag and callflag, and nothing in
        /// this class copies between them.
        /// </summary>
        public int urgeflagorg { get { return _urgeflagorg; }  set { _urgeflagorg = value; }  }
        
        private int _callflagorg;
        public int callflagorg { get { return _callflagorg; }  set { _callflagorg = value; }  }
        
        private decimal _combDetailSetQty;
        public decimal combDetailSetQty { get { return _combDetailSetQty; }  set { _combDetailSetQty = value; }  }
        
        private int _tpdscflag;
        public int tpdscflag { get { return _tpdscflag; }  set { _tpdscflag = value; }  }
        
        private int _addflag;
        public int addflag { get { return _addflag; }  set { _addflag = value; }  }
        
        private int _dishzcflag;
        public int dishzcflag { get { return _dishzcflag; }  set { _dishzcflag = value; }  }
        
        private string _oldtablename;
        /// <summary>
        /// The old and new table name and code pairs are only stored here; nothing in this class
        /// fills or compares them.
        /// </summary>
        public string oldtablename { get { return _oldtablename; }  set { _oldtablename = value; }  }
        
        private string _newtablename;
        public string newtablename { get { return _newtablename; }  set { _newtablename = value; }  }
        
        private string _oldtablecode;
        public string oldtablecode { get { return _oldtablecode; }  set { _oldtablecode = value; }  }
        
        private string _newtablecode;
        public string newtablecode { get { return _newtablecode; }  set { _newtablecode = value; }  }
        
        private int _updateSeqFlag;
        public int updateSeqFlag { get { return _updateSeqFlag; }  set { _updateSeqFlag = value; }  }
        
        private string _bigtypeid;
        public string bigtypeid { get { return _bigtypeid; }  set { _bigtypeid = value; }  }
        
        private int _tpsuitdishflag;
        public int tpsuitdishflag { get { return _tpsuitdishflag; }  set { _tpsuitdishflag = value; }  }


        // Read by the POS view model (merging, printing, serving state); no column of the table holds them.
        private int _added;
        public int added { get { return _added; }  set { _added = value; }  }
        
        private int _isPrint;
        public int isPrint { get { return _isPrint; }  set { _isPrint = value; }  }
        
        private decimal _producedprintqty;
        public decimal producedprintqty { get { return _producedprintqty; }  set { _producedprintqty = value; }  }
        
        private decimal _taskprintqty;
        public decimal taskprintqty { get { return _taskprintqty; }  set { _taskprintqty = value; }  }
        
        private decimal _packetprintqty;
        public decimal packetprintqty { get { return _packetprintqty; }  set { _packetprintqty = value; }  }
        
        private decimal _printqty;
        public decimal printqty { get { return _printqty; }  set { _printqty = value; }  }
        
        private int _wtbackflag;
        public int wtbackflag { get { return _wtbackflag; }  set { _wtbackflag = value; }  }
        
        private bool _iscancel;
        public bool iscancel { get { return _iscancel; }  set { _iscancel = value; }  }
        
        private int _state;
        public int state { get { return _state; }  set { _state = value; }  }
        
        private int _changeprice;
        public int changeprice { get { return _changeprice; }  set { _changeprice = value; }  }
        
        private int _isdaycook;
        public int isdaycook { get { return _isdaycook; }  set { _isdaycook = value; }  }
        
        private int _selflag;
        public int selflag { get { return _selflag; }  set { _selflag = value; }  }
        
        private int _tagdetailid;
        public int tagdetailid { get { return _tagdetailid; }  set { _tagdetailid = value; }  }
        
        private int _tagtype;
        public int tagtype { get { return _tagtype; }  set { _tagtype = value; }  }
        
        private int _pcflag;
        public int pcflag { get { return _pcflag; }  set { _pcflag = value; }  }
        
        private string _pid;
        public string pid { get { return _pid; }  set { _pid = value; }  }
        
        private int _deleteflag;
        public int deleteflag { get { return _deleteflag; }  set { _deleteflag = value; }  }
        
        private int _pricesource;
        public int pricesource { get { return _pricesource; }  set { _pricesource = value; }  }
        
        private string _better;
        public string better { get { return _better; }  set { _better = value; }  }
        
        private string _groupid;
        public string groupid { get { return _groupid; }  set { _groupid = value; }  }
        
        private string _addinfotext;
        public string addinfotext { get { return _addinfotext; }  set { _addinfotext = value; }  }
        
        private string _normal;
        public string normal { get { return _normal; }  set { _normal = value; }  }
        
        private int _refundorder;
        public int refundorder { get { return _refundorder; }  set { _refundorder = value; }  }
        
        private int _specialflag;
        public int specialflag { get { return _specialflag; }  set { _specialflag = value; }  }
        
        private int _deleteid;
        public int deleteid { get { return _deleteid; }  set { _deleteid = value; }  }
        
        private string _upid;
        public string upid { get { return _upid; }  set { _upid = value; }  }
        
        private decimal _paycash;
        public decimal paycash { get { return _paycash; }  set { _paycash = value; }  }
        
        private decimal _paychange;
        public decimal paychange { get { return _paychange; }  set { _paychange = value; }  }
        
        private string _tpid;
        public string tpid { get { return _tpid; }  set { _tpid = value; }  }
        
        private int _shisongid;
        public int shisongid { get { return _shisongid; }  set { _shisongid = value; }  }
        
        private string _ptype_sn;
        public string ptype_sn { get { return _ptype_sn; }  set { _ptype_sn = value; }  }
        
        #endregion
        
    }
}
