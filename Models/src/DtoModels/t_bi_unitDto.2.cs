/*
 * Holds one unit-of-measure record for a company: identifier, name and sort order, each a plain
 * stored value with no change notification or validation.
 */
namespace Models.DtoModels {
    using System;
    
    
    
    /// <summary>
    /// Serializable like the other DTOs; the setters never raise BaseModel notifications, so bound
    /// views are not told of edits.
    /// </summary>
    [Serializable()]
    public class t_bi_unitDto: BaseModel {
        //-公司编号-//
        private int _spid;
        //-计量单位-//
        private string _unitid;
        //-名称-//
        private string _name;
        //-排序号-//
        private int _isort;
        
        //-公司编号-//
        public int spid {
            get {
                return this._spid;
            }
            set {
                this._spid = value;
            }
        }
        
        //-计量单位-//
        public string unitid {
            get {
                return this._unitid;
            }
            set {
                this._unitid = value;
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
        
        //-排序号-//
        public int isort {
            get {
                return this._isort;
            }
            set {
                this._isort = value;
            }
        }
    }
}
