/*
 * Holds a titled pair of decimal totals for a report summary, with a default title; each setter
 * stores the value and raises a change notification so bound totals refresh.
 */
namespace Models.ReportModels
{
    public class SummaryModel : NotificationObject
    {
        private string _Title = "统计";
        public string Title
        {
            get
            { return _Title; }
            set
            {
                _Title = value;
                RaisePropertyChanged(() => Title);
            }
        }
        /// <summary>
        /// The lower-case names are what bindings must use; the totals start at zero until
        /// assigned.
        /// </summary>
        private decimal _totalQty;
        public decimal totalQty
        {
            get
            { return _totalQty; }
            set
            {
                _totalQty = value;
                RaisePropertyChanged(() => totalQty);
            }
        }
        private decimal _totalInputQty;
        public decimal totalInputQty
        {
            get
            { return _totalInputQty; }
            set
            {
                _totalInputQty = value;
                RaisePropertyChanged(() => totalInputQty);
            }
        }
    }
}
