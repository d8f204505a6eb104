/*
 * Holds the pickup-call announcer's options as notifying string properties with no links between
 * them. Two defaults are comma-separated lists kept as single strings. Adding or removing an entry
 * therefore means editing text rather than a collection, and the setters never check the format.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 叫号器类型定义==
    /// </summary>
    public class VoiceCallParamDto : NotificationObject
    {
        /// <summary> 是否开启 </summary>
        public virtual string PickupCallSwitch { get { return _PickupCallSwitch; } set { _PickupCallSwitch = value; RaisePropertyChanged("PickupCallSwitch"); } }
        private string _PickupCallSwitch = "0";
        /// <summary> "支持的订单类型：扫码下单，微商城下单，预约下单，外卖订单通知 </summary>
        public virtual string SupportOrderTypes { get { return _SupportOrderTypes; } set { _SupportOrderTypes = value; RaisePropertyChanged("SupportOrderTypes"); } }
        /// <summary>
        /// Eight comma-separated codes by default; this class never splits or validates them.
        /// </summary>
        private string _SupportOrderTypes = "1,2,a301,a302,a303,a304,a305,a306";
        /// <summary> 订单超时设置 </summary>
        public virtual string OrderTimeoutSet { get { return _OrderTimeoutSet; } set { _OrderTimeoutSet = value; RaisePropertyChanged("OrderTimeoutSet"); } }
        /// <summary>
        /// Seven comma-separated values, from 0 to 60 in steps of 10, stored exactly as given.
        /// </summary>
        private string _OrderTimeoutSet = "0,10,20,30,40,50,60";
        /// <summary> 叫号器类型:网络叫号器,免费叫号器 </summary>
        public virtual string VoiceCallType { get { return _VoiceCallType; } set { _VoiceCallType = value; RaisePropertyChanged("VoiceCallType"); } }
        private string _VoiceCallType = "";
        /// <summary> 叫号器内容:模板1... 模板N </summary>
        public virtual string VoiceCallContent { get { return _VoiceCallContent; } set { _VoiceCallContent = value; RaisePropertyChanged("VoiceCallContent"); } }
        private string _VoiceCallContent = "";
        /// <summary> 叫号器语音次数选择 </summary>
        public virtual string VoiceCallTimes
        {
            get { return _VoiceCallTimes; }
            set
            {
                _VoiceCallTimes = value;
                RaisePropertyChanged("VoiceCallTimes");
            }
        }
        private string _VoiceCallTimes = "1";
        /// <summary>
        /// 全屏显示选项
        /// </summary>
        public virtual string presentationstyle
        {
            get { return _presentationstyle; }
            // The notification uses the lowercase property name exactly, so the literal and the
            // property name must change together.
            set { _presentationstyle = value; RaisePropertyChanged("presentationstyle"); }
        }
        private string _presentationstyle = "0";
    }
}
