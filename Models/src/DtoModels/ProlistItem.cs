/*
 * Holds one per-product line of Sumdata.prolist, stored as set with no checks; it adds productname
 * and typeid to the fields ProtypelistItem has.
 */
namespace Models.DtoModels
{
    public class ProlistItem
    {
        private decimal _rramt;
        private decimal _qty;
        private string _productname;
        /// <summary>
        /// typeid stays null until set, and nothing in these records links a product line to a type
        /// line; only typename appears in both.
        /// </summary>
        private string _typeid;
        private string _typename;

        public decimal rramt
        {
            get { return _rramt; }
            set { _rramt = value; }
        }
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }
        public string typeid
        {
            get { return _typeid; }
            set { _typeid = value; }
        }
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
    }
}
