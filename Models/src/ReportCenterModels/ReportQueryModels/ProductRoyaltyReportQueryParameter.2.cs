/*
 * Adds three string filters to BaseReportQueryParameter. Each starts as an empty string and raises
 * RaisePropertyChanged with a looked-up key from its setter. Nothing here checks values, so any
 * text, including null, is stored as given.
 */
namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductRoyaltyReportQueryParameter : BaseReportQueryParameter
    {
        private string m_salesid = "";
        /// <summary>
        /// Always notifies on assignment, even when the new value equals the old one.
        /// </summary>
        public string salesid
        {
            get { return m_salesid; }
            set
            {
                m_salesid = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(691509907 ^ 691510485));
            }
        }
        private string m_productname = "";
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1599944429 ^ 1010024133 ^ 2065255968));
            }
        }
        private string m_typeid = "";
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-642666602 >> 3 ^ -166793781));
            }
        }
    }
}
