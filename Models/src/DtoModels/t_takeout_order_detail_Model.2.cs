/*
 * Holds one takeout order line for display: codes, names, box data, price, quantity, discount,
 * total and an optional property text. Every setter stores its value and raises a change
 * notification through the base class. The price, qty, total and rrprice setters also raise the
 * matching Format* name, so the bound text refreshes at once. The Format* getters build display
 * strings from the backing fields on each read. Setting property also drives propertyVisibility,
 * so the screen shows that text only when it is non-blank.
 */
using System;
using Wpf.CheckControl;

namespace Models.DtoModels
{
    [Serializable()]
    public class t_takeout_order_detail_Model : NotificationObject
    {
        private int _seq;

        public virtual int seq
        {
            get { return _seq; }
            set
            {
                _seq = value;
                this.RaisePropertyChanged("seq");
            }
        }

        /// <summary>
        /// Starts at 100 rather than zero, so a line whose discount is never set carries 100. No
        /// code here applies it to price or total.
        /// </summary>
        private decimal _discount = 100M;

        private long _id;

        public virtual long id
        {
            get { return _id; }
            set
            {
                _id = value;
                this.RaisePropertyChanged("id");
            }
        }

        private long _masterid;
        public virtual long masterid
        {
            get { return _masterid; }
            set
            {
                _masterid = value;
                this.RaisePropertyChanged("masterid");
            }
        }

        private string _code;
        /// <summary>
        /// 货号
        /// </summary>
        public virtual string code
        {
            get { return _code; }
            set
            {
                _code = value; this.RaisePropertyChanged("code");
            }
        }

        private string _name;
        /// <summary>
        /// 名称
        /// </summary>
        public virtual string name
        {
            get { return _name; }
            set
            {
                _name = value; this.RaisePropertyChanged("name");
            }
        }

        private string _skucode;

        public virtual string skucode
        {
            get { return _skucode; }
            set
            {
                _skucode = value; this.RaisePropertyChanged("skucode");
            }
        }

        private string _skuname;

        public virtual string skuname
        {
            get { return _skuname; }
            set
            {
                _skuname = value; this.RaisePropertyChanged("skuname");
            }
        }

        private int _boxnum;
        /// <summary>
        /// 箱规
        /// </summary>
        public virtual int boxnum
        {
            get { return _boxnum; }
            set
            {
                _boxnum = value; this.RaisePropertyChanged("boxnum");
            }
        }

        private decimal _boxprice;
        /// <summary>
        /// 箱价
        /// </summary>
        public virtual decimal boxprice
        {
            get { return _boxprice; }
            set
            {
                _boxprice = value; this.RaisePropertyChanged("boxprice");
            }
        }

        private decimal _price;
        /// <summary>
        /// 售价
        /// </summary>
        public virtual decimal price
        {
            get { return _price; }
            // Raising FormatPrice as well makes bindings on the formatted text re-read it; without
            // it the screen would keep showing the old price string.
            set { _price = value; this.RaisePropertyChanged("price"); this.RaisePropertyChanged("FormatPrice"); }
        }
        /// <summary>
        /// 售价，格式化
        /// </summary>
        public virtual string FormatPrice
        {
            get
            {
                // F2 always shows two decimals and rounds as needed, using the current culture's
                // decimal separator: a price of 12.5 reads ¥12.50 and 3.456 reads ¥3.46.
                return "¥" + this._price.ToString("F2");

            }
        }

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value; this.RaisePropertyChanged("discount");
            }
        }

        private decimal _qty;
        /// <summary>
        /// 数量
        /// </summary>
        public virtual decimal qty
        {
            get { return _qty; }
            set { _qty = value; this.RaisePropertyChanged("qty"); this.RaisePropertyChanged("FormatQty"); }
        }

        /// <summary>
        /// 数量，格式化
        /// </summary>
        public virtual string FormatQty
        {
            get
            {
                // No format string is given, so the decimal keeps its stored scale: 3 reads ×3,
                // while 2.50 reads ×2.50.
                return "×" + this._qty.ToString();

            }
        }

        private string _memo;
        /// <summary>
        /// 备注
        /// </summary>
        public virtual string memo
        {
            get { return _memo; }
            set
            {
                _memo = value; this.RaisePropertyChanged("memo");
            }
        }

        private decimal _total;
        /// <summary>
        /// 合计金额=数量*单价
        /// </summary>
        public virtual decimal total
        {
            get { return _total; }
            // The caller supplies total. The qty and price setters neither recompute it nor raise
            // FormatTotal, so total must be set again whenever they change.
            set { _total = value; this.RaisePropertyChanged("total"); this.RaisePropertyChanged("FormatTotal"); }
        }

        /// <summary>
        /// 合计金额，格式化
        /// </summary>
        public virtual string FormatTotal
        {
            get
            {
                // Follows the same two-decimal rule as FormatPrice: a total of 40 reads as 40.00
                // after the currency sign.
                return "￥" + this._total.ToString("F2");

            }
        }

        private decimal _rrprice;

        /// <summary>
        /// 零售价
        /// </summary>
        public virtual decimal rrprice
        {
            get { return _rrprice; }
            set { _rrprice = value; this.RaisePropertyChanged("rrprice"); this.RaisePropertyChanged("FormatRRPrice"); }
        }

        public virtual string FormatRRPrice
        {
            get
            {
                return "¥" + _rrprice.ToString("F2");
            }
        }

        public string m_property;
        public string property
        {
            get { return m_property; }
            set
            {
                m_property = value;
                // Null, empty or whitespace-only text hides the property line; any other text
                // shows it.
                if (string.IsNullOrWhiteSpace(value))
                {
                    propertyVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    propertyVisibility= System.Windows.Visibility.Visible;
                }
                // propertyVisibility is assigned through its setter before this line, so the
                // visibility change is raised first and the text change second.
                this.RaisePropertyChanged("property");
            }
        }

        /// <summary>
        /// Defaults to Collapsed, so a line whose property is never set stays hidden until property
        /// receives non-blank text.
        /// </summary>
        public System.Windows.Visibility m_propertyVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility propertyVisibility
        {
            get { return m_propertyVisibility; }
            set
            {
                this.m_propertyVisibility = value; this.RaisePropertyChanged("propertyVisibility");
            }
        }
    }
}
