/*
 * Maps products to printers: each record pairs a printerid with a product id and a product-detail
 * id, along with an itype value, on top of BaseModel. Every property is a plain get/set over its
 * own backing field, with no checks or derived values.
 */
using Model.Attributes;
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Models.DBModels
{
    public class t_print_product : BaseModel
    {
        private int _sid;
        private int _printerid;
        private int _itype;
        private string _productid;
        private string _productdetailid;
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        public int printerid
        {
            get { return _printerid; }
            set { _printerid = value; }
        }
        public int itype
        {
            get { return _itype; }
            set { _itype = value; }
        }
        /// <summary>
        /// MaxLength only declares the 30-character limit; the setter stores a longer string
        /// unchanged.
        /// </summary>
        [MaxLength(30)]
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        [MaxLength(30)]
        public string productdetailid
        {
            get { return _productdetailid; }
            set { _productdetailid = value; }
        }
    }
}
