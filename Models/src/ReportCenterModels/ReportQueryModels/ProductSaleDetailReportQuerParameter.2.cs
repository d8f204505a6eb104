/*
 * Adds five string filters to BaseReportQueryParameter, each with a setter that stores the value
 * and raises RaisePropertyChanged with a string from k6kuwEerD94. datetype starts from a looked-up
 * string; the other four start empty. The base constructor's whole-day range and default paging
 * still apply.
 */
namespace Models.ReportCenterModels.ReportQueryModels
{
    public class ProductSaleDetailReportQuerParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// Its initial value is looked up with a different key from the one
        /// CashRegisterDetailsReportQueryParameter uses, so the two classes can start with
        /// different datetype values.
        /// </summary>
        private string m_datetype = CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(691509907 ^ 691510629);
        public string datetype
        {
            get { return m_datetype; }
            set
            {
                m_datetype = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1599944429 ^ 1010024133 ^ 2065256062));
            }
        }
        private string m_typeid = "";
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-32378505 << 2 ^ 593755448));
            }
        }
        private string m_productname = "";
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-32378505 << 2 ^ 593754828));
            }
        }
        private string m_salesid = "";
        public string salesid
        {
            get { return m_salesid; }
            set
            {
                m_salesid = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1366996901 ^ 688209329 ^ 701990524));
            }
        }
        /// <summary>
        /// tablename starts empty and, like the other filters here, is stored without checks.
        /// </summary>
        private string m_tablename = "";
        public string tablename
        {
            get { return m_tablename; }
            set
            {
                m_tablename = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-2008630336 ^ 2008629373));
            }
        }
    }
}
