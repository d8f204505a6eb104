/*
 * One line of a takeout order detail, built for data binding. Each setter stores its value and
 * then calls RaisePropertyChanged with the name of every property that reads that field. The
 * Format* properties are read-only strings derived from a field on each read, so they only refresh
 * in a view because their source setter also announces them. Setting property also drives
 * propertyVisibility.
 */
using System;
using System.Windows;

namespace Models.DtoModels
{
    [Serializable]
    public class t_takeout_order_detail_Model : NotificationObject
    {
        private int _seq;

        public virtual int seq
        {
            get { return _seq; }
            set
            {
                _seq = value;
                // The field is stored before the notification, so handlers that read seq see the
                // new value. Setters here do not compare old and new values, so assigning the same
                // value still raises the event.
                RaisePropertyChanged("seq");
            }
        }

        private long _id;

        public virtual long id
        {
            get { return _id; }
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }

        private long _masterid;

        public virtual long masterid
        {
            get { return _masterid; }
            set
            {
                _masterid = value;
                RaisePropertyChanged("masterid");
            }
        }

        private string _code;

        public virtual string code
        {
            get { return _code; }
            set
            {
                _code = value;
                RaisePropertyChanged("code");
            }
        }

        private string _name;

        public virtual string name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("name");
            }
        }

        private string _skucode;

        public virtual string skucode
        {
            get { return _skucode; }
            set
            {
                _skucode = value;
                RaisePropertyChanged("skucode");
            }
        }

        private string _skuname;

        public virtual string skuname
        {
            get { return _skuname; }
            set
            {
                _skuname = value;
                RaisePropertyChanged("skuname");
            }
        }

        private int _boxnum;

        public virtual int boxnum
        {
            get { return _boxnum; }
            set
            {
                _boxnum = value;
                RaisePropertyChanged("boxnum");
            }
        }

        private decimal _boxprice;

        public virtual decimal boxprice
        {
            get { return _boxprice; }
            set
            {
                _boxprice = value;
                RaisePropertyChanged("boxprice");
            }
        }
        
        private decimal _price;

        public virtual decimal price
        {
            get { return _price; }
            set
            {
                _price = value;
                // Announces FormatPrice and total as well as price. _total itself is not changed
                // here, so listeners bound to total re-read whatever value was last assigned to
                // it.
                RaisePropertyChanged("FormatPrice");
                RaisePropertyChanged("total");
                RaisePropertyChanged("price");
            }
        }

        /// <summary>
        /// Computed on each read with no backing field, e.g. price 12.5 gives "￥12.50".
        /// </summary>
        public virtual string FormatPrice { get { return "￥" + _price.ToString("F2"); } }

        private decimal _qty;

        public virtual decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                RaisePropertyChanged("FormatQty");
                RaisePropertyChanged("qty");
            }
        }

        /// <summary>
        /// Uses decimal's default ToString, which keeps the stored scale and follows the current
        /// culture, e.g. qty 2m gives "×2" but 2.0m gives "×2.0".
        /// </summary>
        public virtual string FormatQty { get { return "×" + _qty.ToString(); } }

        private string _memo;

        public virtual string memo
        {
            get { return _memo; }
            set
            {
                _memo = value;
                RaisePropertyChanged("memo");
            }
        }
        

        private decimal _total;

        public virtual decimal total
        {
            get { return _total; }
            set
            {
                _total = value;
                RaisePropertyChanged("FormatTotal");
                RaisePropertyChanged("total");
            }
        }

        public virtual string FormatTotal { get { return "￥" + _total.ToString("F2"); } }
        
        /// <summary>
        /// Starts at 100 rather than 0. Unlike most members of this class, discount is not virtual,
        /// and its setter announces only its own name.
        /// </summary>
        private decimal _discount = 100;

        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                RaisePropertyChanged("discount");
            }
        }


        private decimal _rrprice;

        public virtual decimal rrprice
        {
            get { return _rrprice; }
            set
            {
                _rrprice = value;
                RaisePropertyChanged("FormatRRPrice");
                RaisePropertyChanged("rrprice");
            }
        }

        /// <summary>
        /// The custom "0.00" format also gives two decimals, e.g. rrprice 8 gives "￥8.00".
        /// </summary>
        public virtual string FormatRRPrice { get { return "￥" + _rrprice.ToString("0.00"); } }

        /// <summary>
        /// This field is public, so writing it directly skips the setter: propertyVisibility is not
        /// updated and no change is announced.
        /// </summary>
        public string m_property;

        public string property
        {
            get { return m_property; }
            set
            {
                m_property = value;
                // Null, empty or whitespace-only text collapses the row; any other text makes it
                // visible. Visibility is set before "property" is raised, so listeners already see
                // the new visibility.
                if (string.IsNullOrWhiteSpace(value))
                {
                    propertyVisibility = Visibility.Collapsed;
                }
                else
                {
                    propertyVisibility = Visibility.Visible;
                }
                RaisePropertyChanged("property");
            }
        }

        /// <summary>
        /// Starts as Collapsed to match the initial null property, because the setter never runs
        /// for the default value.
        /// </summary>
        public Visibility m_propertyVisibility = Visibility.Collapsed;
        public Visibility propertyVisibility
        {
            get { return m_propertyVisibility; }
            set
            {
                m_propertyVisibility = value;
                RaisePropertyChanged("propertyVisibility");
            }
        }
    }
}
