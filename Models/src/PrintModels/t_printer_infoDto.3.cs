/*
 * t_printer_infoDto is a serializable, bindable record of one printer's settings: identity (code,
 * name, pono, chkno), page size, connection values (ip, port, comno, lptno), flag and status
 * values kept as strings, and a dishlist collection of t_print_infoDto entries. Every property
 * stores its private field and then calls RaisePropertyChanged with the property name as a literal
 * string. Some fields carry non-null defaults and others start null, so what a new instance
 * returns depends on the field. No setter validates or converts its value.
 */
using System;
using System.Collections.ObjectModel;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印机列表模型
    /// </summary>
    [Serializable]
    public class t_printer_infoDto:BaseModel
    {
        /// <summary>
        /// code, name, pono, chkno, remark, pagetype, height, ip, port, kitchenids, ponotype and
        /// opertype have no initializer and return null until set.
        /// </summary>
        private String _code;
        private String _name;
        private String _pono;
        private String _chkno;
        private String _remark;
        private String _pagetype;
        private String _height;
        /// <summary>
        /// width starts as the string "60" while height starts null, so a new instance has one page
        /// dimension and not the other.
        /// </summary>
        private String _width = "60";
        /// <summary>
        /// printtype defaults to "58"; since it is a string, any numeric use needs parsing.
        /// </summary>
        private String _printtype = "58";
        /// <summary>
        /// printway and printsigntype are the only int settings, and both default to 1.
        /// </summary>
        private int _printway = 1;
        /// <summary>
        /// dishnames and dishids start as empty strings, so string operations on a new instance do
        /// not meet null.
        /// </summary>
        private String _dishnames = "";
        private String _dishids = "";
        /// <summary>
        /// stopflag, printerstatu, status_msg, comno and lptno all default to the string "0", so
        /// tests on them must compare strings, for example stopflag == "0", not ints.
        /// </summary>
        private String _stopflag = "0";
        private String _printerstatu = "0";
        private String _ip;
        private String _port;
        /// <summary>
        /// printflag defaults to "is_print" and pcprintflag to "is_pcprint"; divername starts empty
        /// and baudname starts as "DRIVER_NAME".
        /// </summary>
        private String _printflag = "is_print";
        private String _pcprintflag = "is_pcprint";
        private String _divername = "";
        private String _baudname = "DRIVER_NAME";
        private String _status_msg = "0";
        private String _comno = "0";
        private String _lptno = "0";
        private String _kitchenids;
        private String _ponotype;
        private String _opertype;
        /// <summary>
        /// dishlist starts as an empty ObservableCollection, which raises CollectionChanged on adds
        /// and removes, so bound lists follow those edits without the property being reassigned.
        /// </summary>
        private ObservableCollection<t_print_infoDto> _dishlist = new ObservableCollection<t_print_infoDto>();
        private int _printsigntype = 1;

        public String code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
                // Each literal passed to RaisePropertyChanged must equal its property name
                // exactly; a misspelling compiles fine but announces a name that no binding on
                // this property uses.
                RaisePropertyChanged("code");
            }
        }

        public String name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
                RaisePropertyChanged("name");
            }
        }

        public String pono
        {
            get
            {
                return this._pono;
            }
            set
            {
                this._pono = value;
                RaisePropertyChanged("pono");
            }
        }

        public String chkno
        {
            get
            {
                return this._chkno;
            }
            set
            {
                this._chkno = value;
                RaisePropertyChanged("chkno");
            }
        }

        public String remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
                RaisePropertyChanged("remark");
            }
        }

        public String pagetype
        {
            get
            {
                return this._pagetype;
            }
            set
            {
                this._pagetype = value;
                RaisePropertyChanged("pagetype");
            }
        }

        public String width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
                RaisePropertyChanged("width");
            }
        }
        public String height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
                RaisePropertyChanged("height");
            }
        }
        public String printtype
        {
            get
            {
                return this._printtype;
            }
            set
            {
                this._printtype = value;
                RaisePropertyChanged("printtype");
            }
        }
        public int printway
        {
            get
            {
                return this._printway;
            }
            set
            {
                this._printway = value;
                RaisePropertyChanged("printway");
            }
        }

        public String dishnames
        {
            get
            {
                return this._dishnames;
            }
            set
            {
                this._dishnames = value;
                RaisePropertyChanged("dishnames");
            }
        }

        public String dishids
        {
            get
            {
                return this._dishids;
            }
            set
            {
                this._dishids = value;
                RaisePropertyChanged("dishids");
            }
        }

        /// <summary>
        /// Here stopflag is a string defaulting to "0", whereas PrintStyleItemDto.stopflag is an
        /// int.
        /// </summary>
        public String stopflag
        {
            get
            {
                return this._stopflag;
            }
            set
            {
                this._stopflag = value;
                RaisePropertyChanged("stopflag");
            }
        }

        public String printerstatu
        {
            get
            {
                return this._printerstatu;
            }
            set
            {
                this._printerstatu = value;
                RaisePropertyChanged("printerstatu");
            }
        }

        public String ip
        {
            get
            {
                return this._ip;
            }
            set
            {
                this._ip = value;
                RaisePropertyChanged("ip");
            }
        }

        public String port
        {
            get
            {
                return this._port;
            }
            set
            {
                this._port = value;
                RaisePropertyChanged("port");
            }
        }

        public String printflag
        {
            get
            {
                return this._printflag;
            }
            set
            {
                this._printflag = value;
                RaisePropertyChanged("printflag");
            }
        }

        public String pcprintflag
        {
            get
            {
                return this._pcprintflag;
            }
            set
            {
                this._pcprintflag = value;
                RaisePropertyChanged("pcprintflag");
            }
        }

        public String divername
        {
            get
            {
                return this._divername;
            }
            set
            {
                this._divername = value;
                RaisePropertyChanged("divername");
            }
        }

        public String baudname
        {
            get
            {
                return this._baudname;
            }
            set
            {
                this._baudname = value;
                RaisePropertyChanged("baudname");
            }
        }

        public String status_msg
        {
            get
            {
                return this._status_msg;
            }
            set
            {
                this._status_msg = value;
                RaisePropertyChanged("status_msg");
            }
        }

        public String comno
        {
            get
            {
                return this._comno;
            }
            set
            {
                this._comno = value;
                RaisePropertyChanged("comno");
            }
        }

        public String lptno
        {
            get
            {
                return this._lptno;
            }
            set
            {
                this._lptno = value;
                RaisePropertyChanged("lptno");
            }
        }

        public String kitchenids
        {
            get
            {
                return this._kitchenids;
            }
            set
            {
                this._kitchenids = value;
                RaisePropertyChanged("kitchenids");
            }
        }

        public String ponotype
        {
            get
            {
                return this._ponotype;
            }
            set
            {
                this._ponotype = value;
                RaisePropertyChanged("ponotype");
            }
        }

        public String opertype
        {
            get
            {
                return this._opertype;
            }
            set
            {
                this._opertype = value;
                RaisePropertyChanged("opertype");
            }
        }

        public ObservableCollection<t_print_infoDto> dishlist
        {
            get
            {
                return this._dishlist;
            }
            // Replacing the collection raises a notification for dishlist; handlers attached to
            // the old collection's CollectionChanged stay on the old instance and see no later
            // edits. Null is accepted.
            set
            {
                this._dishlist = value;
                RaisePropertyChanged("dishlist");
            }
        }

        public int printsigntype
        {
            get
            {
                return this._printsigntype;
            }
            set
            {
                // printsigntype begins at 1 and, like printway, is stored as an int.
                this._printsigntype = value;
                RaisePropertyChanged("printsigntype");
            }
        }
    }
}
