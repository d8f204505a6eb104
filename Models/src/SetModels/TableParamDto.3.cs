/*
 * Holds bindable settings for how tables are shown and how their status is handled. Each value is
 * a string with a default, and each setter stores its value and raises a change notification. All
 * properties are virtual. The last three, TableShowClo, TableShowCell and TableShowFontSize, carry
 * JsonIgnore. Json.NET therefore leaves them out when serializing and does not fill them when
 * deserializing, so they keep their in-memory defaults on a new instance.
 */
using Newtonsoft.Json;

namespace Models.SetModels
{
    public class TableParamDto : NotificationObject
    {
        /// <summary>
        /// The default is empty rather than "Y" or "N", so code testing for either value sees
        /// neither until this is set.
        /// </summary>
        private string doubleClickTable = "";
        public virtual string DoubleClickTable
        {
            get { return this.doubleClickTable; }
            set
            {
                this.doubleClickTable = value;
                this.RaisePropertyChanged("DoubleClickTable");
            }
        }
        private string tableCardShowUser = "N";
        public virtual string TableCardShowUser
        {
            get { return this.tableCardShowUser; }
            set
            {
                this.tableCardShowUser = value;
                this.RaisePropertyChanged("TableCardShowUser");
            }
        }

        private string tableCardShowTime = "";
        public virtual string TableCardShowTime
        {
            get { return this.tableCardShowTime; }
            set
            {
                this.tableCardShowTime = value;
                this.RaisePropertyChanged("TableCardShowTime");
            }
        }

        /// <summary>
        /// The stop-pay setting starts empty, like the double-click and card-time settings.
        /// </summary>
        private string tableStopPay = "";
        public virtual string TableStopPay
        {
            get
            {
                return this.tableStopPay;
            }
            set
            {
                this.tableStopPay = value;
                this.RaisePropertyChanged("TableStopPay");
            }
        }

        /// <summary>
        /// The wait-clear status defaults to "Y", while the wait-clear time below defaults to "N".
        /// </summary>
        private string tableWaitClearStatus = "Y";
        public virtual string TableWaitClearStatus
        {
            get
            {
                return this.tableWaitClearStatus;
            }
            set
            {
                this.tableWaitClearStatus = value;
                this.RaisePropertyChanged("TableWaitClearStatus");
            }
        }

        private string tableWaitClearTime = "N";
        public virtual string TableWaitClearTime
        {
            get
            {
                return this.tableWaitClearTime;
            }
            set
            {
                this.tableWaitClearTime = value;
                this.RaisePropertyChanged("TableWaitClearTime");
            }
        }
        /// <summary>
        /// The field has no initializer, so readers get null until the property is set. The same
        /// applies to tableShowCell.
        /// </summary>
        private string tableShowClo;
        [JsonIgnore]
        public virtual string TableShowClo
        {
            get { return this.tableShowClo; }
            set
            {
                this.tableShowClo = value;
                this.RaisePropertyChanged("TableShowClo");
            }
        }
        private string tableShowCell;
        [JsonIgnore]
        public virtual string TableShowCell
        {
            get { return this.tableShowCell; }
            set
            {
                this.tableShowCell = value;
                this.RaisePropertyChanged("TableShowCell");
            }
        }

        /// <summary>
        /// The font size is held as a string defaulting to "", so any numeric use needs parsing by
        /// the reader.
        /// </summary>
        private string tableShowFontSize = "";
        [JsonIgnore]
        public virtual string TableShowFontSize
        {
            get { return this.tableShowFontSize; }
            set
            {
                this.tableShowFontSize = value;
                this.RaisePropertyChanged("TableShowFontSize");
            }
        }
    }
}
