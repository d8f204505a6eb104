/*
 * Extends the product data object with one specification's id, price and name, so a single object
 * carries a product together with one of its specifications; the added setters only store their
 * values.
 */
using Models.Attributes;
using System;

namespace Models.DtoModels
{
    [Serializable]
    public  class t_bi_productwarnDto : t_bi_productDto
    {
        private string _specid;
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
        private decimal _specprice;
        public decimal specprice
        {
            get { return _specprice; }
            set { _specprice = value; }
        }
        private string _specname;
        public string specname
        {
            get { return _specname; }
            set { _specname = value; }
        }

    }
}
