/*
 * Holds the POS shortcut key settings, one string property per action. Each property starts from a
 * field-initialized default and carries an Attributes.Name label, separate from its property name.
 * Each setter stores the value and raises RaisePropertyChanged with the property's own name. The
 * class derives from NotificationObject rather than BaseModel, unlike the other models shown.
 */
namespace Models.DtoModels
{
    public class t_bi_posshortcutkeyDto : NotificationObject
    {
        /// <summary>
        /// Setters accept any string unchanged, with no check of format or of clashes with another
        /// key, so two actions can end up holding the same value.
        /// </summary>
        private string _KeySpecificationPractice = "规格做法/insert";
        /// <summary>
        /// The label is attribute metadata only. The value read and written at runtime is the
        /// property's string.
        /// </summary>
        [Attributes.Name("规格做法")]
        public string KeySpecificationPractice { get { return _KeySpecificationPractice; } set { _KeySpecificationPractice = value; RaisePropertyChanged("KeySpecificationPractice"); } }

        /// <summary>
        ///菜品折扣
        /// </summary>
        private string _KeyDProductDiscount = "/Discount";
        [Attributes.Name("菜品打折")]
        public string KeyDProductDiscount { get { return _KeyDProductDiscount; } set { _KeyDProductDiscount = value; RaisePropertyChanged("KeyDProductDiscount"); } }


        /// <summary>
        /// Every property below repeats the same pattern: private field with a default, Name label,
        /// then a getter and setter that notifies.
        /// </summary>
        private string _KeyProdutPrice = "/%";
        [Attributes.Name("菜品价格")]
        public string KeyProdutPrice { get { return _KeyProdutPrice; } set { _KeyProdutPrice = value; RaisePropertyChanged("KeyProdutPrice"); } }
        /// <summary>
        /// 退菜
        /// </summary>
        private string _KeyRetrunProduct = "/Return";
        /// <summary>
        /// The string passed to RaisePropertyChanged must stay spelled exactly as the property
        /// name, including its existing spelling, or bound listeners miss the change.
        /// </summary>
        [Attributes.Name("退菜")]
        public string KeyRetrunProduct { get { return _KeyRetrunProduct; } set { _KeyRetrunProduct = value; RaisePropertyChanged("KeyRetrunProduct"); } }
        /// <summary>
        /// 菜品赠送
        /// </summary>
        private string _KeyProductGift = "Gift";
        [Attributes.Name("赠送")]
        public string KeyProductGift { get { return _KeyProductGift; } set { _KeyProductGift = value; RaisePropertyChanged("KeyProductGift"); } }
        /// <summary>
        /// 起菜
        /// </summary>
        private string _KeyProductServe = "/Serve";
        [Attributes.Name("起菜")]
        public string KeyProductServe { get { return _KeyProductServe; } set { _KeyProductServe = value; RaisePropertyChanged("KeyProductServe"); } }
        /// <summary>
        /// 菜品挂起
        /// </summary>
        private string _KeyProductHangUp = "/Hang";
        [Attributes.Name("挂起")]
        public string KeyProductHangUp { get { return _KeyProductHangUp; } set { _KeyProductHangUp = value; RaisePropertyChanged("KeyProductHangUp"); } }

        private string _KeyProductHastenVegetables = "/Hasten";
        [Attributes.Name("催菜")]
        public string KeyProductHastenVegetables { get { return _KeyProductHastenVegetables; } set { _KeyProductHastenVegetables = value; RaisePropertyChanged("KeyProductHastenVegetables"); } }

        /// <summary>
        /// 购物车里删除菜品
        /// </summary>
        private string _KeyProductDelete = "Delet";
        /// <summary>
        /// Defaults are not uniform in form: some begin with "/" and some do not. Code comparing
        /// them must treat each value as the full literal string.
        /// </summary>
        [Attributes.Name("删除")]
        public string KeyProductDelete { get { return _KeyProductDelete; } set { _KeyProductDelete = value; RaisePropertyChanged("KeyProductDelete"); } }

        /// <summary>
        /// 下单按钮快捷键
        /// </summary>
        private string _KeyProductOrder = "/Order";
        [Attributes.Name("下单")]
        public string KeyProductOrder { get { return _KeyProductOrder; } set { _KeyProductOrder = value; RaisePropertyChanged("KeyProductOrder"); } }

        /// <summary>
        /// 下单并结账
        /// </summary>
        private string _KeyProductOrderPay = "/Pay";
        [Attributes.Name("下单并结账")]
        public string KeyProductOrderPay { get { return _KeyProductOrderPay; } set { _KeyProductOrderPay = value; RaisePropertyChanged("KeyProductOrderPay"); } }

        /// <summary>
        /// From here on, the order-wide and table-wide actions get their own keys, distinct from
        /// the single-item keys above.
        /// </summary>
        private string _KeyProductAllDiscount = "/Dis";
        [Attributes.Name("整单折扣")]
        public string KeyProductAllDiscount { get { return _KeyProductAllDiscount; } set { _KeyProductAllDiscount = value; RaisePropertyChanged("KeyProductAllDiscount"); } }

        private string _KeyAllTableHangUp = "/TabHang";
        [Attributes.Name("整桌挂起")]
        public string KeyAllTableHangUp { get { return _KeyAllTableHangUp; } set { _KeyAllTableHangUp = value; RaisePropertyChanged("KeyAllTableHangUp"); } }

        /// <summary>
        /// 整桌起菜
        /// </summary>
        private string _KeyAllTableServeVegetables = "TabServe";
        /// <summary>
        /// Default "TabServe" has no leading slash, unlike the neighbouring table keys.
        /// </summary>
        [Attributes.Name("整桌起菜")]
        public string KeyAllTableServeVegetables { get { return _KeyAllTableServeVegetables; } set { _KeyAllTableServeVegetables = value; RaisePropertyChanged("KeyAllTableServeVegetables"); } }
        /// <summary>
        /// 整桌退菜
        /// </summary>
        private string _KeyAllTableReturn = "/TabReturn";
        [Attributes.Name("整桌退菜")]
        public string KeyAllTableReturn { get { return _KeyAllTableReturn; } set { _KeyAllTableReturn = value; RaisePropertyChanged("KeyAllTableReturn"); } }
        /// <summary>
        /// 整桌催菜
        /// </summary>
        private string _KeyAllTableHastenVegetables = "Table Hsuten";
        /// <summary>
        /// The default contains a space, so code that splits or trims key strings would alter it.
        /// </summary>
        [Attributes.Name("整桌催菜")]
        public string KeyAllTableHastenVegetables { get { return _KeyAllTableHastenVegetables; } set { _KeyAllTableHastenVegetables = value; RaisePropertyChanged("KeyAllTableHastenVegetables"); } }


        private string _KeyDPreratting = "/Prat";
        [Attributes.Name("预打")]
        public string KeyDPreratting { get { return _KeyDPreratting; } set { _KeyDPreratting = value; RaisePropertyChanged("KeyDPreratting"); } }

        /// <summary>
        /// 数量
        /// </summary>
        private string _KeyQty = "/ Qty";

        /// <summary>
        /// The default "/ Qty" also contains a space after the slash, and it is kept as written.
        /// </summary>
        [Attributes.Name("数量")]
        public string KeyQty { get { return _KeyQty; } set { _KeyQty = value; RaisePropertyChanged("KeyQty"); } }
    }
}
