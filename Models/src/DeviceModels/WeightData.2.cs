/*
 * Holds the live result of one weighing: the product name, the current and stable weights, prices,
 * the total, and member pricing and discount values. Every setter stores the new value and then
 * calls RaisePropertyChanged from NotificationObject. The property name it passes comes from
 * EncodedStrings.Table. The notification is raised even when the new value equals the old one, so
 * listeners can fire repeatedly for the same reading. Nothing in this class computes the total
 * from the weight and price; callers must set each field themselves.
 */
using System;

namespace Models.DeviceModels
{
    [Serializable]
    public class WeightData : NotificationObject
    {
        #region 变量

        /// <summary>
        /// The name starts as an empty string rather than null, so a bound display or a string
        /// operation on an unset weighing sees "" instead of null.
        /// </summary>
        private string _productsName = "";
        private decimal _productsWeight;
        /// <summary>
        /// This is kept apart from ProductsWeight, so the live reading and the settled reading can
        /// differ while the scale is moving.
        /// </summary>
        private decimal _productsStableWeight;
        private decimal _productsSellPrice;
        private decimal _productsPrice;
        private decimal _productsTotal;
        private bool _weightSuccess;
        private bool _changePrice;
        private int _monitorflag;
        #endregion

        #region 属性
        public string ProductsName
        {
            get { return _productsName; }
            set
            {
                _productsName = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(~520927063 ^ -520931210));
            }
        }


        public decimal ProductsWeight
        {
            get
            {
                return _productsWeight;
            }
            set
            {
                _productsWeight = value;
                // Every setter in this class follows this pattern: store the value, then notify. A
                // setter written without the notify call would leave bound views showing stale
                // values.
                RaisePropertyChanged(EncodedStrings.Table.Get(1335534154 ^ 1335546544));
            }
        }


        public decimal ProductsStableWeight
        {
            get
            {
                return _productsStableWeight;
            }
            set
            {
                _productsStableWeight = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(-2066942053 >> 4 ^ -129188253));
            }
        }


        public decimal ProductsSellPrice
        {
            get
            {
                return _productsSellPrice;
            }
            set
            {
                _productsSellPrice = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(1323819832 ^ 1323799166));
            }
        }
        public decimal ProductsPrice
        {
            get
            {
                return _productsPrice;
            }
            set
            {
                _productsPrice = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(-620443955 ^ -620447839));
            }
        }
        public decimal ProductsTotal
        {
            get
            {
                return _productsTotal;
            }
            set
            {
                _productsTotal = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(1726544448 ^ 1726516170));
            }
        }
        /// <summary>
        /// The flags are plain bools that start as false. A new WeightData therefore reports an
        /// unsuccessful weighing with no price change until a caller sets them.
        /// </summary>
        public bool WeightSuccess
        {
            get
            {
                return _weightSuccess;
            }
            set
            {
                _weightSuccess = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(1172267083 ^ 1172247011));
            }
        }

        public bool ChangePrice
        {
            get
            {
                return _changePrice;
            }
            set
            {
                _changePrice = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(392978817 ^ 392958023));
            }
        }

        /// <summary>
        /// This is an int with no range check, so any value passes through.
        /// </summary>
        public int monitorflag
        {
            get { return _monitorflag; }
            set
            {
                _monitorflag = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(unchecked(-424450479 - -416478287) ^ -7984320));
            }
        }
        /// <summary>
        /// Unlike the other numeric fields, which start at zero, this one starts at 100, and so
        /// does handdiscount. Code that reads either value before it is set gets 100, not 0.
        /// </summary>
        private decimal _discount = 100;
        public decimal discount
        {
            get { return _discount; }
            set
            {
                _discount = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(unchecked(-(1578523826)) ^ -1578506058));
            }
        }
        /// <summary>
        /// This flag is an int, not a bool, so values other than 0 and 1 can be stored and
        /// notified.
        /// </summary>
        private int _specpriceflag;

        /// <summary>
        /// 特价
        /// </summary>
        public int specpriceflag
        {
            get { return _specpriceflag; }
            set
            {
                _specpriceflag = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(1748263598 ^ 1748243284));
            }
        }


        /// <summary>
        /// This member price is stored separately from ProductsPrice and ProductsSellPrice, and
        /// nothing here keeps them in step.
        /// </summary>
        private decimal _handrrprice;
        /// <summary>
        /// 会员价
        /// </summary>
        public decimal handrrprice
        {
            get { return _handrrprice; }
            set
            {
                _handrrprice = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(-1745813452 ^ -1745784276));
            }
        }

        private decimal _handdiscount = 100;
        /// <summary>
        /// 会员折扣
        /// </summary>
        public decimal handdiscount
        {
            get { return _handdiscount; }
            set
            {
                _handdiscount = value;
                RaisePropertyChanged(EncodedStrings.Table.Get(unchecked(-(-869587384)) ^ 869575562));
            }
        }
        #endregion
    }
}
