/*
 * Adds three string filters to BaseReportQueryParameter. datetype starts from a looked-up string
 * and productname and typeid start empty. Each setter stores the value and calls
 * RaisePropertyChanged with a string from k6kuwEerD94.
 */
namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductSaleStatisticsReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// Uses yet another key for its starting value than the other report parameter classes.
        /// </summary>
        private string m_datetype = CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(691509907 ^ 691508959);
        public string datetype
        {
            get { return m_datetype; }
            set
            {
                m_datetype = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-32378505 << 2 ^ 593754701));
            }
        }
        private string m_productname = "";
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1688238034 ^ 1688237570));
            }
        }
        private string m_typeid = "";
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-2132045262 ^ -2132046696));
            }
        }
    }
}
