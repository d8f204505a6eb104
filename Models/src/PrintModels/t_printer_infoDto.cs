/*
 * Holds one printer's settings as a bindable object: connection fields (ip, port, comno,
 * divername, baudname), paper and label sizes, print mode, status text, on/off flags, alert counts
 * and the dishes routed to it. Every setter stores the value and then calls RaisePropertyChanged
 * from BaseModel with the property's name, so any view bound to it refreshes. No setter compares,
 * validates or parses its value. Most sizes and flags are strings with preset defaults, so
 * whatever consumes them has to parse them. Dishes are kept twice, as the dishnames and dishids
 * strings and as dishlist items of t_print_infoDto, and nothing here keeps the two in step.
 */
using System.Collections.ObjectModel;

namespace Models.PrintModels
{
    
    /// <summary>
    /// Serialization of this kind copies fields directly, so when an instance is rebuilt the
    /// setters do not run and no change notifications are raised.
    /// </summary>
    [System.Serializable]
    public class t_printer_infoDto : BaseModel
    {
        private string _code;
        /// <summary>
        /// The name passed to RaisePropertyChanged is a string literal, so renaming a property
        /// without renaming the literal leaves bound views unaware of later changes.
        /// </summary>
        public string code
        {
            get { return _code; }
            set { _code = value; RaisePropertyChanged("code"); }
        }
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; RaisePropertyChanged("name"); }
        }
        private string _pono;
        public string pono
        {
            get { return _pono; }
            set { _pono = value; RaisePropertyChanged("pono"); }
        }
        private string _chkno;
        public string chkno
        {
            get { return _chkno; }
            set { _chkno = value; RaisePropertyChanged("chkno"); }
        }
        private string _remark;
        public string remark
        {
            get { return _remark; }
            set { _remark = value; RaisePropertyChanged("remark"); }
        }
        private string _pagetype;
        public string pagetype
        {
            get { return _pagetype; }
            set { _pagetype = value; RaisePropertyChanged("pagetype"); }
        }

        /// <summary>
        /// The size defaults are strings: width "80", pcwidth "560", and labelwidth and height
        /// "60". An empty or non-numeric value is stored exactly as given, because nothing here
        /// parses it.
        /// </summary>
        private string _width = "80";
        public string width
        {
            get { return _width; }
            set { _width = value; RaisePropertyChanged("width"); }
        }
        private string _pcwidth = "560";
        public string pcwidth
        {
            get { return _pcwidth; }
            set { _pcwidth = value; RaisePropertyChanged("pcwidth"); }
        }
        private string _labelwidth = "60";
        public string labelwidth
        {
            get { return _labelwidth; }
            set { _labelwidth = value; RaisePropertyChanged("labelwidth"); }
        }
        private string _height = "60";
        public string height
        {
            get { return _height; }
            set { _height = value; RaisePropertyChanged("height"); }
        }
        private string _printtype;
        public string printtype
        {
            get { return _printtype; }
            set { _printtype = value; RaisePropertyChanged("printtype"); }
        }
        /// <summary>
        /// printway is an int starting at 1, while printtype beside it is a string starting null,
        /// so the two are read differently.
        /// </summary>
        private int _printway = 1;
        public int printway
        {
            get { return _printway; }
            set { _printway = value; RaisePropertyChanged("printway"); }
        }
        /// <summary>
        /// dishnames and dishids start as empty strings, whereas code, name and the other unset
        /// strings start as null.
        /// </summary>
        private string _dishnames = "";
        public string dishnames
        {
            get { return _dishnames; }
            set { _dishnames = value; RaisePropertyChanged("dishnames"); }
        }
        private string _dishids = "";
        public string dishids
        {
            get { return _dishids; }
            set { _dishids = value; RaisePropertyChanged("dishids"); }
        }

        /// <summary>
        /// stopflag starts at "0" (stopped; "1" runs, as the print screen and the printer thread read it). Its setter also raises startsndstoptext, because that property
        /// is computed and has no setter of its own; without the second call a bound label would
        /// keep its old text after the flag changes.
        /// </summary>
        private string _stopflag = "0";
        public string stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; RaisePropertyChanged("stopflag"); RaisePropertyChanged("startsndstoptext"); }
        }

        /// <summary>
        /// Only the exact string "1" yields 启用; "0", null or any other value yields 停用, so the
        /// default "0" shows 停用. Because the property is virtual, a subclass override is still
        /// refreshed only when stopflag changes.
        /// </summary>
        public virtual string startsndstoptext
        {
            get
            {
                if (stopflag == "1")
                {
                    return "启用";
                }
                else
                {
                    return "停用";
                }
            }
        }

        /// <summary>
        /// The default status is a complete display sentence, and the setter replaces the whole
        /// text rather than a part of it.
        /// </summary>
        private string _printerstatu = "当前状态：正常";
        public string printerstatu
        {
            get { return _printerstatu; }
            set { _printerstatu = value; RaisePropertyChanged("printerstatu"); }
        }
        /// <summary>
        /// ip and port start with preset strings and are never checked for format, so any text can
        /// be assigned.
        /// </summary>
        private string _ip = "192.168.1.100";
        public string ip
        {
            get { return _ip; }
            set { _ip = value; RaisePropertyChanged("ip"); }
        }
        private string _port = "9100";
        public string port
        {
            get { return _port; }
            set { _port = value; RaisePropertyChanged("port"); }
        }

        /// <summary>
        /// printflag and pcprintflag start at "N", but no
        /// computed text depends on them.
        /// </summary>
        private string _printflag = "N";
        public string printflag
        {
            get { return _printflag; }
            set { _printflag = value; RaisePropertyChanged("printflag"); }
        }
        private string _pcprintflag = "N";
        public string pcprintflag
        {
            get { return _pcprintflag; }
            set { _pcprintflag = value; RaisePropertyChanged("pcprintflag"); }
        }

        /// <summary>
        /// divername starts empty and baudname starts at "115200" as a string, so a numeric use
        /// needs parsing.
        /// </summary>
        private string _divername = "";
        public string divername
        {
            get { return _divername; }
            set { _divername = value; RaisePropertyChanged("divername"); }
        }
        private string _baudname = "115200";
        public string baudname
        {
            get { return _baudname; }
            set { _baudname = value; RaisePropertyChanged("baudname"); }
        }

        private string _status_msg = "";
        public string status_msg
        {
            get { return _status_msg; }
            set { _status_msg = value; RaisePropertyChanged("status_msg"); }
        }

        private string _comno = "";
        public string comno
        {
            get { return _comno; }
            set { _comno = value; RaisePropertyChanged("comno"); }
        }
        private string _kitchenids;
        public string kitchenids
        {
            get { return _kitchenids; }
            set { _kitchenids = value; RaisePropertyChanged("kitchenids"); }
        }
        private string _ponotype;
        public string ponotype
        {
            get { return _ponotype; }
            set { _ponotype = value; RaisePropertyChanged("ponotype"); }
        }
        private string _opertype;
        public string opertype
        {
            get { return _opertype; }
            set { _opertype = value; RaisePropertyChanged("opertype"); }
        }
        /// <summary>
        /// dishlist starts as an empty collection, so it is non-null until null is assigned. Adding
        /// or removing items notifies through the collection itself; only replacing the whole
        /// collection raises dishlist.
        /// </summary>
        private ObservableCollection<t_print_infoDto> _dishlist = new ObservableCollection<t_print_infoDto>();
        public ObservableCollection<t_print_infoDto> dishlist
        {
            get { return _dishlist; }
            set { _dishlist = value; RaisePropertyChanged("dishlist"); }
        }

        /// <summary>
        /// printsigntype and labeltype are ints that start at 1.
        /// </summary>
        private int _printsigntype = 1;
        public int printsigntype
        {
            get { return _printsigntype; }
            set { _printsigntype = value; RaisePropertyChanged("printsigntype"); }
        }
        private int _labeltype = 1;
        public int labeltype
        {
            get { return _labeltype; }
            set { _labeltype = value; RaisePropertyChanged("labeltype"); }
        }
        private string _machno = "";
        public string machno
        {
            get { return _machno; }
            set { _machno = value; RaisePropertyChanged("machno"); }
        }
        /// <summary>
        /// fmflag starts at the int default 0, while fmcount starts at 1 and fmtime at 100.
        /// </summary>
        private int _fmflag;
        public int fmflag
        {
            get { return _fmflag; }
            set { _fmflag = value; RaisePropertyChanged("fmflag"); }
        }
        private int _fmcount = 1;
        public int fmcount
        {
            get { return _fmcount; }
            set { _fmcount = value; RaisePropertyChanged("fmcount"); }
        }
        private int _fmtime = 100;
        public int fmtime
        {
            get { return _fmtime; }
            set { _fmtime = value; RaisePropertyChanged("fmtime"); }
        }
    }
}
