/*
 * Holds the keyboard shortcut text for each table operation, such as ordering, locking, combining,
 * transferring, clearing and settling a table. Each value is a plain string like "F11" or "Ctrl+L"
 * with a preset default, and each property carries a Name attribute from Models.Attributes that
 * gives its display label. Every setter stores the new text and then passes the property name to
 * RaisePropertyChanged from NotificationObject. Nothing here checks that a key string is well
 * formed or that two operations use different keys.
 */
using Models.Attributes;
namespace Models.DtoModels
{
    /// <summary>
    /// 餐台快捷键设置<br />
    /// </summary>
    public class t_bi_tableshortcutkeyDto : NotificationObject
    {
        /// <summary>
        /// Defaults are either a single key or a "Ctrl+" combination held as text; this class never
        /// parses them, so a malformed value is kept exactly as given.
        /// </summary>
        private string _KeyOrderDishes = "F11";
        private string _KeyMultipleOrderDishes = "F10";
        private string _KeyTableLocking = "Ctrl+L";
        private string _KeyPlatformDissipation = "Ctrl+Z";
        private string _KeyCombineTables = "Ctrl+B";
        private string _KeySetUpStage = "Ctrl+D";
        private string _KeyTurntable = "Ctrl+S";
        private string _KeyClearTable = "Ctrl+C";
        private string _KeyPreratting = "Ctrl+P";
        private string _KeyProvisionalSettlement = "Ctrl+N";
        private string _KeySettleAccounts = "Ctrl+J";

        /// <summary>
        /// (KeyOrderDishes) 点菜
        /// </summary>
        [Name("点菜")]
        public string KeyOrderDishes
        {
            // Returns the backing field, which holds the initializer default until the setter
            // first runs.
            get { return _KeyOrderDishes; }
            set
            {
                // The setter does no equality check, so assigning the current value again still
                // raises the notification.
                _KeyOrderDishes = value;
                // The literal must match the property name; being a string, it is not updated if
                // the property is renamed.
                RaisePropertyChanged("KeyOrderDishes");
            }
        }

        /// <summary>
        /// (KeyMultipleOrderDishes) 多台点菜
        /// </summary>
        [Name("多台点菜")]
        public string KeyMultipleOrderDishes
        {
            get { return _KeyMultipleOrderDishes; }
            set
            {
                _KeyMultipleOrderDishes = value;
                RaisePropertyChanged("KeyMultipleOrderDishes");
            }
        }

        /// <summary>
        /// (KeyTableLocking) 锁台/解锁
        /// </summary>
        [Name("锁台/解锁")]
        public string KeyTableLocking
        {
            get { return _KeyTableLocking; }
            set
            {
                _KeyTableLocking = value;
                RaisePropertyChanged("KeyTableLocking");
            }
        }

        /// <summary>
        /// (KeyPlatformDissipation) 消台
        /// </summary>
        [Name("消台")]
        public string KeyPlatformDissipation
        {
            get { return _KeyPlatformDissipation; }
            set
            {
                _KeyPlatformDissipation = value;
                RaisePropertyChanged("KeyPlatformDissipation");
            }
        }

        /// <summary>
        /// (KeyCombineTables) 并台
        /// </summary>
        [Name("并台")]
        public string KeyCombineTables
        {
            get { return _KeyCombineTables; }
            set
            {
                _KeyCombineTables = value;
                RaisePropertyChanged("KeyCombineTables");
            }
        }

        /// <summary>
        /// (KeySetUpStage) 搭台
        /// </summary>
        [Name("搭台")]
        public string KeySetUpStage
        {
            get { return _KeySetUpStage; }
            set
            {
                _KeySetUpStage = value;
                RaisePropertyChanged("KeySetUpStage");
            }
        }

        /// <summary>
        /// (KeyTurntable) 转台
        /// </summary>
        [Name("转台")]
        public string KeyTurntable
        {
            get { return _KeyTurntable; }
            set
            {
                _KeyTurntable = value;
                RaisePropertyChanged("KeyTurntable");
            }
        }

        /// <summary>
        /// (KeyClearTable) 清台
        /// </summary>
        [Name("清台")]
        public string KeyClearTable
        {
            get { return _KeyClearTable; }
            set
            {
                _KeyClearTable = value;
                RaisePropertyChanged("KeyClearTable");
            }
        }

        /// <summary>
        /// (KeyPreratting) 预打
        /// </summary>
        [Name("预打")]
        public string KeyPreratting
        {
            get { return _KeyPreratting; }
            set
            {
                _KeyPreratting = value;
                RaisePropertyChanged("KeyPreratting");
            }
        }

        /// <summary>
        /// (KeyProvisionalSettlement) 暂结
        /// </summary>
        [Name("暂结")]
        public string KeyProvisionalSettlement
        {
            get { return _KeyProvisionalSettlement; }
            set
            {
                _KeyProvisionalSettlement = value;
                RaisePropertyChanged("KeyProvisionalSettlement");
            }
        }

        /// <summary>
        /// (KeySettleAccounts) 结账
        /// </summary>
        [Name("结账")]
        public string KeySettleAccounts
        {
            get { return _KeySettleAccounts; }
            set
            {
                // A null or empty value is stored as is; the default is not restored.
                _KeySettleAccounts = value;
                RaisePropertyChanged("KeySettleAccounts");
            }
        }
    }
}
