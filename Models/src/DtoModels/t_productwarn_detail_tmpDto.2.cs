/*
 * Holds one stock-warning row: the product and spec identity, plus a warning quantity and a sold
 * quantity from which leftqty is derived on each read. Only warnqty and saleqty raise change
 * notifications. Each of them also raises leftqty, so the remaining amount refreshes whenever
 * either input changes.
 */
using Wpf.CheckControl;
namespace Models.DtoModels
{
    using System;
    [Serializable]
    public class t_productwarn_detail_tmpDto : BaseModel
    {

        /// <summary>
        /// The identity setters below raise no notification, so an already bound screen will not
        /// see later changes to them.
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

        private string _onlyid;
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }

        private string _productid;
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _specid;
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }

        private string _specname;
        public string specname
        {
            get { return _specname; }
            set { _specname = value; }
        }

        private decimal _warnqty;
        public decimal warnqty
        {
            get { return _warnqty; }
            set { _warnqty = value; this.RaisePropertyChanged("warnqty"); this.RaisePropertyChanged("leftqty"); }
        }

        private decimal _saleqty;
        public decimal saleqty
        {
            get { return _saleqty; }
            set { _saleqty = value; this.RaisePropertyChanged("saleqty"); this.RaisePropertyChanged("leftqty"); }
        }
        public decimal leftqty
        {
            // A warning quantity of 10 with 7 sold gives 3. Sales beyond the warning amount give a
            // negative value, because nothing here clamps it.
            get { return warnqty - saleqty; }
        }
    }
}
