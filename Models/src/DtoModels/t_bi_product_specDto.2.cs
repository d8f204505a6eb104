/*
 * Holds one size variant of a dish, linked to the dish by productid and to a specification by
 * specid, with its own cost price, sale prices and stock. Only specname, sellprice and leftqty
 * call RaisePropertyChanged. spid, inprice and the three mprice values are stored silently.
 */
using System;

namespace Models.DtoModels
{
    [Serializable]
    public class t_bi_product_specDto : BaseModel
    {
        /// <summary>
        /// spid has an explicit backing field but behaves like an auto-property and raises no
        /// notification.
        /// </summary>
        private int _spid;
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        public int sid { get; set; }
        public string productid { get; set; }
        public string specid { get; set; }

        private string _specname;
        public string specname
        {
            get { return _specname; }
            set { _specname = value; RaisePropertyChanged("specname"); }
        }

        private decimal _inprice;
        public decimal inprice
        {
            get { return _inprice; }
            set { _inprice = value; }
        }

        private decimal _sellprice;
        public decimal sellprice
        {
            get { return _sellprice; }
            set { _sellprice = value; RaisePropertyChanged("sellprice"); }
        }

        private decimal _leftqty;
        public decimal leftqty
        {
            get { return _leftqty; }
            set { _leftqty = value; RaisePropertyChanged("leftqty"); }
        }

        /// <summary>
        /// These mprice fields have the same names as those on t_bi_productDto, but nothing here
        /// links the two, so they are filled separately.
        /// </summary>
        private decimal _mprice1;
        public decimal mprice1
        {
            get { return _mprice1; }
            set { _mprice1 = value; }
        }

        private decimal _mprice2;
        public decimal mprice2
        {
            get { return _mprice2; }
            set { _mprice2 = value; }
        }

        private decimal _mprice3;
        public decimal mprice3
        {
            get { return _mprice3; }
            set { _mprice3 = value; }
        }
    }
}
