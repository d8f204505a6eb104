/*
 * One product line on a suspended order. displayQty holds the quantity text as typed and copies it
 * into qty whenever it parses as a decimal. Only rkflag, displayQty and DirectsaleflagIsEnable
 * raise change notifications.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// 挂起单商品
    /// </summary>
    public class LeaveAddProductDto : BaseModel
    {
        /// <summary>
        /// 商品ID
        /// </summary>
        private string _productid;

        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        private string _productname;

        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }
        /// <summary>
        /// 商品类型名称
        /// </summary>
        private string _typename;

        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }
        /// <summary>
        /// 商品单位
        /// </summary>
        private string _unit;

        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// 商品规格ID
        /// </summary>
        private string _specid;

        public string specid
        {
            get { return _specid; }
            set { _specid = value; }
        }
        /// <summary>
        /// 商品规格名称
        /// </summary>
        private string _specname;

        public string specname
        {
            get { return _specname; }
            set { _specname = value; }
        }
        /// <summary>
        /// 商品数量
        /// </summary>
        private decimal _qty;

        /// <summary>
        /// Setting qty directly neither updates displayQty nor raises a notification, so the two
        /// can drift apart.
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }
        /// <summary>
        /// 是否称重商品 0否 1是
        /// </summary>
        private string _rkflag = "0";

        /// <summary>
        /// rkflag holds "0" or "1" as text and defaults to "0".
        /// </summary>
        public string rkflag
        {
            get { return _rkflag; }
            set
            {
                _rkflag = value;
                RaisePropertyChanged("rkflag");
            }
        }

        private string _displayQty;
        public string displayQty
        {
            get
            {
                return _displayQty;
            }
            set
            {
                // The text is stored even when it is not a number. For example, "2.5" sets qty to
                // 2.5, while "abc" leaves qty at its previous value. Parsing uses the current
                // culture's number format.
                _displayQty = value;
                // This local shares the field's name, but the field is changed only through the
                // qty setter below.
                decimal _qty;
                if (decimal.TryParse(value, out _qty))
                {
                    this.qty = _qty;
                }
                RaisePropertyChanged("displayQty");
            }
        }

        private bool _directsaleflagIsEnable;

        public bool DirectsaleflagIsEnable
        {
            get { return _directsaleflagIsEnable; }
            // DirectsaleflagIsEnable is announced on every set, like rkflag and displayQty, even
            // when the value is unchanged.
            set { _directsaleflagIsEnable = value; RaisePropertyChanged("DirectsaleflagIsEnable"); }
        }
    }
}
