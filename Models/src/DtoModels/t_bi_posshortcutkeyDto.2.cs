/*
 * Holds the text of the shortcut key assigned to each ordering action at the point of sale, such
 * as returning a dish, holding or serving the whole table, or placing an order and paying. Every
 * property is a string tagged with a Name attribute whose text matches its summary. Every setter
 * stores the value and then raises a property-changed notification so bound views refresh. No
 * check stops two actions from sharing a key or a key from being left empty.
 */
using Models.Attributes;

namespace Models.DtoModels
{
    public class t_bi_posshortcutkeyDto : NotificationObject
    {
        /// <summary>
        /// 规格做法
        /// </summary>
        [Name("规格做法")]
        public string KeySpecificationPractice
        {
            // The field is assigned before RaisePropertyChanged, so handlers read the new value.
            // The notification fires on every set, even when the value is unchanged.
            set { _keySpecificationPractice = value; RaisePropertyChanged("KeySpecificationPractice"); }
            get { return _keySpecificationPractice; }
        }
        /// <summary>
        /// 菜品打折
        /// </summary>
        [Name("菜品打折")]
        public string KeyDProductDiscount
        {
            // This is the per-dish discount; the whole-order discount has its own property,
            // KeyProductAllDiscount.
            set { _keyDProductDiscount = value; RaisePropertyChanged("KeyDProductDiscount"); }
            get { return _keyDProductDiscount; }
        }
        /// <summary>
        /// 菜品价格
        /// </summary>
        [Name("菜品价格")]
        public string KeyProdutPrice
        {
            // The literal passed to RaisePropertyChanged repeats the property name exactly,
            // spelling included. Renaming the property without changing the literal leaves bound
            // views unnotified.
            set { _keyProdutPrice = value; RaisePropertyChanged("KeyProdutPrice"); }
            get { return _keyProdutPrice; }
        }
        /// <summary>
        /// 退菜
        /// </summary>
        [Name("退菜")]
        public string KeyRetrunProduct
        {
            set { _keyRetrunProduct = value; RaisePropertyChanged("KeyRetrunProduct"); }
            get { return _keyRetrunProduct; }
        }
        /// <summary>
        /// 赠送 
        /// </summary>
        [Name("赠送")]
        public string KeyProductGift
        {
            set { _keyProductGift = value; RaisePropertyChanged("KeyProductGift"); }
            get { return _keyProductGift; }
        }
        /// <summary>
        /// 起菜
        /// </summary>
        [Name("起菜")]
        public string KeyProductServe
        {
            set { _keyProductServe = value; RaisePropertyChanged("KeyProductServe"); }
            get { return _keyProductServe; }
        }
        /// <summary>
        /// 挂起
        /// </summary>
        [Name("挂起")]
        public string KeyProductHangUp
        {
            set { _keyProductHangUp = value; RaisePropertyChanged("KeyProductHangUp"); }
            get { return _keyProductHangUp; }
        }
        /// <summary>
        /// 催菜
        /// </summary>
        [Name("催菜")]
        public string KeyProductHastenVegetables
        {
            set { _keyProductHastenVegetables = value; RaisePropertyChanged("KeyProductHastenVegetables"); }
            get { return _keyProductHastenVegetables; }
        }
        /// <summary>
        /// 删除
        /// </summary>
        [Name("删除")]
        public string KeyProductDelete
        {
            set { _keyProductDelete = value; RaisePropertyChanged("KeyProductDelete"); }
            get { return _keyProductDelete; }
        }
        /// <summary>
        /// 下单
        /// </summary>
        [Name("下单")]
        public string KeyProductOrder
        {
            set { _keyProductOrder = value; RaisePropertyChanged("KeyProductOrder"); }
            get { return _keyProductOrder; }
        }
        /// <summary>
        /// 下单并结账
        /// </summary>
        [Name("下单并结账")]
        public string KeyProductOrderPay
        {
            // Kept separate from KeyProductOrder, so placing an order and placing an order with
            // payment can have different keys.
            set { _keyProductOrderPay = value; RaisePropertyChanged("KeyProductOrderPay"); }
            get { return _keyProductOrderPay; }
        }
        /// <summary>
        /// 整单折扣
        /// </summary>
        [Name("整单折扣")]
        public string KeyProductAllDiscount
        {
            set { _keyProductAllDiscount = value; RaisePropertyChanged("KeyProductAllDiscount"); }
            get { return _keyProductAllDiscount; }
        }
        /// <summary>
        /// 整桌挂起
        /// </summary>
        [Name("整桌挂起")]
        public string KeyAllTableHangUp
        {
            // The whole-table actions from here down have their own properties, separate from the
            // single-dish actions above, so each can be bound to a different key.
            set { _keyAllTableHangUp = value; RaisePropertyChanged("KeyAllTableHangUp"); }
            get { return _keyAllTableHangUp; }
        }
        /// <summary>
        /// 整桌起菜
        /// </summary>
        [Name("整桌起菜")]
        public string KeyAllTableServeVegetables
        {
            set { _keyAllTableServeVegetables = value; RaisePropertyChanged("KeyAllTableServeVegetables"); }
            get { return _keyAllTableServeVegetables; }
        }
        /// <summary>
        /// 整桌退菜
        /// </summary>
        [Name("整桌退菜")]
        public string KeyAllTableReturn
        {
            set { _keyAllTableReturn = value; RaisePropertyChanged("KeyAllTableReturn"); }
            get { return _keyAllTableReturn; }
        }
        /// <summary>
        /// 整桌催菜
        /// </summary>
        [Name("整桌催菜")]
        public string KeyAllTableHastenVegetables
        {
            set { _keyAllTableHastenVegetables = value; RaisePropertyChanged("KeyAllTableHastenVegetables"); }
            get { return _keyAllTableHastenVegetables; }
        }
        //预打
        [Name("预打")]
        public string KeyDPreratting
        {
            // Its label comes only from the Name attribute and the line comment, since it has no
            // summary block.
            set { _keyDPreratting = value; RaisePropertyChanged("KeyDPreratting"); }
            get { return _keyDPreratting; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        [Name("数量")]
        public string KeyQty
        {
            // Like the others, the stored key text is returned unchanged; nothing here turns it
            // into a key code.
            set { _keyQty = value; RaisePropertyChanged("KeyQty"); }
            get { return _keyQty; }
        }
        /// <summary>
        /// All key fields start as empty strings, so an unconfigured action reads as empty rather
        /// than null until a value is set.
        /// </summary>
        private string _keySpecificationPractice = "";
        private string _keyDProductDiscount = "";
        private string _keyProdutPrice = "";
        private string _keyRetrunProduct = "";
        private string _keyProductGift = "";
        private string _keyProductServe = "";
        private string _keyProductHangUp = "";
        private string _keyProductHastenVegetables = "";
        private string _keyProductDelete = "";
        private string _keyProductOrder = "";
        private string _keyProductOrderPay = "";
        private string _keyProductAllDiscount = "";
        private string _keyAllTableHangUp = "";
        private string _keyAllTableServeVegetables = "";
        private string _keyAllTableReturn = "";
        private string _keyAllTableHastenVegetables = "";
        private string _keyDPreratting = "";
        private string _keyQty = "";

    }
}
