/*
 * Holds one device profile: its name, receipt length, the lists of ports, baud values and
 * ExpFormat entries, its device type, and the command strings CutpageCmd, OpenCashierBoxCmd,
 * ElcCmd, StartCmd and EndCmd. Every setter stores the value and then raises PropertyChanged
 * through the inherited RaisePropertyChanged, so bound views refresh. The property name it passes
 * is produced by Cryptography.Decode on each call. The audit fields come from BaseModel.
 */
using System;
using System.Collections.Generic;
using Models;

namespace ZalroDex.Entity
{
    /// <summary>
    /// Marked Serializable so instances can go through binary serialization; NotificationObject
    /// keeps event subscribers out of the serialized data.
    /// </summary>
    [Serializable]
    public class hardWareInfo : BaseModel
    {
        /// <summary>
        /// Backing field for ID, separate from the inherited id property, so ID and id can hold
        /// different values.
        /// </summary>
        private int id_field;
        private String Name_field;
        private String ReceiptLength_field;
        private List<String> Ports_field;
        private String CutpageCmd_field;
        private List<String> OpenCashierBoxCmd_field;
        private String ElcCmd_field;
        private String StartCmd_field;
        private String EndCmd_field;
        private List<String> Baud_field;
        private String DevType_field;
        private List<String> ExpFormat_field;

        public int ID
        {
            get { return this.id_field; }
            // Raises the notification on every assignment, even when the new value equals the old
            // one, unlike SetPropertyValue in NotificationObject.
            set
            {
                this.id_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("9C26F803A579F1EAA872E3FA480361AB"));
            }
        }

        public String Name
        {
            get { return this.Name_field; }
            set
            {
                this.Name_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("C22A39C8C5220E4CA4EEBB3F9CBD194C"));
            }
        }

        public String ReceiptLength
        {
            get { return this.ReceiptLength_field; }
            set
            {
                this.ReceiptLength_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("F17D7F7DFC5CCF50D7FEBBC09994347C"));
            }
        }

        /// <summary>
        /// Replacing the whole list raises PropertyChanged, but adding or removing items in the
        /// existing list does not, so callers who want a refresh must assign a list.
        /// </summary>
        public List<String> Ports
        {
            get { return this.Ports_field; }
            set
            {
                this.Ports_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("6DCACC942D92106070ED94C0C1313A42"));
            }
        }

        public String CutpageCmd
        {
            get { return this.CutpageCmd_field; }
            set
            {
                this.CutpageCmd_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("7EEC51E57E8F57C169A2E0BC633DF87B"));
            }
        }

        /// <summary>
        /// Unlike the single-string commands, this command is kept as a list of strings.
        /// </summary>
        public List<String> OpenCashierBoxCmd
        {
            get { return this.OpenCashierBoxCmd_field; }
            set
            {
                this.OpenCashierBoxCmd_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("DA09E2B2E9515401F1948283787143C1"));
            }
        }

        public String ElcCmd
        {
            get { return this.ElcCmd_field; }
            set
            {
                this.ElcCmd_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("5EBCD3EB989EE6F639B36F46D58B1AAC"));
            }
        }

        public String StartCmd
        {
            get { return this.StartCmd_field; }
            set
            {
                this.StartCmd_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("4FA04150D43F2332F2C1E387BB28ACC0"));
            }
        }

        public String EndCmd
        {
            get { return this.EndCmd_field; }
            set
            {
                this.EndCmd_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("184D4A61C3F11AE2F2CCBA33A02DE40B"));
            }
        }

        public List<String> Baud
        {
            get { return this.Baud_field; }
            set
            {
                this.Baud_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("5726C1B7C736EA827F6DECC93FEA87E4"));
            }
        }

        public String DevType
        {
            get { return this.DevType_field; }
            set
            {
                this.DevType_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("D4F6F88B7F3CC2B4817B778361B2D8DD"));
            }
        }

        public List<String> ExpFormat
        {
            get { return this.ExpFormat_field; }
            set
            {
                this.ExpFormat_field = value;
                this.RaisePropertyChanged(Cryptography.Decode("4DAE5EE43731364887C61144F457F9E4"));
            }
        }
    }
}
