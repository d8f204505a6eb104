/*
 * Represents one line of a sale for data binding, holding quantity, price, discount, add-on and
 * return amounts along with display and status flags. Text typed by the user arrives through
 * Displayqty and Displaysubqty, is parsed into qty and lssubqty, and sellamt and ramt are derived
 * from those. Setters call RaisePropertyChanged from BaseModel for their own name and for any
 * computed properties that read them. qty, subqty and rrprice are read when Displaysubqty is
 * assigned, and ramt is only recomputed at that moment, so they must already be set.
 */
using System;
using System.Collections.Generic;

namespace Models.DtoModels
{
    /// <summary>
    /// Marked serializable and derived from BaseModel, which supplies the RaisePropertyChanged used
    /// by the notifying setters; plain auto-properties here raise nothing when changed.
    /// </summary>
    [Serializable]
    public class t_sale_detail_tmpDto : BaseModel
    {
        #region 扩展字段
        private bool _IsSelected = false;
        /// <summary>
        /// 是否已选择
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool _IsDelFlag = false;
        /// <summary>
        /// 是否已删除
        /// </summary>
        public bool IsDelFlag
        {
            get
            {
                return _IsDelFlag;
            }
            set
            {
                _IsDelFlag = value;
                RaisePropertyChanged("IsDelFlag");
            }
        }
        #endregion

        #region 属性
        public int spid { get; set; }
        public int sid { get; set; }

        public string saleid { get; set; }

        public string onlyid { get; set; }

        public string selloutonlyid { get; set; }

        public string productid { get; set; }

        public string productcode { get; set; }

        public string productno { get; set; }

        public int weighflag { get; set; }

        public string productname { get; set; }

        public string typeid { get; set; }

        public string typename { get; set; }

        private string _Unit = null;

        public string unit
        {
            get { return _Unit; }
            set
            {
                _Unit = value;
                RaisePropertyChanged("unit");
            }
        }

        public string spec { get; set; }

        /// <summary>
        /// A new line starts with pricetype 2, not 0, until something assigns it.
        /// </summary>
        private int _Pricetype = 2;
        public int pricetype
        {
            get { return _Pricetype; }
            set
            {
                _Pricetype = value;
                RaisePropertyChanged("pricetype");
            }
        }

        private decimal _qty = 0M;
        /// <summary>  
        /// 数量
        /// </summary>  
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                // Keeps the text form in step when qty is set from code, so setting qty to 3 makes
                // Displayqty read "3".
                _Displayqty = value.ToString();
                rbqty = value - subqty;

