/*
 * Backs one line of a takeout order shown in a WPF view. It holds product and SKU codes and names,
 * box count and price, unit prices, quantity, total, discount, a memo and an optional property
 * text. Every setter calls RaisePropertyChanged from NotificationObject so that bound controls
 * refresh. Setters that feed a Format display string also raise that string's name, because those
 * getters read the backing fields and have no setter of their own. Setting property also switches
 * propertyVisibility, which decides whether that text is shown.
 */
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// 描述:t_takeout_order_detail
    /// </summary>
    [System.Serializable]
    public class t_takeout_order_detail_Model : NotificationObject
    {
        #region Model
        private int _seq;
        private long _id;
        private long _masterid;
        private string _code;
        private string _name;
        private string _skucode;
        private string _skuname;
        private int _boxnum;
        private decimal _boxprice;
        private decimal _price;
        private decimal _rrprice;
        /// <summary>
        /// 不含税
        /// </summary>
        public virtual decimal rrprice
        {
            // Raises FormatRRPrice as well, because that string reads _rrprice directly and a
            // binding would otherwise keep showing the old text.
            set { _rrprice = value; RaisePropertyChanged("rrprice"); RaisePropertyChanged("FormatRRPrice"); }
            get { return _rrprice; }
        }
        public virtual string FormatRRPrice
        {
            // Formats with fixed two decimals: 12.5 becomes 单价:￥12.50 and 3 becomes 单价:￥3.00. It
            // uses the same label text as FormatPrice.
            get { return "单价:￥" + _rrprice.ToString("f2"); }
        }
        private decimal _qty;
        /// <summary>
        /// This is a public backing field, so assigning it directly skips the setter:
        /// propertyVisibility is not switched and no notification is raised.
        /// </summary>
        public string m_property;
        /// <summary>
        /// 备注
        /// </summary>
        private string _memo;
        /// <summary>
        /// 合计
        /// </summary>
        private decimal _total;
        /// <summary>
        /// discount starts at 100 rather than 0, so a new line carries 100 until it is set.
        /// </summary>
        private decimal _discount = 100;
        public virtual int seq
        {
            set { _seq = value; RaisePropertyChanged("seq"); }
            get { return _seq; }
        }
        public virtual long id
        {
            set { _id = value; RaisePropertyChanged("id"); }
            get { return _id; }
        }
        public virtual long masterid
        {
            set { _masterid = value; RaisePropertyChanged("masterid"); }
            get { return _masterid; }
        }
        public virtual string code
        {
            set { _code = value; RaisePropertyChanged("code"); }
            get { return _code; }
        }
        public virtual string name
        {
            set { _name = value; RaisePropertyChanged("name"); }
            get { return _name; }
        }
        public virtual string skucode
        {
            set { _skucode = value; RaisePropertyChanged("skucode"); }
            get { return _skucode; }
        }
        public virtual string skuname
        {
            set { _skuname = value; RaisePropertyChanged("skuname"); }
            get { return _skuname; }
        }
        public virtual int boxnum
        {
            set { _boxnum = value; RaisePropertyChanged("boxnum"); }
            get { return _boxnum; }
        }
        public virtual decimal boxprice
        {
            set { _boxprice = value; RaisePropertyChanged("boxprice"); }
            get { return _boxprice; }
        }
        public virtual decimal price
        {
            set { _price = value; RaisePropertyChanged("price"); RaisePropertyChanged("FormatPrice"); }
            get { return _price; }
        }
        public virtual string FormatPrice
        {
            get { return "单价:￥"+_price.ToString("f2"); }
        }
        public virtual decimal qty
        {
            set { _qty = value; RaisePropertyChanged("qty"); RaisePropertyChanged("FormatQty"); }
            get { return _qty; }
        }
        public virtual string FormatQty
        {
            // Uses decimal's default ToString rather than f2, so the text keeps the value's own
            // scale: 2 prints as 2 and 2.50 prints as 2.50.
            get { return "数量:" + _qty.ToString(); }
        }
        public virtual string memo
        {
            set { _memo = value; RaisePropertyChanged("memo"); }
            get { return _memo; }
        }
        public virtual decimal total
        {
            // total is stored as given; setting price or qty never recomputes it, so the caller
            // sets it alongside them.
            set { _total = value; RaisePropertyChanged("total"); RaisePropertyChanged("FormatTotal"); }
            get { return _total; }
        }
        public virtual string FormatTotal
        {
            get { return "总计:￥" + _total.ToString("f2"); }
        }
        public decimal discount
        {
            get { return _discount; }
            set { _discount = value; RaisePropertyChanged("discount"); }
        }

        public string property
        {
            get { return m_property; }
            set { m_property = value;
                // Null, empty or whitespace-only text collapses the property row, and any other
                // text, such as "no ice", makes it visible. Visibility is updated before the
                // property notification is raised.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.propertyVisibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.propertyVisibility = System.Windows.Visibility.Visible;
                }
                RaisePropertyChanged("property"); }
        }
        /// <summary>
        /// Starts as Collapsed, which matches a property that has not been set and is still null.
        /// </summary>
        public System.Windows.Visibility m_propertyVisibility = System.Windows.Visibility.Collapsed;
        public System.Windows.Visibility propertyVisibility
        {
            get
            {
                return m_propertyVisibility;
            }
            set
            {
                m_propertyVisibility = value;
                RaisePropertyChanged("propertyVisibility");

            }
        }
        #endregion
    }
}
