/*
 * Holds one per-type line of Sumdata.protypelist: rramt and qty start at 0 and typename stays null
 * until set, all stored without checks.
 */
namespace Models.DtoModels
{
    public class ProtypelistItem
    {
        private decimal _rramt;
        private decimal _qty;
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
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
    }
}
