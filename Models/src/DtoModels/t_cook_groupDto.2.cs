/*
 * Describes a group of cooking options for a shop, with its option list, product links and rules
 * for how many options may or must be chosen. Only the two list setters raise change
 * notifications; the flag and quantity setters just store values. groupTips reads editqtyflag,
 * mandatoryflag, mandatoryqty, maximumflag, maximum and name each time it is read and builds a
 * caption from them.
 */
namespace Models.DtoModels {
    using System;
    using System.Collections.Generic;
    
    
    [Serializable()]
    public class t_cook_groupDto: BaseModel {
        //-公司编号-//
        private int _spid;
        //-店号-//
        private int _sid;
        //-分组标识-//
        private string _groupid;
        //-名称-//
        private string _name;
        //-允许编辑菜品数量标志(0不允许 1允许)-//
        private int _editqtyflag;
        //-明细-//
        private List<t_cook_infoDto> _detaillist;
        //-商品做法-//
        private List<t_product_cookDto> _productcooklist;
        //-最少选择标志(0 选择最少N个 1必选)-//
        private int _mandatoryflag;
        //-最少选N个-//
        private decimal _mandatoryqty;
        //-最多选择标志(0 不允许 1最多选择N个)-//
        private int _maximumflag;
        //-最对-//
        private decimal _maximum;
        
        //-公司编号-//
        public int spid {
            get {
                return this._spid;
            }
            set {
                this._spid = value;
            }
        }
        
        //-店号-//
        public int sid {
            get {
                return this._sid;
            }
            set {
                this._sid = value;
            }
        }
        
        //-分组标识-//
        public string groupid {
            get {
                return this._groupid;
            }
            set {
                this._groupid = value;
            }
        }
        
        //-名称-//
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        //-允许编辑菜品数量标志(0不允许 1允许)-//
        public int editqtyflag {
            get {
                return this._editqtyflag;
            }
            set {
                this._editqtyflag = value;
            }
        }
        
        //-明细-//
        public List<t_cook_infoDto> DetailList {
            get {
                return this._detaillist;
            }
            set {
                this._detaillist = value;
                // Notifies bindings when the whole list is replaced.
                RaisePropertyChanged("DetailList");
            }
        }
        
        //-商品做法-//
        public List<t_product_cookDto> ProductCookList {
            get {
                return this._productcooklist;
            }
            set {
                this._productcooklist = value;
                RaisePropertyChanged("ProductCookList");
            }
        }
        
        //-最少选择标志(0 选择最少N个 1必选)-//
        public int mandatoryflag {
            get {
                return this._mandatoryflag;
            }
            set {
                this._mandatoryflag = value;
            }
        }
        
        //-最少选N个-//
        public decimal mandatoryqty {
            get {
                return this._mandatoryqty;
            }
            set {
                this._mandatoryqty = value;
            }
        }
        
        //-最多选择标志(0 不允许 1最多选择N个)-//
        public int maximumflag {
            get {
                return this._maximumflag;
            }
            set {
                this._maximumflag = value;
            }
        }
        
        //-最对-//
        public decimal maximum {
            get {
                return this._maximum;
            }
            set {
                this._maximum = value;
            }
        }
        
        //-选择说明-//
        public virtual string groupTips {
            // Has no setter and no notification, so a view bound to it will not refresh when the
            // flags or quantities change.
            get {
                string temp = "";
                // Each part is added only when its flag is exactly 1; any other value leaves that
                // part out.
                if (editqtyflag == 1) {
                    temp = "可修改数量";
                }
                if (mandatoryflag == 1) {
                    // The mandatory part is joined to the edit part with a single space, unlike
                    // the comma used before the maximum part.
                    if (!string.IsNullOrWhiteSpace(temp)) {
                        temp += " ";
                    }
                    // Decimal keeps its scale, so mandatoryqty 1.00 prints as "1.00", not "1".
                    temp += string.Format("必选, 至少选{0}个", this.mandatoryqty);
                }
                if (maximumflag == 1) {
                    if (!string.IsNullOrWhiteSpace(temp)) {
                        temp += ", ";
                    }
                    temp += string.Format("最多{0}个", this.maximum);
                }
                // With all three flags 1, name "Spice", mandatoryqty 1 and maximum 3, the result
                // is "Spice :  (可修改数量 必选, 至少选1个, 最多3个)", with two spaces after the colon.
                if (!string.IsNullOrWhiteSpace(temp)) {
                    temp = " (" + temp + ")";
                }
                // With no flag set the result is the name followed by " : " with a trailing space;
                // a null name gives just " : ".
                return name + " : " + temp;
            }
        }
    }
}
