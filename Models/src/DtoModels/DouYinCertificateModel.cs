/*
 * Pairs an order id with its voucher codes. The list starts empty, so codes can be added right
 * away, but assigning null through the setter replaces it.
 */
namespace Models.DtoModels
{
    using System.Collections.Generic;

    public class DouYinCertificateModel
    {
        private string _order_id;

        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id
        {
            get { return _order_id; }
            set { _order_id = value; }
        }

        private List<string> _certificates = new List<string>();

        /// <summary>
        /// 券码
        /// </summary>
        public List<string> certificates
        {
            get { return _certificates; }
            set { _certificates = value; }
        }
    }
}
