/*
 * Adds six string properties to BaseReportQueryParameter, each with a private backing field and a
 * setter that stores the value and then calls RaisePropertyChanged with a string from k6kuwEerD94.
 * No setter validates, trims or compares its input, so assigning the same value again still
 * notifies. The date range and paging come unchanged from the base class.
 */
using System;

namespace Models.ReportCenterModels.ReportQueryModels
{
    public class CashRegisterDetailsReportQueryParameter : BaseReportQueryParameter
    {
        /// <summary>
        /// datetype starts from a looked-up string rather than empty, so a new instance already has
        /// a value before anything is assigned.
        /// </summary>
        private string m_datetype = CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(1803103475 ^ 1803102931);//时间类型

        public string datetype
        {
            get { return m_datetype; }
            set
            {
                m_datetype = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-197353176 >> 2 ^ -49337005));
            }
        }
        /// <summary>
        /// 支付方式
        /// </summary>
        private string m_payid = "";
        /// <summary>
        /// vipcond, payid and machno start as empty strings, but wxtrade and ordernumber start as
        /// null. Code reading these must handle both null and empty.
        /// </summary>
        private string m_vipcond = "";//消费会员条件选择
        public string vipcond
        {
            get { return m_vipcond; }
            set
            {
                m_vipcond = value;
                this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1039030253 ^ 537421237 ^ -488386062));
            }
        }
        //支付方式
        public string payid
        {
            get { return m_payid; }
            set { m_payid = value; this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1599944429 ^ 1010024133 ^ 2065255952)); }
        }
        /// <summary>
        /// 收银台机器号
        /// </summary>
        private string m_machno = "";

        public string machno
        {
            get { return m_machno; }
            set { m_machno = value; this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-33856139 << 2 ^ 1903674207)); }
        }

        /// <summary>
        /// 微信商户订单号
        /// </summary>
        private String _wxtrade;

        /// <summary>
        /// No initializer, so this reads null until set.
        /// </summary>
        public String wxtrade
        {
            get { return _wxtrade; }
            set
            {
                _wxtrade = value; this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-33856139 << 2 ^ 1899287999));
            }
        }
        /// <summary>
        /// 支付宝商户订单号
        /// </summary>
        private String _ordernumber;

        /// <summary>
        /// Like wxtrade, this is null on a new instance, unlike the empty-string fields above.
        /// </summary>
        public String ordernumber
        {
            get { return _ordernumber; }
            set { _ordernumber = value; this.RaisePropertyChanged(CashPayment.CashPaymentInterface.XHaJLAuymLdanANZwIYI.k6kuwEerD94(-1599944429 ^ 1010024133 ^ 2065256004)); }
        }
    }
}
