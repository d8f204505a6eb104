/*
 * Holds one cooking option for a shop: code, name, type, owning group, price and stop flag. The
 * name and price setters raise change notifications so a bound view refreshes on edits; the others
 * just store values. groupid is matched to a group only by callers, not here.
 */
namespace Models.DtoModels {
    using System;
    
    
    /// <summary>
    /// Serializable; no setter validates its input, so price may be negative and ptype may hold
    /// values outside 0 and 1.
    /// </summary>
    [Serializable()]
    public class t_cook_infoDto: BaseModel {
        //-公司编号-//
        private int _spid;
        //-店号-//
        private int _sid;
        //-做法编码-//
        private string _code;
        //-名称-//
        private string _name;
        //-类型(0独立菜类 1做法)-//
        private int _ptype;
        //-分组标识-//
        private string _groupid;
        //-价格-//
        private decimal _price;
        //-是否停用-//
        private int _stopflag;
        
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
        
        //-做法编码-//
        public string code {
            get {
                return this._code;
            }
            set {
                this._code = value;
            }
        }
        
        //-名称-//
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
                // Only name and price notify; changes to code, ptype, groupid or stopflag are not
                // reported to bindings.
                RaisePropertyChanged("name");
            }
        }
        
        //-类型(0独立菜类 1做法)-//
        public int ptype {
            get {
                return this._ptype;
            }
            set {
                this._ptype = value;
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
        
        //-价格-//
        public decimal price {
            get {
                return this._price;
            }
            set {
                this._price = value;
                // Stored as given, with no rounding or range check.
                RaisePropertyChanged("price");
            }
        }
        
        //-是否停用-//
        public int stopflag {
            get {
                return this._stopflag;
            }
            set {
                this._stopflag = value;
            }
        }
    }
}
