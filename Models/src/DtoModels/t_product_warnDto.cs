/*
 * Tracks a product's sell-out limit and sales count, with leftqty derived from the two. The
 * warnqty and saleqty setters also raise change notifications for leftqty, so anything bound to
 * the remaining count refreshes. The other properties just wrap their fields.
 */
using System;

namespace Models.DtoModels
{
    /// <summary>
    /// 沽清情况
    /// </summary>
    [Serializable]
    public class t_product_warnDto : BaseModel
    {
        private int _spid;
        private int _sid;
        private string _onlyid;
        private string _productid;
        private string _specid;
        private decimal _warnqty;
        private decimal _saleqty;
        /// <summary>
        /// 自动沽清状态
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        /// <summary>
        /// 门店Id
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// 门店绑定芯片序列号
        /// </summary>
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        /// <summary>
        /// 商品Id
        /// </summary>
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        /// <summary>
        /// 规格名称
        /// </summary>
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
        /// <summary>
        /// 沽清数量
        /// </summary>
        public decimal warnqty
        {
            get { return _warnqty; }
            set
            {
                _warnqty = value;
                RaisePropertyChanged("warnqty");
                // leftqty has no setter or field, so its change notice must be raised here, or
                // views bound to it would keep the old remaining count.
                RaisePropertyChanged("leftqty");
            }
        }
        /// <summary>
        /// 已售商品
        /// </summary>
        public decimal saleqty
        {
            get { return _saleqty; }
            set
            {
                _saleqty = value;
                RaisePropertyChanged("saleqty");
                // Same reason as in warnqty: a sale changes the remaining count.
                RaisePropertyChanged("leftqty");
            }
        }
        /// <summary>
        /// 剩余商品
        /// </summary>
        public decimal leftqty
        {
            // Recomputed on every read: warnqty 10 and saleqty 3 give 7; nothing clamps it, so
            // overselling yields a negative result.
            get { return this.warnqty - this.saleqty; }
        }
    }
}
