/*
 * Describes one selectable product inside a group, with ids, price, quantity, name and spec id.
 * Only IsSelected and SaleFlag raise change notifications, so these are the only two values whose
 * later changes a bound view sees.
 */
namespace Models.DtoModels
{
    using System;

    [Serializable]
    public class DouYinProdInfoSignDetailModel : NotificationObject
    {
        private string _productgroupid;
        private string _productid;

        private decimal _price;
        /// <summary>
        /// qty is a decimal, so fractional quantities are accepted, and nothing here keeps it
        /// positive.
        /// </summary>
        private decimal _qty;
        private bool _IsSelected;
        private string _productname;
        /// <summary>
        /// specid starts as an empty string while the other string fields start null, so an unset
        /// spec reads as empty.
        /// </summary>
        private string _specid = "";
        private bool _SaleFlag;

        

        /// <summary>
        /// 商品规格 id
        /// </summary>
        public string productgroupid
        {
            get { return _productgroupid; }
            set { _productgroupid = value; }
        }

        /// <summary>
        /// 商品 id
        /// </summary>
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal price
        {
            // price is stored as given, with no rounding or range check.
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            // The notification is raised on every set, even when the flag does not change.
            set { _IsSelected = value; RaisePropertyChanged("IsSelected");}
        }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }

        /// <summary>
        /// 是否起售标志
        /// </summary>
        public bool SaleFlag
        {
            get { return _SaleFlag; }
            set { _SaleFlag = value; RaisePropertyChanged("SaleFlag"); }
        }

        /// <summary>
        /// 规格ID
        /// </summary>
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
    }
}
