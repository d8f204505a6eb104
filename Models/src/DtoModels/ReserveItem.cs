/*
 * Holds one line of Sumdata.reservelist with the same three fields as ReturnProItem; rramt and qty
 * start at 0 and productname at null.
 */
namespace Models.DtoModels
{
    public class ReserveItem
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
