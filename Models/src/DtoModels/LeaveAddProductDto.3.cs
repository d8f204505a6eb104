/*
 * Holds one product line with a quantity edited as text, where setting displayQty also updates the
 * numeric qty.
 */
namespace Models.DtoModels
{
    public class LeaveAddProductDto : BaseModel
    {
        public string productid { get; set; }
        public string productname { get; set; }
        public string typename { get; set; }
        public string unit { get; set; }
        public string specid { get; set; }
        public string specname { get; set; }
        public int qty { get; set; }
        public string displayQty
        {
            get { return _displayQty; }
            set {
                _displayQty = value;
                int iqty = 0;
                // Text that isn't a whole number, such as "2.5" or "", is still stored and
                // announced, but qty keeps its previous value; qty itself raises no change
                // notification.
                if(int.TryParse(value, out iqty))
                {
                    qty = iqty;
                }               
                RaisePropertyChanged("displayQty"); }
        }
        private string _displayQty { get; set; }
    }
}
