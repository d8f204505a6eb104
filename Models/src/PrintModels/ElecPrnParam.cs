/*
 * Holds five string settings, each starting as an empty string, behind properties whose setters
 * store the value and then call the inherited RaisePropertyChanged with an empty argument. It is
 * marked serializable, so the private fields carry the state. There is no validation, so any text
 * or null can be stored.
 */
using System;

namespace Models.PrintModels
{
    [Serializable]
    public class ElecPrnParam : NotificationObject
    {
        public string PrnName
        {
            get { return prnName; }
            set
            {
                prnName = value;
                RaisePropertyChanged("");
            }
        }

        public string PrnPort
        {
            get { return prnPort; }
            set
            {
                prnPort = value;
                RaisePropertyChanged("");
            }
        }

        public string PrnLabelRepName
        {
            get { return prnLabelRepName; }
            set
            {
                prnLabelRepName = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Stored as text only; nothing in this class runs or checks what it names.
        /// </summary>
        public string AutoLoginElecPrnExe
        {
            get { return autoLoginElecPrnExe; }
            set
            {
                autoLoginElecPrnExe = value;
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// An identifier kept as a string, with no numeric parse applied.
        /// </summary>
        public string PrnWeightLabelModeID
        {
            get { return prnWeightLabelModeID; }
            set
            {
                prnWeightLabelModeID = value;
                RaisePropertyChanged("");
            }
        }

        private string prnName = "";
        private string prnPort = "";
        private string prnLabelRepName = "";
        private string autoLoginElecPrnExe = "";
        private string prnWeightLabelModeID = "";
    }
}
