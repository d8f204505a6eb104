/*
 * Holds one line of Sumdata.returnprolist. It has the same shape as ReserveItem but is a separate
 * type, so the two lists cannot be mixed without copying.
 */
namespace Models.DtoModels
{
    public class ReturnProItem
    {
        private decimal _rramt;
        private decimal _qty;
        private string _productname;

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
    }
}
