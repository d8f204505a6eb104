/*
 * Holds one row of a temporary product warning list: the product and spec identity, the warning
 * quantity, the quantity sold and leftqty derived from those two. Only warnqty and saleqty raise
 * change notifications, and each also raises leftqty, so a bound remaining-quantity display
 * follows changes to either one.
 */
using System;
namespace Models.DtoModels
{
    /// <summary>
    /// 档期预警临时表
    /// 
    /// </summary>	
    [Serializable]
    public partial class t_productwarn_detail_tmpDto : BaseModel
    {
        #region 成员变量
        /// <summary>
        /// The identity fields raise no notification, so a bound view shows the values they held
        /// when they were read and does not pick up later changes.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _onlyid;
        private string _productid;
        private string _name;
        private string _specid;
        private string _specname;
        private decimal _warnqty;
        #endregion
        #region 成员方法
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
        public string specname
        {
            get { return _specname; }
            set { _specname = value; }
        }
        public decimal warnqty
        {
            get { return _warnqty; }
            set { _warnqty = value; RaisePropertyChanged("warnqty"); RaisePropertyChanged("leftqty"); }
        }
        private decimal _saleqty;

        public decimal saleqty
        {
            get { return _saleqty; }
            set { _saleqty = value; 
                RaisePropertyChanged("saleqty"); 
                RaisePropertyChanged("leftqty"); }
        }

        public decimal leftqty {
            get {
                // Computed on every read and never stored. warnqty 50 and saleqty 12 give 38.
                // Sales beyond the warning quantity make it negative: 10 and 12 give -2.
                return warnqty - saleqty;
            }
        }

        public int pagetotalamt { get; set; }

        #endregion
    }
}
