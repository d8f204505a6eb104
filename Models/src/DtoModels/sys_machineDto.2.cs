/*
 * Describes one registered machine in a company and store: its code, serial numbers, local service
 * address, version, token, and its last user, address and time. It also holds several per-feature
 * string settings. Read-only display properties combine code, localhost and masterflag into
 * labels. The last three properties hold a host-status colour, message and flag, and they are the
 * only ones whose setters raise PropertyChanged through BaseModel, so a bound view refreshes for
 * them alone. Times such as createtime, lasttime and updatetime are kept as strings exactly as
 * supplied, with no parsing.
 */
using System;

namespace Models.DtoModels
{
    public class sys_machineDto : BaseModel
    {
        /// <summary>
        /// These three fields back the notifying status properties at the end of the class; the
        /// colour starts as "Black".
        /// </summary>
        private string _hostMachineStatusColor = "Black";
        /// <summary>
        /// The status message starts as a fixed placeholder that stays until a caller assigns a
        /// real message.
        /// </summary>
        private string _hostMachineStatusMsg = "未获取";
        /// <summary>
        /// The status flag starts true, so a machine reads as true before any status has been
        /// assigned.
        /// </summary>
        private bool _hostMachineStatus = true;
        private int _clienttype;
        public int clienttype
        {
            get
            {
                return _clienttype;
            }
            set
            {
                _clienttype = value;
            }
        }

        private string _gettakeoutorder;
        public string gettakeoutorder
        {
            get
            {
                return _gettakeoutorder;
            }
            set
            {
                _gettakeoutorder = value;
            }
        }

        private string _code;
        public string code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }

        private string _vipmoney;
        public string vipmoney
        {
            get
            {
                return _vipmoney;
            }
            set
            {
                _vipmoney = value;
            }
        }

        private string _getmallorder;
        public string getmallorder
        {
            get
            {
                return _getmallorder;
            }
            set
            {
                _getmallorder = value;
            }
        }

        private int _spid;
        public int spid
        {
            get
            {
                return _spid;
            }
            set
            {
                _spid = value;
            }
        }

        private string _notify;
        public string notify
        {
            get
            {
                return _notify;
            }
            set
            {
                _notify = value;
            }
        }

        private string _vcode;
        public string vcode
        {
            get
            {
                return _vcode;
            }
            set
            {
                _vcode = value;
            }
        }

        private int _sid;
        public int sid
        {
            get
            {
                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        private string _serialno;
        public string serialno
        {
            get
            {
                return _serialno;
            }
            set
            {
                _serialno = value;
            }
        }

        private int _stopflag;
        public int stopflag
        {
            get
            {
                return _stopflag;
            }
            set
            {
                _stopflag = value;
            }
        }

        private string _updbflag;
        public string updbflag
        {
            get
            {
                return _updbflag;
            }
            set
            {
                _updbflag = value;
            }
        }

        /// <summary>
        /// id is a plain int with no default, so an unsaved instance reads 0.
        /// </summary>
        private int _id;
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        private string _terminalsn_leshua;
        public string terminalsn_leshua
        {
            get
            {
                return _terminalsn_leshua;
            }
            set
            {
                _terminalsn_leshua = value;
            }
        }

        private string _serialnonew;
        public string serialnonew
        {
            get
            {
                return _serialnonew;
            }
            set
            {
                _serialnonew = value;
            }
        }

        private string _localhost;
        public string localhost
        {
            get
            {
                return _localhost;
            }
            set
            {
                _localhost = value;
            }
        }

        private string _createtime;
        public string createtime
        {
            get
            {
                return _createtime;
            }
            set
            {
                _createtime = value;
            }
        }

        private string _lastip;
        public string lastip
        {
            get
            {
                return _lastip;
            }
            set
            {
                _lastip = value;
            }
        }

        private string _vipcharge;
        public string vipcharge
        {
            get
            {
                return _vipcharge;
            }
            set
            {
                _vipcharge = value;
            }
        }

        private string _operid;
        public string operid
        {
            get
            {
                return _operid;
            }
            set
            {
                _operid = value;
            }
        }

        private string _version;
        public string version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        private string _token;
        public string token
        {
            get
            {
                return _token;
            }
            set
            {
                _token = value;
            }
        }

        private string _lasttime;
        public string lasttime
        {
            get
            {
                return _lasttime;
            }
            set
            {
                _lasttime = value;
            }
        }

        private string _lastuserid;
        public string lastuserid
        {
            get
            {
                return _lastuserid;
            }
            set
            {
                _lastuserid = value;
            }
        }

        private string _lastuser;
        public string lastuser
        {
            get
            {
                return _lastuser;
            }
            set
            {
                _lastuser = value;
            }
        }

        /// <summary>
        /// masterflag decides the label in displayMachine: 0 gives the secondary prefix and any
        /// other value gives the primary prefix.
        /// </summary>
        private int _masterflag;
        public int masterflag
        {
            get
            {
                return _masterflag;
            }
            set
            {
                _masterflag = value;
            }
        }

        private string _opername;
        public string opername
        {
            get
            {
                return _opername;
            }
            set
            {
                _opername = value;
            }
        }

        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private string _updatetime;
        public string updatetime
        {
            get
            {
                return _updatetime;
            }
            set
            {
                _updatetime = value;
            }
        }

        private string _lastver;
        public string lastver
        {
            get
            {
                return _lastver;
            }
            set
            {
                _lastver = value;
            }
        }

        public string displaymachine
        {
            get
            {
                return $"{code}--{localhost}";
            }
        }
        public string displaysetmachine
        {
            get
            {
                if (string.IsNullOrWhiteSpace(localhost))
                {
                    return $"{code}";
                }
                var qhhttplocalhost = localhost.Replace("http://", "");
                return $"{code}--{qhhttplocalhost}";
            }
        }
        public string qhhttplocalhost
        {
            get
            {
                if (string.IsNullOrWhiteSpace(localhost))
                {
                    return localhost;
                }
                return localhost.Replace("http://", "");
            }
        }
        /// <summary>
        /// This differs from displaymachine only by letter case, so bindings must spell it exactly.
        /// Example: masterflag 0 with code "01" gives the secondary prefix followed by "01", while
        /// masterflag 1 or 2 gives the primary prefix.
        /// </summary>
        public string displayMachine
        {
            get
            {
                if (masterflag==0)
                {
                    return "副机"+code;
                }
                else
                {
                    return "主机" + code;

                }
 
            } 
        }
        /// <summary>
        /// The setter raises the notification even when the new value equals the old one. The
        /// string passed must match the property name or bound views will not update.
        /// </summary>
        public string HostMachineStatusColor
        {
            get {
                return _hostMachineStatusColor; }
            set
            {
                _hostMachineStatusColor = value;
                RaisePropertyChanged("HostMachineStatusColor");
            }
        }
        public string HostMachineStatusMsg
        {
            get { return _hostMachineStatusMsg; }
            set {
                _hostMachineStatusMsg = value;
                RaisePropertyChanged("HostMachineStatusMsg");
            }
        }

        /// <summary>
        /// The flag is independent of the colour and message, so a caller that changes one must set
        /// the others itself to keep them consistent.
        /// </summary>
        public bool HostMachineStatus
        {
            get { return _hostMachineStatus; }
            set
            {
                _hostMachineStatus = value;
                RaisePropertyChanged("HostMachineStatus");
            }
        }
    }

}
