/*
 * Holds bindable voice call settings as strings with defaults. Each setter stores its value and
 * raises a change notification named after its property. SupportOrderTypes holds a comma-separated
 * list of order type codes. Nothing here splits or validates that list. The presentationstyle
 * property is spelled in lowercase and notifies under that same lowercase name.
 */
namespace Models.SetModels
{
    public class VoiceCallParamDto : NotificationObject
    {
        private string pickupCallSwitch = "";
        public virtual string PickupCallSwitch
        {
            get { return this.pickupCallSwitch; }
            set
            {
                this.pickupCallSwitch = value;
                this.RaisePropertyChanged("PickupCallSwitch");
            }
        }

        /// <summary>
        /// The default list splits on commas into six codes. A new value is stored exactly as
        /// given, with no trimming or checking.
        /// </summary>
        private string supportOrderTypes = "A,N,B1,B2,8,9";
        public virtual string SupportOrderTypes
        {
            get { return this.supportOrderTypes; }
            set
            {
                this.supportOrderTypes = value;
                this.RaisePropertyChanged("SupportOrderTypes");
            }
        }

        /// <summary>
        /// The timeout setting defaults to "Y", while the call-times setting further down defaults
        /// to "N".
        /// </summary>
        private string orderTimeoutSet = "Y";
        public virtual string OrderTimeoutSet
        {
            get { return this.orderTimeoutSet; }
            set
            {
                this.orderTimeoutSet = value;
                this.RaisePropertyChanged("OrderTimeoutSet");
            }
        }

        /// <summary>
        /// The call type and the call content both start empty.
        /// </summary>
        private string voiceCallType = "";
        public virtual string VoiceCallType
        {
            get { return this.voiceCallType; }
            set
            {
                this.voiceCallType = value;
                this.RaisePropertyChanged("VoiceCallType");
            }
        }
        private string voiceCallContent = "";
        public virtual string VoiceCallContent
        {
            get { return this.voiceCallContent; }
            set
            {
                this.voiceCallContent = value;
                this.RaisePropertyChanged("VoiceCallContent");
            }
        }
        private string voiceCallTimes = "N";
        public virtual string VoiceCallTimes
        {
            get { return this.voiceCallTimes; }
            set
            {
                this.voiceCallTimes = value;
                this.RaisePropertyChanged("VoiceCallTimes");
            }
        }
        private string presentationStyle = "絉̳҄ᖸ˔۔";

        /// <summary>
        /// A binding must use this lowercase name, because it is also the name passed to
        /// RaisePropertyChanged.
        /// </summary>
        public virtual string presentationstyle
        {
            get { return this.presentationStyle; }
            set
            {
                this.presentationStyle = value;
                this.RaisePropertyChanged("presentationstyle");
            }
        }
    }
}
