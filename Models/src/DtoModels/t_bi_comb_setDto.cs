/*
 * Describes one dish that a combo set lets a guest choose. It records the combo group, product,
 * barcode, unit, size, spec, category, price, allowed quantity, and the repeat and default flags.
 * Most properties are plain field wrappers that raise no notification. Only IsSelected and
 * inputqty call the inherited RaisePropertyChanged, so those are the two values a selection view
 * can change and see reflected at once. ClickSeq and unitname are auto-properties and raise
 * nothing.
 */
using Newtonsoft.Json;
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_bi_comb_setDto : BaseModel
    {
        #region Model

        /// <summary>
        /// All quantity fields are decimal and default to 0. An item that was never filled in
        /// therefore reads as zero selected, zero allowed and zero entered.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _combid;
        private decimal _selectqty;
        private int _repeatflag;
        private string _productid;
        private string _barcode;
        private string _productname;
        private string _unit;
        private string _size;
        private decimal _qty;
        private decimal _price;
        private int _defflag;
        private string _groupid;
        private string _groupname;
        private string _specid;
        private string _specname;
        public int spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        /// <summary>
        /// 单据index:10
        /// </summary>
        public int sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        /// <summary>
        /// 选择组合品类型id
        /// </summary>
        public string combid
        {
            set { _combid = value; }
            get { return _combid; }
        }
        /// <summary>
        /// 选择了的数据
        /// </summary>
        public decimal selectqty
        {
            // selectqty is independent of inputqty and IsSelected. Setting one never updates the
            // others, so callers must keep them in step themselves.
            set { _selectqty = value; }
            get { return _selectqty; }
        }
        /// <summary>
        /// 组合品是否允许重复选择    选择了的数据
        /// </summary>
        public int repeatflag
        {
            // Stored as an int with no check. The class itself never enforces any repeat rule.
            set { _repeatflag = value; }
            get { return _repeatflag; }
        }
        /// <summary>
        /// 可选择的产品端口    产品id
        /// </summary>
        public string productid
        {
            set { _productid = value; }
            get { return _productid; }
        }
        /// <summary>
        /// 产品的条码
        /// </summary>
        public string barcode
        {
            set { _barcode = value; }
            get { return _barcode; }
        }
        /// <summary>
        /// 产品的名称
        /// </summary>
        public string productname
        {
            set { _productname = value; }
            get { return _productname; }
        }
        /// <summary>
        /// 产品的单位
        /// </summary>
        public string unit
        {
            set { _unit = value; }
            // unit and unitname are separate values. Setting one leaves the other unchanged.
            get { return _unit; }
        }
        /// <summary>
        /// 产品的规格
        /// </summary>
        public string size
        {
            set { _size = value; }
            get { return _size; }
        }
        /// <summary>
        /// 组合品分类的可选择菜品数
        /// </summary>
        public decimal qty
        {
            set { _qty = value; }
            get { return _qty; }
        }
        /// <summary>
        /// 菜品按规格的价格
        /// </summary>
        public decimal price
        {
            set { _price = value; }
            get { return _price; }
        }
        /// <summary>
        /// 1:默认选中
        /// </summary>
        public int defflag
        {
            // The class does not set IsSelected from this flag. Any default selection has to be
            // applied by the caller.
            set { _defflag = value; }
            get { return _defflag; }
        }
        /// <summary>
        /// 产品的分类
        /// </summary>
        public string groupid
        {
            set { _groupid = value; }
            get { return _groupid; }
        }
        /// <summary>
        /// 产品的分类名称
        /// </summary>
        public string groupname
        {
            set { _groupname = value; }
            get { return _groupname; }
        }
        /// <summary>
        /// 产品的规格ID
        /// </summary>
        public string specid
        {
            set { _specid = value; }
            get { return _specid; }
        }
        /// <summary>
        /// 产品的规格名称
        /// </summary>
        public string specname
        {
            set { _specname = value; }
            get { return _specname; }
        }
        #endregion Model
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected 
        {
            // IsSelected is backed by the lowercase field isSelected. The notification string
            // names the property, because the property is what bindings listen to.
            get { return isSelected; }
            set { 
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        private bool isSelected;
        /// <summary>
        /// Holds the quantity entered for this dish. It is kept separate from qty, which the note
        /// above describes as the number of dishes choosable in the category.
        /// </summary>
        private decimal _inputqty;
        /// <summary>
        /// Gets or sets the inputqty.
        /// </summary>
        /// <value>The inputqty.</value>
        public decimal inputqty
        {
            get {  return _inputqty; }
            // Raises the event on every assignment, including a repeat of the same value, so a
            // bound quantity box refreshes after each edit.
            set {_inputqty = value;RaisePropertyChanged("inputqty"); }
        }

        /// <summary>
        /// 分类的点击序列
        /// </summary>
        public int ClickSeq { get; set; }

        /// <summary>
        /// 产品的单位
        /// </summary>
        public string unitname { get;  set; }
    }
}
