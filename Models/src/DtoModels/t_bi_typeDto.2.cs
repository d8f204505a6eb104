/*
 * Holds one product-category record for a company: its own and parent identifiers, code, name,
 * level, four category slots, stop flag, sort order, a discount and a child-node flag. Most
 * setters only store the value. IsSelected and the discount pair also call BaseModel's
 * RaisePropertyChanged so a bound view can refresh. The discount and displaydiscount setters keep
 * a decimal and its text form in step, each one writing the other.
 */
namespace Models.DtoModels {
    using System;
    
    
    
    /// <summary>
    /// Marked for runtime serialization of the backing fields, which also requires BaseModel to be
    /// serializable.
    /// </summary>
    [Serializable()]
    public class t_bi_typeDto: BaseModel {
        //-选择状态-//
        private bool _issel;
        //-公司编号-//
        private int _spid;
        //-父节点分类标识-//
        private string _parenttypeid;
        //-分类唯一标识-//
        private string _typeid;
        //-分类编码-//
        private string _code;
        //-分类名称-//
        private string _name;
        //-级次-//
        private int _level;
        //-分类1-//
        private string _typeid1;
        //-分类2-//
        private string _typeid2;
        //-分类3-//
        private string _typeid3;
        //-分类4-//
        private string _typeid4;
        //-是否停用-//
        private int _stopflag;
        //-排序号-//
        private int _isort;
        //-折扣-//
        private decimal _discount;
        /// <summary>
        /// Text form of _discount for display and editing; after a failed parse it can hold text
        /// that no longer matches _discount.
        /// </summary>
        private string _displaydiscount;
        //-是否有子节点(0没有 1有子节点)-//
        private int _haschildflag;
        
        //-选择状态-//
        public virtual bool IsSelected {
            get {
                return this._issel;
            }
            set {
                this._issel = value;
                // Only this property, the two discount properties and none of the other plain
                // setters raise a notification, so bindings to the others will not see later
                // changes.
                RaisePropertyChanged("IsSelected");
            }
        }
        
        //-公司编号-//
        public int spid {
            get {
                return this._spid;
            }
            set {
                this._spid = value;
            }
        }
        
        //-父节点分类标识-//
        public string parenttypeid {
            get {
                return this._parenttypeid;
            }
            set {
                this._parenttypeid = value;
            }
        }
        
        //-分类唯一标识-//
        public string typeid {
            get {
                return this._typeid;
            }
            set {
                this._typeid = value;
            }
        }
        
        //-分类编码-//
        public string code {
            get {
                return this._code;
            }
            set {
                this._code = value;
            }
        }
        
        //-分类名称-//
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        
        //-级次-//
        public int level {
            get {
                return this._level;
            }
            set {
                this._level = value;
            }
        }
        
        //-分类1-//
        public string typeid1 {
            get {
                return this._typeid1;
            }
            set {
                this._typeid1 = value;
            }
        }
        
        //-分类2-//
        public string typeid2 {
            get {
                return this._typeid2;
            }
            set {
                this._typeid2 = value;
            }
        }
        
        //-分类3-//
        public string typeid3 {
            get {
                return this._typeid3;
            }
            set {
                this._typeid3 = value;
            }
        }
        
        //-分类4-//
        public string typeid4 {
            get {
                return this._typeid4;
            }
            set {
                this._typeid4 = value;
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
        
        //-排序号-//
        public int isort {
            get {
                return this._isort;
            }
            set {
                this._isort = value;
            }
        }
        
        //-折扣-//
        public decimal discount {
            get {
                return this._discount;
            }
            set {
                this._discount = value;
                // Rebuilds the text with the current culture, so 0.85 becomes "0.85" (or "0,85"
                // where the comma is the decimal separator); any unparsed text typed earlier is
                // overwritten.
                this._displaydiscount = value.ToString();
                // Raises the notification under the name displaydiscount only; no "discount"
                // notification is sent.
                this.RaisePropertyChanged("displaydiscount");
            }
        }
        
        //-折扣-//
        public string displaydiscount {
            get {
                return this._displaydiscount;
            }
            set {
                decimal d; 
                // Parses with the current culture; on success the discount setter runs, which
                // rewrites _displaydiscount and raises one notification already.
                if (decimal.TryParse(value, out d)) {
                    this.discount = d;
                }
                // Keeps the raw typed text over the rebuilt one, so "0.850" stays "0.850"; for
                // "abc" or null the parse fails, discount keeps its old value and the text shows
                // what was typed.
                this._displaydiscount = value;
                // When the parse succeeded, this is the second notification for the same property
                // in one assignment.
                this.RaisePropertyChanged("displaydiscount");
            }
        }
        
        //-是否有子节点(0没有 1有子节点)-//
        public int haschildflag {
            get {
                return this._haschildflag;
            }
            set {
                // Stored as given; nothing here derives it from other records.
                this._haschildflag = value;
            }
        }
    }
}
