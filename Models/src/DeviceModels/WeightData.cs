/*
 * Carries one scale reading and its pricing state. WeightData holds the name, weights, prices,
 * discount levels and flags. WeightResult bundles that reading with the product and sale-detail
 * records it belongs to. Every setter stores the value and then raises a notification naming its
 * property, with no equality check, so assigning the same value still notifies bound screens.
 * Nothing here computes totals or validates values; callers set each field.
 */
using System;
using Models.DtoModels;

namespace Models.DeviceModels
{
    /// <summary>
    /// 称重数据返回值
    /// </summary>
    [Serializable]
    public class WeightData : NotificationObject
    {
        private string _ProductsName = "";// 秤上商品名称/编码
        public string ProductsName
        {
            get
            {
                return _ProductsName;
            }
            set
            {
                _ProductsName = value;
                // The string passed must match the property name exactly, or bound views will not
                // refresh; the same holds for every setter below.
                RaisePropertyChanged("ProductsName");
            }
        }


        private decimal _ProductsWeight;// 商品称重数据
        public decimal ProductsWeight
        {
            get
            {
                return _ProductsWeight;
            }
            set
            {
                _ProductsWeight = value;
                RaisePropertyChanged("ProductsWeight");
            }
        }

        private decimal _ProductsStableWeight;// 称重稳定状态
        public decimal ProductsStableWeight
        {
            get
            {
                return _ProductsStableWeight;
            }
            set
            {
                _ProductsStableWeight = value;
                RaisePropertyChanged("ProductsStableWeight");
            }
        }
        private decimal _ProductsSellPrice;// 商品销售单价
        public decimal ProductsSellPrice
        {
            get
            {
                return _ProductsSellPrice;
            }
            set
            {
                _ProductsSellPrice = value;
                RaisePropertyChanged("ProductsSellPrice");
            }
        }
        private decimal _ProductsPrice;// 临时拼接商品价格
        public decimal ProductsPrice
        {
            get
            {
                return _ProductsPrice;
            }
            set
            {
                _ProductsPrice = value;
                RaisePropertyChanged("ProductsPrice");
            }
        }
        /// <summary>
        /// Callers set the total; it is not derived here from weight and price, so it can disagree
        /// with them if only one side is updated.
        /// </summary>
        private decimal _ProductsTotal;// 商品总价格
        public decimal ProductsTotal
        {
            get
            {
                return _ProductsTotal;
            }
            set
            {
                _ProductsTotal = value;
                RaisePropertyChanged("ProductsTotal");
            }
        }
        private bool _WeightSuccess;// 称重是否成功
        public bool WeightSuccess
        {
            get
            {
                return _WeightSuccess;
            }
            set
            {
                _WeightSuccess = value;
                RaisePropertyChanged("WeightSuccess");
            }
        }

        /// <summary>
        /// Defaults to false, as do WeightSuccess and the other unset flags.
        /// </summary>
        private bool _ChangePrice;// 是否修改价格
        public bool ChangePrice
        {
            get
            {
                return _ChangePrice;
            }
            set
            {
                _ChangePrice = value;
                RaisePropertyChanged("ChangePrice");
            }
        }

        /// <summary>
        /// The setter accepts any int without checking it against the listed levels.
        /// </summary>
        private int _monitorflag;//价格监控标识：0无或者小于5%；1：=10%；2：=20%，3：大于30% 
        public int monitorflag
        {
            get
            {
                return _monitorflag;
            }
            set
            {
                _monitorflag = value;
                RaisePropertyChanged("monitorflag");
            }
        }

        /// <summary>
        /// Starts at 100 instead of the decimal default of 0, so a reading whose discount was never
        /// set carries 100.
        /// </summary>
        private decimal _discount = 100;
        public decimal discount { get { return _discount; } set { _discount = value; RaisePropertyChanged("discount"); } }

        /// <summary>
        /// Like monitorflag, any int is stored; the existing comment lists only 0 and 1.
        /// </summary>
        private int _specpriceflag;//价格监控标识：0特价去折扣；1：特价不去折扣 
        public int specpriceflag
        {
            get
            {
                return _specpriceflag;
            }
            set
            {
                _specpriceflag = value;
                RaisePropertyChanged("specpriceflag");
            }
        }

        /// <summary>
        /// Starts at 0; unlike the two discounts, it has no explicit default.
        /// </summary>
        private decimal _handrrprice;
        public decimal handrrprice
        {
            get
            {
                return _handrrprice;
            }
            set
            {
                _handrrprice = value;
                RaisePropertyChanged("handrrprice");
            }
        }

        /// <summary>
        /// Also starts at 100, independently of discount; setting one never changes the other.
        /// </summary>
        private decimal _handdiscount = 100;
        public decimal handdiscount
        {
            get
            {
                return _handdiscount;
            }
            set
            {
                _handdiscount = value;
                RaisePropertyChanged("handdiscount");
            }
        }
    }
    /// <summary>
    /// Groups the product record, the weight reading and the sale-detail record for one weighing;
    /// all three start null until assigned.
    /// </summary>
    [Serializable]
    public class WeightResult : NotificationObject
    {
        private t_bi_productDto _SendElecPara;
        public t_bi_productDto SendElecPara
        {
            get
            {
                return _SendElecPara;
            }
            set
            {
                _SendElecPara = value;
                RaisePropertyChanged("SendElecPara");
            }
        }
        private WeightData _WeightRet;
        public WeightData WeightRet
        {
            get
            {
                return _WeightRet;
            }
            set
            {
                _WeightRet = value;
                // Replacing the whole WeightData notifies only WeightRet; edits to fields inside
                // it raise notifications on that inner object instead.
                RaisePropertyChanged("WeightRet");
            }
        }
        private t_sale_detailDto _DetailMode;
        public t_sale_detailDto DetailMode
        {
            get
            {
                return _DetailMode;
            }
            set
            {
                _DetailMode = value;
                RaisePropertyChanged("DetailMode");
            }
        }
    }

}
