/*
 * Holds a product being added to an order, with a quantity typed as text. Setting displayQty
 * parses the text and copies it into qty only when parsing succeeds.
 */
namespace Models.DtoModels {
    public class LeaveAddProductDto : BaseModel {
        private string _displayQty;

        public string productid { get; set; }
        public string productname { get; set; }
        public string typename { get; set; }
        public string unit { get; set; }
        public string specid { get; set; }
        public string specname { get; set; }
        public decimal qty { get; set; }
        public string displayQty { 
            get => _displayQty; 
            set {
                _displayQty = value;
                decimal _tempQty = 0m;
                // For example, "2.5" sets qty to 2.5. For "abc" the parse fails and qty keeps its
                // previous value, while the text is still stored and notified. Parsing follows the
                // current culture. Setting qty directly does not update displayQty.
                if (decimal.TryParse(value, out _tempQty)) {
                    qty = _tempQty;
                }
                RaisePropertyChanged("displayQty");
            }
        }
    }
}
