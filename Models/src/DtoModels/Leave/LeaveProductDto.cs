/*
 * Plain line record for one product on a hospitality bill, holding a product id and spec id,
 * several decimal quantities and a flag. It derives from no notifying base, so a bound view is not
 * told when any property changes.
 */
namespace Models.DtoModels.Leave
{
    public class LeaveProductDto
    {

        /// <summary>
        /// 对应数据表：PROMOTELEAVEITEM 
        /// </summary>
        private string _productid;
        public string productid
        {
            get { return _productid; }
            set
            {
                _productid = value;
            }
        }

        /// <summary>
        /// 对应数据表：PROMOTELEAVEITEM 
        /// </summary>
        private decimal _qty;
        /// <summary>
        /// Quantities are decimal, so fractional amounts pass through unrounded. qty, orderqty and
        /// decqty all default to 0, and nothing here checks them or relates them to each other.
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
            }
        }

        /// <summary>
        /// 对应数据表：PROMOTELEAVEITEM 
        /// </summary>
        private string _specid;
        public string specid
        {
            get { return _specid; }
            set
            {
                _specid = value;
            }
        }

        /// <summary>
        /// 对应数据表：PROMOTELEAVEITEM 
        /// </summary>
        private decimal _orderqty;
        public decimal orderqty
        {
            get { return _orderqty; }
            set
            {
                _orderqty = value;
            }
        }

        /// <summary>
        /// 对应数据表：PROMOTELEAVEITEM 
        /// </summary>
        private decimal _decqty;
        public decimal decqty
        {
            get { return _decqty; }
            set
            {
                _decqty = value;
            }
        }

        /// <summary>
        /// 对应数据表：PROMOTELEAVEITEM 
        /// </summary>
        private string _rkflag;
        /// <summary>
        /// Left null until assigned, and any string is accepted.
        /// </summary>
        public string rkflag
        {
            get { return _rkflag; }
            set
            {
                _rkflag = value;
            }
        }

    }
}
