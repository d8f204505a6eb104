/*
 * Holds one kitchen printer's settings for binding in a WPF view, along with the list of print
 * plans attached to it. Each property stores its value in a backing field and then calls
 * RaisePropertyChanged with its own name, so views bound to it refresh on every assignment. No
 * member depends on another, so properties can be set in any order.
 */
using System.Collections.Generic;

namespace Models.DtoModels {
    public class cprinterinfoDto : BaseModel {
        /// <summary>
        /// The name starts with a fixed default text, the port with "9100", and code and dishid
        /// with empty strings, so these read as non-null before anything is assigned; _IP and
        /// _PrinterPortType start as null and 0.
        /// </summary>
        private string _sPrinterName = "打印机";
        private int _PrinterPortType;
        private string _IP;
        private string _Port = "9100";
        private string _code = "";

        private string _dishid = "";

        public virtual string sPrinterName {
            get { return _sPrinterName; }
            set {
                _sPrinterName = value;
                // Each setter raises the notification even when the new value equals the old one.
                // The name passed is a string literal, so renaming a property means changing this
                // string too.
                RaisePropertyChanged("sPrinterName");
            }
        }

        public virtual int PrinterPortType {
            get { return _PrinterPortType; }
            set {
                _PrinterPortType = value;
                RaisePropertyChanged("PrinterPortType");
            }
        }

        public virtual string IP {
            get { return _IP; }
            set {
                _IP = value;
                RaisePropertyChanged("IP");
            }
        }

        public virtual string Port {
            get { return _Port; }
            set {
                _Port = value;
                RaisePropertyChanged("Port");
            }
        }

        public virtual string code {
            get { return _code; }
            set {
                _code = value;
                RaisePropertyChanged("code");
            }
        }

        public virtual string dishid {
            get { return _dishid; }
            set {
                _dishid = value;
                RaisePropertyChanged("dishid");
            }
        }

        /// <summary>
        /// The list is null until it is assigned. Only replacing the whole list raises a
        /// notification; adding or removing items in a List&lt;T&gt; does not.
        /// </summary>
        private List<t_printer_kitchen_setDto> _printSolutionsList;

        public virtual List<t_printer_kitchen_setDto> printSolutionsList {
            get { return _printSolutionsList; }
            set {
                _printSolutionsList = value;
                RaisePropertyChanged("printSolutionsList");
            }
        }
    }
}
