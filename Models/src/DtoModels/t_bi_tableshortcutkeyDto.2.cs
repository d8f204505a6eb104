/*
 * Holds the shortcut keys for table operations in the point-of-sale client. Each key is stored as
 * a key-name string with a function-key default. Every property pairs a backing field with a
 * setter that stores the new value and then raises a change notice under the property's name, so
 * bound views update. The notice fires on every assignment, even when the value is unchanged. Each
 * property also carries a Name attribute whose text matches the label in its field's summary. The
 * class derives from NotificationObject, while the other setting types here derive from BaseModel.
 */
using Models.Attributes;

namespace Models.DtoModels
{
    /// <summary>
    ///桌台快捷键 实体

    /// </summary>
    public class t_bi_tableshortcutkeyDto: NotificationObject
    {
        /// <summary>
        ///点菜 
        /// </summary>
        private string _KeyOrderDishes = "F2";
        /// <summary>
        /// The value is plain text such as "F2". The setter accepts any string, including null or
        /// empty, and does not check that it names a real key.
        /// </summary>
        [Name("点菜")]
        public string KeyOrderDishes
        {
            get { return _KeyOrderDishes; }
            set { _KeyOrderDishes = value; RaisePropertyChanged("KeyOrderDishes"); }
        }
        /// <summary>
        ///多台点菜 
        /// </summary>
        private string _KeyMultipleOrderDishes = "F3";
        [Name("多台点菜")]
        public string KeyMultipleOrderDishes
        {
            get { return _KeyMultipleOrderDishes; }
            set { _KeyMultipleOrderDishes = value; RaisePropertyChanged("KeyMultipleOrderDishes"); }
        }
        /// <summary>
        ///锁台/解锁 
        /// </summary>
        private string _KeyTableLocking = "F4";
        [Name("锁台/解锁")]
        public string KeyTableLocking
        {
            get { return _KeyTableLocking; }
            set { _KeyTableLocking = value; RaisePropertyChanged("KeyTableLocking"); }
        }

        /// <summary>
        ///消台 
        /// </summary>
        private string _KeyPlatformDissipation = "F5";
        [Name("消台")]
        public string KeyPlatformDissipation
        {
            get { return _KeyPlatformDissipation; }
            set { _KeyPlatformDissipation = value; RaisePropertyChanged("KeyPlatformDissipation"); }
        }
        /// <summary>
        ///并台 
        /// </summary>
        private string _KeyCombineTables = "F6";
        [Name("并台")]
        public string KeyCombineTables
        {
            get { return _KeyCombineTables; }
            set { _KeyCombineTables = value; RaisePropertyChanged("KeyCombineTables"); }
        }
        /// <summary>
        ///搭台 
        /// </summary>
        private string _KeySetUpStage = "F7";
        [Name("搭台")]
        public string KeySetUpStage
        {
            get { return _KeySetUpStage; }
            set { _KeySetUpStage = value; RaisePropertyChanged("KeySetUpStage"); }
        }
        /// <summary>
        ///转台 
        /// </summary>
        private string _KeyTurntable = "F8";
        [Name("转台")]
        public string KeyTurntable
        {
            get { return _KeyTurntable; }
            set { _KeyTurntable = value; RaisePropertyChanged("KeyTurntable"); }
        }
        /// <summary>
        ///清台 
        /// </summary>
        private string _KeyClearTable = "F9";
        [Name("清台")]
        public string KeyClearTable
        {
            get { return _KeyClearTable; }
            set { _KeyClearTable = value; RaisePropertyChanged("KeyClearTable"); }
        }
        /// <summary>
        ///预打 
        /// </summary>
        private string _KeyPreratting = "F10";
        /// <summary>
        /// The defaults run from F2 to F9 for the table operations above, then F10 to F12 for the
        /// pre-print and billing steps that follow.
        /// </summary>
        [Name("预打")]
        public string KeyPreratting
        {
            get { return _KeyPreratting; }
            set { _KeyPreratting = value; RaisePropertyChanged("KeyPreratting"); }
        }
        /// <summary>
        ///暂结 
        /// </summary>
        private string _KeyProvisionalSettlement = "F11";
        [Name("暂结")]
        public string KeyProvisionalSettlement
        {
            get { return _KeyProvisionalSettlement; }
            set { _KeyProvisionalSettlement = value; RaisePropertyChanged("KeyProvisionalSettlement"); }
        }
        /// <summary>
        ///结账 
        /// </summary>
        private string _KeySettleAccounts = "F12";
        /// <summary>
        /// Last of the keys. A new key follows the same pattern: a backing field with a default, a
        /// Name attribute, and a setter that raises the notice under the property's exact name.
        /// </summary>
        [Name("结账")]
        public string KeySettleAccounts
        {
            get { return _KeySettleAccounts; }
            set { _KeySettleAccounts = value; RaisePropertyChanged("KeySettleAccounts"); }
        }

    }
}
