/*
 * Holds the till's shortcut key assignments, one string property per action, each tagged with a
 * Name attribute carrying its label. Only three actions start with a key (F2, F3 and F4); the rest
 * start empty. Every setter stores the value, then raises a change notification through
 * NotificationObject, passing the property name as a literal string. The class checks neither that
 * a value is a real key name nor that two actions use different keys.
 */
using Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// POS系统快捷键管理
    /// </summary>
    public class t_bi_posshortcutkeyDto : NotificationObject
    {
        /// <summary>
        /// Starts as "F3", so a new object already maps this action to a key without any setter
        /// call.
        /// </summary>
        private string _keySpecificationPractice = "F3"; /// <summary>
                                                         /// 展示规格做法
                                                         /// </summary>
        [Name("规格做法")]
        public string KeySpecificationPractice
        {
            // Returns the stored text as is; neither getter nor setter normalises case or spacing,
            // so "f3" and "F3" remain different values.
            get { return _keySpecificationPractice; }
            set {
                // The field is written before the notification, so a listener that reads the
                // property in its handler sees the new key.
                _keySpecificationPractice = value;
                // The string must match the property name exactly; if the property is renamed and
                // this literal is not, listeners that match on the name miss the change.
                RaisePropertyChanged("KeySpecificationPractice");
            }
        }

        /// <summary>
        /// F4 is one of only three preset keys in this class; every other action begins unassigned.
        /// </summary>
        private string _keyDProductDiscount = "F4"; /// <summary>
                                                    /// 菜品打折快捷键
                                                    /// </summary>
        [Name("菜品打折")]
        public string KeyDProductDiscount
        {
            get { return _keyDProductDiscount; }
            // Like every setter here, it notifies on each assignment, even when the value is
            // unchanged.
            set
            {
                _keyDProductDiscount = value;
                RaisePropertyChanged("KeyDProductDiscount");
            }
        }
        /// <summary>
        /// Starts as an empty string, not null, until a value is set.
        /// </summary>
        private string _keyProdutPrice = ""; /// <summary>
                                        /// 菜品价格快捷键
                                        /// </summary>
        [Name("菜品价格")]
        public string KeyProdutPrice
        {
            get { return _keyProdutPrice; }
            set
            {
                _keyProdutPrice = value;
                RaisePropertyChanged("KeyProdutPrice");
            }
        }
        /// <summary>
        /// Per-item return; the whole-table return is the separate KeyAllTableReturn, and setting
        /// one leaves the other unchanged.
        /// </summary>
        private string _keyRetrunProduct = ""; /// <summary>
                                          /// 退菜快捷键
                                          /// </summary>
        [Name("退菜")]
        public string KeyRetrunProduct
        {
            get { return _keyRetrunProduct; }
            set
            {
                _keyRetrunProduct = value;
                RaisePropertyChanged("KeyRetrunProduct");
            }
        }
        private string _keyProductGift = ""; /// <summary>
                                        /// 赠送快捷键
                                        /// </summary>
        [Name("赠送")]
        public string KeyProductGift
        {
            get { return _keyProductGift; }
            set
            {
                _keyProductGift = value;
                RaisePropertyChanged("KeyProductGift");
            }
        }
        /// <summary>
        /// Per-item serve; KeyAllTableServeVegetables holds its own value for the whole-table form.
        /// </summary>
        private string _keyProductServe = ""; /// <summary>
                                         /// 起菜快捷键
                                         /// </summary>
        [Name("起菜")]
        public string KeyProductServe
        {
            get { return _keyProductServe; }
            set
            {
                _keyProductServe = value;
                RaisePropertyChanged("KeyProductServe");
            }
        }
        /// <summary>
        /// Per-item hang-up, kept apart from KeyAllTableHangUp, so the two actions can use
        /// different keys.
        /// </summary>
        private string _keyProductHangUp = ""; /// <summary>
                                          /// 挂单快捷键
                                          /// </summary>
        [Name("挂起")]
        public string KeyProductHangUp
        {
            get { return _keyProductHangUp; }
            set
            {
                _keyProductHangUp = value;
                RaisePropertyChanged("KeyProductHangUp");
            }
        }
        private string _keyProductHastenVegetables = ""; /// <summary>
                                                    /// 催菜快捷键
                                                    /// </summary>
        [Name("催菜")]
        public string KeyProductHastenVegetables
        {
            get { return _keyProductHastenVegetables; }
            set
            {
                _keyProductHastenVegetables = value;
                RaisePropertyChanged("KeyProductHastenVegetables");
            }
        }
        /// <summary>
        /// Nothing stops this key from holding the same text as another action; for example,
        /// KeyProductDelete and KeyQty could both be "F5". Which action then responds is up to the
        /// code that looks the keys up.
        /// </summary>
        private string _keyProductDelete = ""; /// <summary>
                                          /// 删除快捷键
                                          /// </summary>
        [Name("删除")]
        public string KeyProductDelete
        {
            get { return _keyProductDelete; }
            set
            {
                _keyProductDelete = value;
                RaisePropertyChanged("KeyProductDelete");
            }
        }
        /// <summary>
        /// Placing an order and placing an order and paying are stored separately, so each can be
        /// given its own key.
        /// </summary>
        private string _keyProductOrder = ""; /// <summary>
                                         /// 下单快捷键
                                         /// </summary>
        [Name("下单")]
        public string KeyProductOrder
        {
            get { return _keyProductOrder; }
            set
            {
                _keyProductOrder = value;
                RaisePropertyChanged("KeyProductOrder");
            }
        }
        private string _keyProductOrderPay = ""; /// <summary>
                                            /// 下单快捷结账键
                                            /// </summary>
        [Name("下单并结账")]
        public string KeyProductOrderPay
        {
            get { return _keyProductOrderPay; }
            set
            {
                _keyProductOrderPay = value;
                RaisePropertyChanged("KeyProductOrderPay");
            }
        }
        /// <summary>
        /// Whole-bill discount, distinct from the per-item KeyDProductDiscount that defaults to F4;
        /// this one starts empty.
        /// </summary>
        private string _keyProductAllDiscount = ""; /// <summary>
                                               /// 整单折扣快捷键
                                               /// </summary>
        [Name("整单折扣")]
        public string KeyProductAllDiscount
        {
            get { return _keyProductAllDiscount; }
            set
            {
                _keyProductAllDiscount = value;
                RaisePropertyChanged("KeyProductAllDiscount");
            }
        }
        /// <summary>
        /// The whole-table properties follow the same store-then-notify pattern as the per-item
        /// ones, with their own literal names in RaisePropertyChanged.
        /// </summary>
        private string _keyAllTableHangUp = ""; /// <summary>
                                           /// 整桌挂起快捷键
                                           /// </summary>
        [Name("整桌挂起")]
        public string KeyAllTableHangUp
        {
            get { return _keyAllTableHangUp; }
            set
            {
                _keyAllTableHangUp = value;
                RaisePropertyChanged("KeyAllTableHangUp");
            }
        }
        private string _keyAllTableServeVegetables = ""; /// <summary>
                                                    /// 整桌起菜
                                                    /// </summary>
        [Name("整桌起菜")]
        public string KeyAllTableServeVegetables
        {
            get { return _keyAllTableServeVegetables; }
            set
            {
                _keyAllTableServeVegetables = value;
                RaisePropertyChanged("KeyAllTableServeVegetables");
            }
        }
        private string _keyAllTableReturn = ""; /// <summary>
                                           /// 整桌退菜快捷键
                                           /// </summary>
        [Name("整桌退菜")]
        public string KeyAllTableReturn
        {
            get { return _keyAllTableReturn; }
            set
            {
                _keyAllTableReturn = value;
                RaisePropertyChanged("KeyAllTableReturn");
            }
        }
        /// <summary>
        /// Same pattern as KeyProductHastenVegetables, but a separate value for the whole-table
        /// case.
        /// </summary>
        private string _keyAllTableHastenVegetables = ""; /// <summary>
                                                     /// 整桌催菜快捷键
                                                     /// </summary>
        [Name("整桌催菜")]
        public string KeyAllTableHastenVegetables
        {
            get { return _keyAllTableHastenVegetables; }
            set
            {
                _keyAllTableHastenVegetables = value;
                RaisePropertyChanged("KeyAllTableHastenVegetables");
            }
        }
        /// <summary>
        /// Third preset key, F2. With F3 and F4 above, a new object has exactly three assigned
        /// actions, all on different keys.
        /// </summary>
        private string _keyDPreratting = "F2"; /// <summary>
                                               /// 预打
                                               /// </summary>
        [Name("预打")]
        public string KeyDPreratting
        {
            get { return _keyDPreratting; }
            set
            {
                _keyDPreratting = value;
                RaisePropertyChanged("KeyDPreratting");
            }
        }
        /// <summary>
        /// Any text is accepted here, so "Ctrl+Q" is stored the same way as "F6"; turning the value
        /// into a real key press is left to the code that reads it.
        /// </summary>
        private string _keyQty = ""; /// <summary>
                                /// 数量
                                /// </summary>
        [Name("数量")]
        public string KeyQty
        {
            get { return _keyQty; }
            set
            {
                _keyQty = value;
                RaisePropertyChanged("KeyQty");
            }
        }
    }
}
