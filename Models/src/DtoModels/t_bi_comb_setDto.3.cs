/*
 * Carries one line of a combination set: set and sequence ids, combination id, product identity
 * and description, quantities, price, flags and group. Most properties only store and return a
 * field. IsSelected and inputqty raise change notifications, so the two values that change during
 * selection and entry can be observed. ClickSeq records the order in which items were clicked.
 */
using Models.ClientModels;
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_bi_comb_setDto :BaseModel
    {
        /// <summary>
        /// From here through groupid, each property only stores and returns its field and raises no
        /// notification. A listener will not see later changes to these values unless something
        /// re-reads them.
        /// </summary>
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private int _sid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        private string _combid;
        public string combid
        {
            get { return _combid; }
            set { _combid = value; }
        }
        private decimal _selectqty;
        public decimal selectqty
        {
            get { return _selectqty; }
            set { _selectqty = value; }
        }
        private int _repeatflag;
        public int repeatflag
        {
            get { return _repeatflag; }
            set { _repeatflag = value; }
        }
        private string _productid;
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        private string _barcode;
        public string barcode
        {
            get { return _barcode; }
            set { _barcode = value; }
        }
        private string _productname;
        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }
        private string _unit;
        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        private string _size;
        public string size
        {
            get { return _size; }
            set { _size = value; }
        }
        private decimal _qty;
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
        private decimal _price;
        public decimal price
        {
            get { return _price; }
            set { _price = value; }
        }
        private int _defflag;
        public int defflag
        {
            get { return _defflag; }
            set { _defflag = value; }
        }
        private string _groupid;
        public string groupid
        {
            get { return _groupid; }
            set { _groupid = value; }
        }
        private string _groupname;
        public string groupname
        {
            get { return _groupname; }
            set { _groupname = value; }
        }
        private bool _IsSelected = false;
        /// <summary>
        /// Starts as false. The setter calls RaisePropertyChanged on every assignment without
        /// comparing to the old value, so assigning the same value again still notifies.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        /// <summary>
        /// Starts at 0, so a line nobody has typed into adds nothing to a sum. The setter notifies
        /// on each assignment, so a displayed total can follow the entry boxes.
        /// </summary>
        private decimal _inputqty = 0;
        /// <summary>
        /// 按下确定的时候使用的统计输入框的汇总
        /// </summary>
        public decimal inputqty
        {
            get { return _inputqty; }
            set { 
                _inputqty = value; 
                RaisePropertyChanged("inputqty");
            }
        }
        private int _ClickSeq;
        /// <summary>
        /// 点击序号
        /// </summary>
        public int ClickSeq
        {
            get { return _ClickSeq; }
            set { _ClickSeq = value; }
        }
            


    }
}
