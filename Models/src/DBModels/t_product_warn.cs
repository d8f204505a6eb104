/*
 * Records a low-stock warning for one product and spec, identified by onlyid and scoped by spid
 * and sid. It holds a warning quantity, a sold quantity and a remaining quantity. Every property
 * simply reads and writes its own field.
 */
using Model.Attributes;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Models.DBModels
{
    public class t_product_warn : BaseModel
    {
        private int _spid;
        private int _sid;
        private string _onlyid;
        private string _productid;
        private string _specid;
        /// <summary>
        /// The three quantities are independent decimals that default to 0. Setting saleqty changes
        /// neither leftqty nor warnqty, so code that updates one must set the others itself.
        /// </summary>
        private decimal _warnqty;
        private decimal _saleqty;
        private decimal _leftqty;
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
        [MaxLength(30)]
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }
        [MaxLength(30)]
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        [MaxLength(30)]
        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
        public decimal warnqty
        {
            get { return _warnqty; }
            set { _warnqty = value; }
        }
        public decimal saleqty
        {
            get { return _saleqty; }
            set { _saleqty = value; }
        }
        public decimal leftqty
        {
            get { return _leftqty; }
            set { _leftqty = value; }
        }
        /// <summary>
        /// Written by the main machine's sold-out save and reset by its list query (their given SQL
        /// names it); no copy of the model declared it.
        /// </summary>
        public int pagetotalamt { get; set; }
    }
}
