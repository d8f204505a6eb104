/*
 * Describes one preparation or add-on option for a product, with its price, forced and
 * large-quantity settings, a selected flag and the quantity chosen. Price, qty, IsSelected and the
 * two text fields raise change notices, and the rest are plain. ShowNamePrice builds its label
 * from name and price each time it is read, so it needs no stored field.
 */
using System;

namespace Models.DtoModels {
    [Serializable]
    public class t_product_cookDto : BaseModel {
        public int spid { get; set; }
        public int sid { get; set; }
        public string productid { get; set; }

        /// <summary>
        /// 做法编码
        /// </summary>
        public string cookcode { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null. The setter stores the value without raising
        /// a change notice.
        /// </summary>
        private string _mealordercookcode = "";
        /// <summary>
        /// 套餐点菜唯一编码
        /// </summary>
        public string mealordercookcode {
            get {
                return _mealordercookcode;
            }
            set {
                
                _mealordercookcode = value;
            }
        }

        public string name { get; set; }
        public string groupid { get; set; }

        private decimal _price;

        /// <summary>
        /// 价格
        /// </summary>
        public decimal price {
            get {
                return _price;
            }
            set {
                _price = value;
                RaisePropertyChanged("price");
            }
        }


        /// <summary>
        /// 做法类型   1:做法/备注；2加料
        /// </summary>
        public int ptype { get; set; }

        /// <summary>
        /// 强制做法：0：非强制  1：强制
        /// </summary>
        public int mandatoryflag { get; set; }

        /// <summary>
        /// 强制份数
        /// </summary>
        public decimal mandatoryqty { get; set; }

        /// <summary>
        /// 量大做法：0：非量大  1：量大
        /// </summary>
        public int maximumflag { get; set; }


        /// <summary>
        /// 量大数量
        /// </summary>
        public decimal maximum { get; set; }


        private decimal _qty;

        /// <summary>
        /// 存在菜品的做法数量
        /// </summary>
        public decimal qty {
            // Decimal, so it can hold fractions, and the setter makes no range check.
            get { return _qty; }
            set { _qty = value; RaisePropertyChanged("qty"); }
        }

        private bool _IsSelected = false;

        /// <summary>
        /// 如果是选中进来的
        /// </summary>
        public bool IsSelected {
            get {
                return _IsSelected;
            }
            set {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        /// <summary>
        /// 做法数量是否允许修改标志：0：不允许修改  1：允许修改
        /// </summary>
        public int editqtyflag { get; set; }
        /// <summary>
        /// 默认推荐  0不推荐 1开启推荐
        /// </summary>
        public int defrecommend { get; set; }
        /// <summary>
        /// 菜品临时备份数量
        /// </summary>
        public decimal bakqty { get; set; }


        /// <summary>
        /// A plain int with no change notice, and nothing in this class sets or reads it.
        /// </summary>
        public int ClickSeq { get; set; }

        /// <summary>
        /// Virtual, so a subclass can replace the label. A zero price shows the bare name.
        /// Otherwise "f2" writes the price with two decimals after " (", so 12.5 appears as 12.50,
        /// using the current culture's decimal separator. The label raises no notice of its own.
        /// </summary>
        public virtual string ShowNamePrice {
            get {
                if (price == 0) {
                    return name;
                } else {
                    return name + " (" + price.ToString("f2") + ")";
                }
            }
        }




        private string _priceText;

        /// <summary>
        /// 现价文本
        /// </summary>
        public string priceText {
            // Stored exactly as given. Nothing in this class derives it from price, so callers
            // must set it themselves.
            get { return _priceText; }
            set {
                _priceText = value;
                RaisePropertyChanged("priceText");
            }
        }

        /// <summary>
        /// 加价金额文本
        /// </summary>
        private string _qtyText;

        public string qtyText {
            get { return _qtyText; }
            set {
                _qtyText = value;
                RaisePropertyChanged("qtyText");
            }
        }
    }
}
