/*
 * Bindable holder for one scale reading and its pricing: product name, live and stable weight,
 * prices, total, and several flags. Each setter stores the value first and then passes the
 * property's own name to RaisePropertyChanged. There is no equality check, so a notice goes out
 * even when the value is unchanged. No property is computed from another; ProductsTotal, for
 * instance, is never derived from weight and price here, so callers must set every field
 * themselves.
 */
using System;

namespace Models.DeviceModels
{
    /// <summary>
    /// 电子秤实体
    /// </summary>
    [Serializable]
    public class WeightData : NotificationObject
    {
        /// <summary>
        /// 产品名称
        /// </summary>
        private string _productsName = "";
        public string ProductsName
        {
            get { return _productsName; }
            set
            {
                _productsName = value;
                // The string must match the property name exactly. If the property is renamed and
                // the string is not, the notice goes out under the stale name.
                RaisePropertyChanged("ProductsName");
            }
        }

        /// <summary>
        /// 称重重量
        /// </summary>
        private decimal _productsWeight = 0;
        /// <summary>
        /// Separate from ProductsStableWeight below; nothing in this class copies one value into
        /// the other.
        /// </summary>
        public decimal ProductsWeight
        {
            get { return _productsWeight; }
            set
            {
                _productsWeight = value;
                RaisePropertyChanged("ProductsWeight");
            }
        }

        /// <summary>
        /// 产品重量
        /// </summary>
        private decimal _productsStableWeight = 0;
        /// <summary>
        /// Independent of ProductsWeight; a caller that wants the stable value must assign it
        /// explicitly.
        /// </summary>
        public decimal ProductsStableWeight
        {
            get { return _productsStableWeight; }
            set
            {
                _productsStableWeight = value;
                RaisePropertyChanged("ProductsStableWeight");
            }
        }

        /// <summary>
        /// 产品售价
        /// </summary>
        private decimal _productsSellPrice = 0;
        public decimal ProductsSellPrice
        {
            get { return _productsSellPrice; }
            set
            {
                _productsSellPrice = value;
                RaisePropertyChanged("ProductsSellPrice");
            }
        }

        /// <summary>
        /// 单价
        /// </summary>
        private decimal _productsPrice = 0;
        public decimal ProductsPrice
        {
            get { return _productsPrice; }
            set
            {
                _productsPrice = value;
                RaisePropertyChanged("ProductsPrice");
            }
        }

        /// <summary>
        /// 产品总价
        /// </summary>
        private decimal _productsTotal = 0;
        /// <summary>
        /// Stored as given, not recomputed when weight, price or discount change.
        /// </summary>
        public decimal ProductsTotal
        {
            get { return _productsTotal; }
            set
            {
                _productsTotal = value;
                RaisePropertyChanged("ProductsTotal");
            }
        }

        /// <summary>
        /// 称重是否成功
        /// </summary>
        private bool _weightSuccess = false;
        public bool WeightSuccess
        {
            get { return _weightSuccess; }
            set
            {
                _weightSuccess = value;
                RaisePropertyChanged("WeightSuccess");
            }
        }

        /// <summary>
        /// 是否改价
        /// </summary>
        private bool _changePrice = false;
        public bool ChangePrice
        {
            get { return _changePrice; }
            set
            {
                _changePrice = value;
                RaisePropertyChanged("ChangePrice");
            }
        }


        /// <summary>
        /// 0不需要称重 非0需要称重
        /// </summary>
        private int _monitorFlag = 0;
        /// <summary>
        /// The raised name is the lower-case "monitorflag" so that it matches this property's name
        /// rather than the field's.
        /// </summary>
        public int monitorflag
        {
            get { return _monitorFlag; }
            set
            {
                _monitorFlag = value;
                RaisePropertyChanged("monitorflag");
            }
        }


        /// <summary>
        /// 会员折扣
        /// </summary>
        private decimal _discount = 100;
        /// <summary>
        /// Defaults to 100 rather than 0, so an instance that was never assigned a discount carries
        /// 100.
        /// </summary>
        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                RaisePropertyChanged("discount");
            }
        }


        /// <summary>
        /// 1可改价  0不可改价  !=1只是标识为小票已出
        /// </summary>
        private int _specPriceFlag = 0;
        /// <summary>
        /// Starts at 0. Only the value 1 carries the price-change meaning in the field comment; any
        /// other value just marks the ticket as printed.
        /// </summary>
        public int specpriceflag
        {
            get { return _specPriceFlag; }
            set
            {
                _specPriceFlag = value;
                RaisePropertyChanged("specpriceflag");
            }
        }

        private decimal _handPrice = 0;
        /// <summary>
        /// The backing field is _handPrice, but the notice uses the property name "handrrprice",
        /// which is the name listeners would see.
        /// </summary>
        public decimal handrrprice
        {
            get { return _handPrice; }
            set
            {
                _handPrice = value;
                RaisePropertyChanged("handrrprice");
            }
        }

        /// <summary>
        /// Defaults to 100, the same starting value as discount.
        /// </summary>
        private decimal _handDiscount = 100;
        public decimal handdiscount
        {
            get { return _handDiscount; }
            set
            {
                _handDiscount = value;
                RaisePropertyChanged("handdiscount");
            }
        }
    }
}
