/*
 * Holds one stored product with its total amount and the amount already taken out, plus a take-out
 * amount that the screen edits as text. Setting qty fills that text with the remaining amount (qty
 * minus decqty). Editing the text caps the typed value at the remaining amount.
 */
namespace Models.DtoModels.Leave
{
    public class LeaveProduct : NotificationObject
    {
        public string unit { get; set; }
        public string productid { get; set; }
        public string size { get; set; }
        /// <summary>
        /// Read by the qty setter, so it should be set before qty or the text will show the wrong
        /// remaining amount.
        /// </summary>
        public decimal decqty { get; set; }

        private decimal _qty;
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                displayqty1 = (value - decqty).ToString();
                displayqty = value - decqty;
                this.RaisePropertyChanged("Displayqty");
            }
        }

        public decimal displayqty { get; set; }

        private string displayqty1 = "";

        public string Displayqty
        {
            get { return displayqty1; }
            // If the text parses and is at most the remaining amount, it is kept. If it is larger,
            // it is cut back: with qty 10 and decqty 3, typing "8" gives "7". Text that does not
            // parse stays as typed, and displayqty keeps its old value.
            set
            {
                displayqty1 = value;
                decimal qty1;
                if (decimal.TryParse(value, out qty1))
                {
                    if (qty1 <= qty - decqty)
                        displayqty = qty1;
                    else
                    {
                        displayqty1 = (qty - decqty).ToString();
                        displayqty = qty - decqty;
                        this.RaisePropertyChanged("Displayqty");
                    }
                }
                this.RaisePropertyChanged("displayqty");
            }
        }
        public string productname { get; set; }
        private bool _IsSelected;

        public bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.RaisePropertyChanged("IsSelected"); } }
    }
}