                // sellamt is computed from qty, so its listeners must re-read it; ramt is not
                // recomputed here, so its listeners only re-read the stored amount.
                RaisePropertyChanged("qty");
                RaisePropertyChanged("sellamt");
                RaisePropertyChanged("ramt");
            }
        }
        private string _Displayqty = "";
        public string Displayqty
        {
            get
            {
                return _Displayqty;
            }
            set
            {
                // Text that parses updates qty through its setter, which also recalculates
                // sellamt; text that does not parse, such as "abc", leaves qty unchanged but is
                // still kept as the display text.
                decimal q;
                if (decimal.TryParse(value, out q))
                {
                    qty = q;
                }
                // Runs after qty is assigned because qty's setter overwrites _Displayqty with
                // q.ToString(); this puts back exactly what was typed, so "01" sets qty to 1 while
                // the box still shows "01".
                _Displayqty = value;
                RaisePropertyChanged("Displayqty");
            }
        }

        private decimal _warnqty = 0M;
        public decimal warnqty
        {
            get { return _warnqty; }
            set
            {
                _warnqty = value;
                RaisePropertyChanged("warnqty");
                // leftqty is computed from warnqty, so it is notified too.
                RaisePropertyChanged("leftqty");
            }
        }

        private decimal _saleqty = 0M;
        public decimal saleqty
        {
            get { return _saleqty; }
            set
            {
                _saleqty = value;
                RaisePropertyChanged("saleqty");
                // leftqty also reads saleqty, so it is notified here as well.
                RaisePropertyChanged("leftqty");
            }
        }

        private decimal _leftqty = 0M;
        public decimal leftqty
        {
            get
            {
                // Always derived: warnqty 10 and saleqty 3 give 7. The getter ignores _leftqty, so
                // leftqty can only be moved by changing warnqty or saleqty.
                return warnqty - saleqty;
            }
            set
            {
                _leftqty = value;
                RaisePropertyChanged("leftqty");
            }
        }

        private int _productwarnflag = 0;
        public int productwarnflag
        {
            get { return _productwarnflag; }
            set
            {
                _productwarnflag = value;
                RaisePropertyChanged("productwarnflag");
            }
        }

        /// <summary>
        /// 副数量 用来乘归还和退货的 转化之后
        /// </summary>
        public decimal subqty { get; set; }

        private decimal _sellprice = 0M;
        public decimal sellprice
        {
            get { return _sellprice; }
            set
            {
                _sellprice = value;
                RaisePropertyChanged("sellprice");
                // sellamt multiplies by sellprice, so it is notified along with the price.
                RaisePropertyChanged("sellamt");
                RaisePropertyChanged("ramt");
            }
        }

        /// <summary>
        /// The default of 100 is one of the two values for which showdscflag reports 0.
        /// </summary>
        private decimal _discount = 100M;
        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                RaisePropertyChanged("discount");
                // showdscflag is computed from discount, so it is notified too.
                RaisePropertyChanged("showdscflag");
            }
        }

        private decimal _rrprice = 0M;
        public decimal rrprice
        {
            get { return _rrprice; }
            set
            {
                _rrprice = value;
                RaisePropertyChanged("rrprice");
            }
        }

        private decimal _rramt = 0M;
        public decimal rramt
        {
            get { return _rramt; }
            set
            {
                // rramt is compared against sellamt by showretailamtflag.
                _rramt = value;
                RaisePropertyChanged("rramt");
                RaisePropertyChanged("ramt");
            }
        }

        private int _presentflag = 0;
        public int presentflag
        {
            get { return _presentflag; }
            set
            {
                _presentflag = value;
                RaisePropertyChanged("presentflag");
            }
        }

        private int _propresentflag = 0;
        public int propresentflag
        {
            get { return _propresentflag; }
            set
            {
                _propresentflag = value;
                RaisePropertyChanged("propresentflag");
            }
        }

        public string salesid { get; set; }

        public string salesname { get; set; }

        public string remark { get; set; }

        public int combflag { get; set; }

        public string combid { get; set; }

        public string combproductid { get; set; }

        public string combgroupid { get; set; }

        public string billno { get; set; }

        private decimal _sellamt = 0M;
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal sellamt
        {
            get
            {
                // Only the product term is rounded, to 2 places away from zero, before cookaddamt
                // is added: qty 3 at 2.335 gives 7.005, rounded to 7.01, and with cookaddamt 1.5
                // the result is 8.51.
                return Round(this.qty * this.sellprice, 2) + this.cookaddamt;
            }
            set
            {
                // The getter never reads _sellamt, so assigning sellamt does not change what it
                // returns; change qty, sellprice or cookaddamt instead.
                _sellamt = value;
            }
        }

        /// <summary>
        /// 显示折让金额标志
        /// </summary>
        public virtual int showretailamtflag
        {
            get
            {
                // Flags a difference between the computed amount and rramt: qty 2 at 5 with no
                // add-on gives 10, so rramt 9 yields 1 and rramt 10 yields 0.
                return sellamt != rramt ? 1 : 0;
            }
        }

        /// <summary>
        /// cookaddamt is not computed from this list anywhere in this class, so it has to be
        /// assigned separately when the list changes.
        /// </summary>
        private List<t_sale_cook_tmpDto> _cooklist;
        /// <summary>
        /// 做法
        /// </summary>
        public List<t_sale_cook_tmpDto> cooklist
        {
            get
            {
                return _cooklist;
            }
            set
            {
                _cooklist = value;
            }
        }

        /// <summary>
        /// Backing field for cooktext.
        /// </summary>
        private string _cooktest = "";
        /// <summary>
        /// 做法
        /// </summary>
        public string cooktext
        {
            get
            {
                return _cooktest;
            }
            set
            {
                _cooktest = value;
                RaisePropertyChanged("cooktext");
            }
        }

        private decimal _cookaddamt = 0M;
        /// <summary>
        /// 所有做法的加价
        /// </summary>
        public decimal cookaddamt
        {
            get
            {
                return _cookaddamt;
            }
            set
            {
                // This value is added to the rounded qty × sellprice in sellamt.
                _cookaddamt = value;
                RaisePropertyChanged("cookaddamt");
            }
        }

        /// <summary>
        /// 显示折扣标志
        /// </summary>
        public virtual int showdscflag
        {
            get
            {
                // Both 0 and 100 count as no discount: 100 and 0 return 0, while 85 returns 1.
                if (discount != 0 && discount != 100)
                    return 1;
                else
                    return 0;
            }
        }
        private t_bi_productDto _ProductInfo = null;
        /// <summary>
        /// 对应的商品信息
        /// </summary>
        public t_bi_productDto ProductInfo
        {
            get { return _ProductInfo; }
            set
            {
                _ProductInfo = value;
                RaisePropertyChanged("ProductInfo");
            }
        }

        /// <summary>
        /// 促销的价格
        /// </summary>
        public decimal presentprice { get; set; }

        private int _hangflag = 0;
        public int hangflag
        {
            get { return _hangflag; }
            set
            {
                _hangflag = value;
                RaisePropertyChanged("hangflag");
            }
        }

        private int _callflag = 0;
        public int callflag
        {
            get { return _callflag; }
            set
            {
                _callflag = value;
                RaisePropertyChanged("callflag");
            }
        }

        private int _urgeflag = 0;
        public int urgeflag
        {
            get { return _urgeflag; }
            set
            {
                _urgeflag = value;
                RaisePropertyChanged("urgeflag");
            }
        }

        private int _lastpresentflag = 0;
        public int lastpresentflag
        {
            get { return _lastpresentflag; }
            set
            {
                _lastpresentflag = value;
                RaisePropertyChanged("lastpresentflag");
            }
        }

        private int _lasthangflag = 0;
        public int lasthangflag
        {
            get { return _lasthangflag; }
            set
            {
                _lasthangflag = value;
                RaisePropertyChanged("lasthangflag");
            }
        }

        private int _lastcallflag = 0;
        public int lastcallflag
        {
            get { return _lastcallflag; }
            set
            {
                _lastcallflag = value;
                RaisePropertyChanged("lastcallflag");
            }
        }

        private int _lasturgeflag = 0;
        public int lasturgeflag
        {
            get { return _lasturgeflag; }
            set
            {
                _lasturgeflag = value;
                RaisePropertyChanged("lasturgeflag");
            }
        }

        public string specid { get; set; }

        private string _specname = null;
        public string specname
        {
            get { return _specname; }
            set
            {
                // ShowProductName appends specname, so it is notified along with it.
                _specname = value;
                RaisePropertyChanged("specname");
                RaisePropertyChanged("ShowProductName");
            }
        }

        public decimal addpoint { get; set; }

        public decimal roundamt { get; set; }

        /// <summary>
        /// 显示的商品名称
        /// </summary>
        public virtual string ShowProductName
        {
            get
            {
                // productname "Tea" with specname "Large" gives "Tea(Large)"; a blank or
                // whitespace specname adds nothing.
                string res = productname;
                if (!string.IsNullOrWhiteSpace(specname))
                {
                    res += "(" + specname + ")";
                }

                // With combflag 1 the name gets three spaces and a branch mark in front, giving "
                // ├Tea(Large)". productname and combflag are auto-properties, so only a specname
                // change notifies ShowProductName.
                if (combflag == 1)
                {
                    res = "   ├" + res;
                }

                return res;
            }
        }


        public decimal handrrprice { get; set; }

        private decimal _rbqty = 0M;
        public decimal rbqty
        {
            get
            {
                // Always computed: qty 5 with subqty 2 gives 3. This value is the upper bound used
                // by Displaysubqty.
                return qty - subqty;
            }
            set
            {
                _rbqty = value;
            }
        }

        private decimal _ramt = 0M;
        public decimal ramt
        {
            get
            {
                return _ramt;
            }
            set
            {
                _ramt = value;
                RaisePropertyChanged("ramt");
            }
        }
        /// <summary>
        /// Holds the quantity accepted by Displaysubqty after capping; its setter raises no
        /// notification.
        /// </summary>
        private decimal _lssubqty = 0M;
        public decimal lssubqty
        {
            get
            {
                return _lssubqty;
            }
            set
            {
                _lssubqty = value;
            }
        }
        private string _Displaysubqty = "0";
        public string Displaysubqty
        {
            get
            {
                return _Displaysubqty;
            }
            set
            {
                // Parsed text is capped at rbqty and then drives ramt; text that does not parse is
                // stored as typed, and lssubqty and ramt keep their previous values.
                decimal q;
                if (decimal.TryParse(value, out q))
                {
                    // With rbqty 3, typing "4" stores lssubqty 3 and rewrites the display to "3".
                    // Typing "2" is kept as typed. Only an upper bound is applied here.
                    if (q > rbqty)
                    {
                        lssubqty = rbqty;
                        _Displaysubqty = rbqty.ToString();
                    }
                    else
                    {
                        lssubqty = q;
                        _Displaysubqty = value.ToString();
                    }
                    // ramt is recomputed only at this point: with lssubqty 3 and rrprice 2.5 it
                    // becomes 7.5. Later changes to qty or rrprice do not update it until
                    // Displaysubqty is set again.
                    ramt = lssubqty * rrprice;
                }
                else
                {
                    // Non-numeric text is kept so the user can finish typing, but no amounts
                    // change.
                    _Displaysubqty = value;
                }
                RaisePropertyChanged("Displaysubqty");
            }
        }
        private int _specpriceflag = 0;
        public int specpriceflag
        {
            get
            {
                return _specpriceflag;
            }
            set
            {
                _specpriceflag = value;
            }
        }

        private int _bxxpxxflag = 0;
        public int bxxpxxflag
        {
            get
            {
                return _bxxpxxflag;
            }
            set
            {
                _bxxpxxflag = value;
            }
        }

        private string _cxmbillid = "";
        public string cxmbillid
        {
            get { return _cxmbillid; }
            set { _cxmbillid = value; }
        }

        public virtual int showpromflag
        {
            get
            {
                // && binds tighter than ||, so this reads (specpriceflag not 0 and not 4) or
                // bxxpxxflag not 0: specpriceflag 4 with bxxpxxflag 0 gives 0, specpriceflag 4
                // with bxxpxxflag 1 gives 1, and specpriceflag 2 gives 1.
                if (specpriceflag != 0 && specpriceflag != 4 || bxxpxxflag != 0)
                    return 1;
                else
                    return 0;
            }
        }

        private int _seq = 0;
        public int seq
        {
            get
            {
                return _seq;
            }
            set
            {
                _seq = value;
            }
        }

        /// <summary>
        /// 服务员id
        /// </summary>
        public string fornowid { get; set; }

        /// <summary>
        /// 菜品图片
        /// </summary>
        public string imageurl { get; set; }

        /// <summary>
        /// A new line starts with opertype 1.
        /// </summary>
        private int _opertype = 1;
        public int opertype
        {
            get
            {
                return _opertype;
            }
            set
            {
                _opertype = value;
            }
        }

        private string _operremark = null;
        public string operremark
        {
            get
            {
                return _operremark;
            }
            set
            {
                _operremark = value;
            }
        }

        private decimal _operamt = 0M;
        public decimal operamt
        {
            get
            {
                return _operamt;
            }
            set
            {
                _operamt = value;
            }
        }

        private decimal _costprice = 0M;
        public decimal costprice
        {
            get
            {
                return _costprice;
            }
            set
            {
                _costprice = value;
            }
        }
        private int _tpdishflag = 0;
        public int tpdishflag
        {
            get
            {
                return _tpdishflag;
            }
            set
            {
                _tpdishflag = value;
            }
        }

        /// <summary>
        /// Starts at 1. The property is virtual, so a derived class can replace it, and unlike most
        /// neighbouring fields it notifies on change.
        /// </summary>
        private int _datatype = 1;
        public virtual int datatype
        {
            get
            {
                return _datatype;
            }
            set
            {
                _datatype = value;
                RaisePropertyChanged("datatype");
            }
        }

        private int _printflag = 0;
        public int printflag
        {
            get
            {
                return _printflag;
            }
            set
            {
                _printflag = value;
            }
        }

        private int _tpdishid = 0;
        public int tpdishid
        {
            get
            {
                return _tpdishid;
            }
            set
            {
                _tpdishid = value;
            }
        }

        private string _areaid = null;
        public string areaid
        {
            get
            {
                return _areaid;
            }
            set
            {
                _areaid = value;
            }
        }

        private int _originalflag = 0;
        /// <summary>
        /// 原始商品标志
        /// </summary>
        public int originalflag
        {
            get
            {
                return _originalflag;
            }
            set
            {
                _originalflag = value;
            }
        }

        private int _sqlflag = 0;
        public int sqlflag
        {
            get
            {
                return _sqlflag;
            }
            set
            {
                _sqlflag = value;
            }
        }

        private int _hascallflag = 0;
        public int hascallflag
        {
            get
            {
                return _hascallflag;
            }
            set
            {
                _hascallflag = value;
            }
        }

        private int _hasurgeflag = 0;
        public int hasurgeflag
        {
            get
            {
                return _hasurgeflag;
            }
            set
            {
                _hasurgeflag = value;
            }
        }
        #endregion

        /// <summary>
        /// Does no work of its own; all defaults come from the field initializers, such as discount
        /// 100, pricetype 2, opertype 1 and datatype 1.
        /// </summary>
        public t_sale_detail_tmpDto()
        {
        }

        #region 工具方法
        /// <summary>
        /// 小数点后保留几位，四舍五入
        /// </summary>
        /// <param name="value"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public decimal Round(decimal value, int decimals)
        {
            // Rounds the magnitude and then reapplies the sign, so halves move away from zero in
            // both directions: 2.345 gives 2.35 and -2.345 gives -2.35.
            int signum = value < 0 ? -1 : 1;
            return Math.Round(Math.Abs(value), decimals, MidpointRounding.AwayFromZero) * signum;
        }
        #endregion

        #region 购物车中用到的
        /// <summary>
        /// Plain stored value with no change notification.
        /// </summary>
        private decimal _favusedqty = 0M;
        /// <summary>
        /// 优惠券已使用数量
        /// </summary>
        public decimal favusedqty
        {
            get
            {
                return _favusedqty;
            }
            set
            {
                _favusedqty = value;
            }
        }

        /// <summary>
        /// Starts as the text "0". Unlike Displayqty, it is not parsed here and does not touch qty.
        /// </summary>
        private string _inputqty = "0";
        /// <summary>
        /// 输入数量
        /// </summary>
        public string inputqty
        {
            get
            {
                return _inputqty;
            }
            set
            {
                _inputqty = value;
                RaisePropertyChanged("inputqty");
            }
        }

        /// <summary>
        /// 打印标签数量
        /// </summary>
        public int labelflag { get; set; }
        #endregion
    }
}
