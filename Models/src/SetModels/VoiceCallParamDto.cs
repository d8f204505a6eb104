/*
 * Holds voice pickup-call settings as strings bound to a settings view. Each setter stores the new
 * value and raises a change notification for that property, even when the value is unchanged.
 */
namespace Models.SetModels
{
    /// <summary>
    /// 语音叫号参数
    /// </summary>
    public class VoiceCallParamDto : NotificationObject
    {
        string _PickupCallSwitch = "0";//到店自动拨叫
        public virtual string PickupCallSwitch
        {
            get
            { return _PickupCallSwitch; }
            set
            {
                _PickupCallSwitch = value;
                RaisePropertyChanged(() => PickupCallSwitch);
            }
        }

        string _SupportOrderTypes = "";//支持类型订单
        public virtual string SupportOrderTypes
        {
            get
            {
                return _SupportOrderTypes;
            }
            set
            {
                _SupportOrderTypes = value;
                RaisePropertyChanged(() => SupportOrderTypes);
            }
        }

        /// <summary>
        /// The timeout defaults to the text "0"; no unit or numeric range is enforced here, so
        /// callers parsing it must handle any text.
        /// </summary>
        string _OrderTimeoutSet = "0";//订单超时时间
        public virtual string OrderTimeoutSet
        {
            get
            {
                return _OrderTimeoutSet;
            }
            set
            {
                _OrderTimeoutSet = value;
                RaisePropertyChanged(() => OrderTimeoutSet);
            }
        }

        string _VoiceCallType = "";//电话类型
        public virtual string VoiceCallType { get => _VoiceCallType; set { _VoiceCallType = value; RaisePropertyChanged(() => VoiceCallType); } }

        string _VoiceCallContent = "";//电话内容
        public virtual string VoiceCallContent { get => _VoiceCallContent; set { _VoiceCallContent = value; RaisePropertyChanged(() => VoiceCallContent); } }

        /// <summary>
        /// The call count is also text, defaulting to "1", so a value such as "abc" is accepted
        /// here unchanged.
        /// </summary>
        string _VoiceCallTimes = "1";//叫号次数
        public virtual string VoiceCallTimes { get => _VoiceCallTimes; set { _VoiceCallTimes = value; RaisePropertyChanged(() => VoiceCallTimes); } }

        /// <summary>
        /// The lower-case name is what bindings and Json.NET see, so renaming it changes the
        /// notified name and the serialized key.
        /// </summary>
        string _presentationstyle = "";
        public virtual string presentationstyle { get => _presentationstyle; set { _presentationstyle = value; RaisePropertyChanged(() => presentationstyle); } }
    }
}
