/*
 * Holds table-screen settings as strings, mostly flag values such as "0" and "1" plus a few counts
 * and durations kept as text. Every setter stores the value and then raises a change notification
 * for that same property. There is no check for an unchanged value, so assigning the current value
 * still notifies bound views. Three layout values are left out of JSON serialization, so only the
 * remaining settings travel when the object is written or read with Newtonsoft.Json.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 餐桌参数
    /// </summary>
    public class TableParamDto : NotificationObject
    {
        string _DoubleClickTable = "";//双击餐桌功能
        /// <summary>
        /// Properties are virtual so a derived type can override either accessor; this one starts
        /// as an empty string rather than a flag value.
        /// </summary>
        public virtual string DoubleClickTable
        {
            get
            { return _DoubleClickTable; }
            set
            {
                _DoubleClickTable = value;
                RaisePropertyChanged(() => DoubleClickTable);
            }
        }

        string _TableCardShowUser = "0";//餐桌卡显示手机号
        public virtual string TableCardShowUser
        {
            get
            { return _TableCardShowUser; }
            set
            {
                _TableCardShowUser = value;
                RaisePropertyChanged(() => TableCardShowUser);
            }
        }

        string _TableCardShowTime = "1";//餐桌开单时长
        public virtual string TableCardShowTime
        {
            get
            {
                return _TableCardShowTime;
            }
            set
            {
                _TableCardShowTime = value;
                RaisePropertyChanged(() => TableCardShowTime);
            }
        }

        string _TableStopPay = "0";//餐桌启用付款状态
        public virtual string TableStopPay
        {
            get
            {
                return _TableStopPay;
            }
            set
            {
                _TableStopPay = value;
                RaisePropertyChanged(() => TableStopPay);
            }
        }

        string _TableWaitClearStatus = "0";//餐桌启用待清台状态
        public virtual string TableWaitClearStatus
        {
            get
            {
                return _TableWaitClearStatus;
            }
            set
            {
                _TableWaitClearStatus = value;
                RaisePropertyChanged(() => TableWaitClearStatus);
            }
        }

        /// <summary>
        /// The default "3" is text, so any code that uses it as minutes must parse it first and
        /// handle text that is not a number.
        /// </summary>
        string _TableWaitClearTime = "3";//待清台时长（分钟）
        public virtual string TableWaitClearTime
        {
            get
            {
                return _TableWaitClearTime;
            }
            set
            {
                _TableWaitClearTime = value;
                RaisePropertyChanged(() => TableWaitClearTime);
            }
        }

        string _TableShowClo = "";//每行显示餐桌数
        /// <summary>
        /// JsonIgnore keeps this layout value out of Json.NET output and input, so after
        /// deserializing it holds the empty default until set in code.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual string TableShowClo
        {
            get
            {
                return _TableShowClo;
            }
            set
            {
                _TableShowClo = value;
                RaisePropertyChanged(() => TableShowClo);
            }
        }

        string _TableShowCell = "";//餐桌显示行数
        [Newtonsoft.Json.JsonIgnore]
        public virtual string TableShowCell { get => _TableShowCell; set { _TableShowCell = value; RaisePropertyChanged(() => TableShowCell); } }

        string _TableShowFontSize = "";//餐桌字体大小
        [Newtonsoft.Json.JsonIgnore]
        public virtual string TableShowFontSize { get => _TableShowFontSize; set { _TableShowFontSize = value; RaisePropertyChanged(() => TableShowFontSize); } }

        /// <summary>
        /// Like the other switches this is a string flag defaulting to "0", not a bool, so
        /// comparisons must match the exact text.
        /// </summary>
        string _TableDepositFlag = "0";//餐桌启用押金状态
        public virtual string TableDepositFlag { get => _TableDepositFlag; set { _TableDepositFlag = value; RaisePropertyChanged(() => TableDepositFlag); } }

        string _AutomaticPrePaidPayTime = "";//自动预结时长
        public virtual string AutomaticPrePaidPayTime { get => _AutomaticPrePaidPayTime; set { _AutomaticPrePaidPayTime = value; RaisePropertyChanged(() => AutomaticPrePaidPayTime); } }


        string _TableShowFornowItem = "0";//餐桌下单显示当天菜品
        public virtual string TableShowFornowItem { get => _TableShowFornowItem; set { _TableShowFornowItem = value; RaisePropertyChanged(() => TableShowFornowItem); } }
    }
}
