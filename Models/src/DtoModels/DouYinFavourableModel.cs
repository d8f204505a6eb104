/*
 * Holds one redeemed voucher. It records the voucher's code, name, type, original and deal prices,
 * purchase limit and usage scope, and keeps the selectable product groups in prolist. It also
 * holds the values tied to verification: a token, an order id, certificate codes, a payment amount
 * and input details. businesstypeName is worked out from businesstype on each read. The class
 * derives from NotificationObject, yet none of its setters raise a change notification, so changes
 * made after binding are not announced.
 */
namespace Models.DtoModels
{
    using System;
    using System.Collections.Generic;
    
    [Serializable]
    public class DouYinFavourableModel : NotificationObject
    {

        private string _code;
        private string _name;

        /// <summary>
        /// 优惠券的 Code
        /// </summary>
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _dytype;

        /// <summary>
        /// 券类型 1兑换券 3代金券
        /// </summary>
        public int dytype
        {
            get { return _dytype; }
            set { _dytype = value; }
        }

        /// <summary>
        /// productprice and dealprice are separate decimals, and nothing here keeps them consistent
        /// with each other.
        /// </summary>
        private decimal _productprice;

        /// <summary>
        /// 原价,不包含人民币符号(5-30,10-50,15-70,20-100)
        /// </summary>
        public decimal productprice
        {
            get { return _productprice; }
            set { _productprice = value; }
        }

        private string _usescope;

        /// <summary>
        /// 使用范围信息
        /// </summary>
        public string usescope
        {
            get { return _usescope; }
            set { _usescope = value; }
        }

        private int _itemlimit;

        /// <summary>
        /// 每次购买数量
        /// </summary>
        public int itemlimit
        {
            get { return _itemlimit; }
            set { _itemlimit = value; }
        }

        /// <summary>
        /// prolist is a public field rather than a property, and it stays null until a caller
        /// assigns a list.
        /// </summary>
        public List<DouYinProdInfoModel> prolist;

        private string _verify_token;

        public string verify_token
        {
            get { return _verify_token; }
            set { _verify_token = value; }
        }

        private string _order_id;

        public string order_id
        {
            get { return _order_id; }
            set { _order_id = value; }
        }

        /// <summary>
        /// certificates is an array that stays null by default, unlike the list in
        /// DouYinCertificateModel, which starts empty.
        /// </summary>
        private string[] _certificates;

        public string[] certificates
        {
            get { return _certificates; }
            set { _certificates = value; }
        }

        private int _onlinepayokflag;

        public int onlinepayokflag
        {
            get { return _onlinepayokflag; }
            set { _onlinepayokflag = value; }
        }

        private string _inputtext;

        public string inputtext
        {
            get { return _inputtext; }
            set { _inputtext = value; }
        }

        private int _inputtype;

        public int inputtype
        {
            get { return _inputtype; }
            set { _inputtype = value; }
        }

        private decimal _payamt;

        public decimal payamt
        {
            get { return _payamt; }
            set { _payamt = value; }
        }

        private int _count;

        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        private int _businesstype;

        public int businesstype
        {
            get { return _businesstype; }
            set { _businesstype = value; }
        }

        public virtual string businesstypeName
        {
            get
            {
                // Maps businesstype to a display label: 1 gives 影院商家, 3 gives 本地商家, and any other
                // value, such as the default 0 or 2, gives 未知. There is no setter and no
                // notification, so a bound label does not refresh when businesstype changes.
                switch (businesstype)
                {
                    case 1 :
                        return "影院商家";
                    case 3:
                        return "本地商家";
                    default:
                        return "未知";
                }
            }
        }

        private decimal _dealprice;
        public decimal dealprice
        {
            get { return _dealprice; }
            set { _dealprice = value; }
        }
    }
}
