/*
 * Holds the shortcut assigned to each table action as a bindable object, with one string property
 * per action. Each setter raises a change notice under its own property name, so bound controls
 * refresh when any single shortcut changes. The Name attribute on each property carries the
 * action's display label, separate from the property name.
 */
using Models.Attributes;

namespace Models.DtoModels
{
    public class t_bi_tableshortcutkeyDto : NotificationObject
    {
        /// <summary>
        /// Every field starts as an empty string, so an action with no shortcut reads as "" rather
        /// than null until a setter assigns null.
        /// </summary>
        private string _keyOrderDishes = "";
        private string _keyMultipleOrderDishes = "";
        private string _keyTableLocking = "";
        private string _keyPlatformDissipation = "";
        private string _keyCombineTables = "";
        private string _keySetUpStage = "";
        private string _keyTurntable = "";
        private string _keyClearTable = "";
        private string _keyPreratting = "";
        private string _keyProvisionalSettlement = "";
        private string _keySettleAccounts = "";

        /// <summary>
        /// The property holds only the key text. The action it triggers is identified by the
        /// property and its Name label, not by the value.
        /// </summary>
        [Name("点菜")]
        public string KeyOrderDishes { get { return _keyOrderDishes; } set { _keyOrderDishes = value; RaisePropertyChanged("KeyOrderDishes"); } }

        /// <summary>
        /// A separate key from KeyOrderDishes, so ordering for one table and ordering across
        /// several tables can use different shortcuts.
        /// </summary>
        [Name("多台点菜")]
        public string KeyMultipleOrderDishes { get { return _keyMultipleOrderDishes; } set { _keyMultipleOrderDishes = value; RaisePropertyChanged("KeyMultipleOrderDishes"); } }

        [Name("锁台/解锁")]
        public string KeyTableLocking { get { return _keyTableLocking; } set { _keyTableLocking = value; RaisePropertyChanged("KeyTableLocking"); } }

        [Name("消台")]
        public string KeyPlatformDissipation { get { return _keyPlatformDissipation; } set { _keyPlatformDissipation = value; RaisePropertyChanged("KeyPlatformDissipation"); } }

        [Name("并台")]
        public string KeyCombineTables { get { return _keyCombineTables; } set { _keyCombineTables = value; RaisePropertyChanged("KeyCombineTables"); } }

        [Name("搭台")]
        public string KeySetUpStage { get { return _keySetUpStage; } set { _keySetUpStage = value; RaisePropertyChanged("KeySetUpStage"); } }

        [Name("转台")]
        public string KeyTurntable { get { return _keyTurntable; } set { _keyTurntable = value; RaisePropertyChanged("KeyTurntable"); } }

        [Name("清台")]
        public string KeyClearTable { get { return _keyClearTable; } set { _keyClearTable = value; RaisePropertyChanged("KeyClearTable"); } }

        [Name("预打")]
        public string KeyPreratting { get { return _keyPreratting; } set { _keyPreratting = value; RaisePropertyChanged("KeyPreratting"); } }

        /// <summary>
        /// 暂结 and 结账 are separate properties, so a partial settlement and the final checkout can be
        /// bound to different keys.
        /// </summary>
        [Name("暂结")]
        public string KeyProvisionalSettlement { get { return _keyProvisionalSettlement; } set { _keyProvisionalSettlement = value; RaisePropertyChanged("KeyProvisionalSettlement"); } }

        [Name("结账")]
        public string KeySettleAccounts { get { return _keySettleAccounts; } set { _keySettleAccounts = value; RaisePropertyChanged("KeySettleAccounts"); } }
    }
}
