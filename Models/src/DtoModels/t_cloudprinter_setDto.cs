/*
 * Holds one printer configuration record as a flat set of read-write values: identifiers, text
 * settings such as size, port and address, and integer flags and counts. Every property is a
 * private field with a getter and a setter that only assigns, with no checks or conversion, so a
 * stored value comes back unchanged. The code that fills or reads the record decides what the
 * values mean. No property reads or changes another, and no state is shared between them.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// Derives from BaseModel, but no setter here calls into it, so nothing in this class raises a
    /// notification when a value changes after a screen has bound to it.
    /// </summary>
    public class t_cloudprinter_setDto : BaseModel
    {

        #region 属性定义

        /// <summary>
        /// spid and sid are plain integers that start at 0, so a record whose values were never
        /// assigned keeps 0 and cannot be told apart from an explicit 0.
        /// </summary>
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

        /// <summary>
        /// Text properties start as null, not an empty string, until assigned, so code that
        /// concatenates or compares them should expect null.
        /// </summary>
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

        private string _pono;
        public string pono
        {
            get
            {
                return _pono;
            }
            set
            {
                _pono = value;
            }
        }

        private string _chkno;
        public string chkno
        {
            get
            {
                return _chkno;
            }
            set
            {
                _chkno = value;
            }
        }

        private string _remark;
        public string remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }

        private string _pagetype;
        public string pagetype
        {
            get
            {
                return _pagetype;
            }
            set
            {
                _pagetype = value;
            }
        }

        /// <summary>
        /// width and height are kept as strings, so no numeric range or unit is enforced here. Any
        /// text is accepted, including an empty or non-numeric one, and whoever uses them as sizes
        /// has to parse them and handle failure.
        /// </summary>
        private string _width;
        public string width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }

        private string _height;
        public string height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// printtype and the other int flags below accept any int value, and no set of allowed
        /// codes is checked on assignment.
        /// </summary>
        private int _printtype;
        public int printtype
        {
            get
            {
                return _printtype;
            }
            set
            {
                _printtype = value;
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

        /// <summary>
        /// comno and ip are both stored as free text without format validation, so a malformed
        /// value only shows up where it is used.
        /// </summary>
        private string _comno;
        public string comno
        {
            get
            {
                return _comno;
            }
            set
            {
                _comno = value;
            }
        }

        private string _ip;
        public string ip
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
            }
        }

        private int _printflag;
        public int printflag
        {
            get
            {
                return _printflag;
            }
            set
            {
                _printflag = value;
            }
        }

        private string _divername;
        public string divername
        {
            get
            {
                return _divername;
            }
            set
            {
                _divername = value;
            }
        }

        private string _baudname;
        public string baudname
        {
            get
            {
                return _baudname;
            }
            set
            {
                _baudname = value;
            }
        }

        /// <summary>
        /// defflag is an int like the other flags, not a bool, so values other than 0 and 1 can be
        /// stored.
        /// </summary>
        private int _defflag;
        public int defflag
        {
            get
            {
                return _defflag;
            }
            set
            {
                _defflag = value;
            }
        }

        private int _opertype;
        public int opertype
        {
            get
            {
                return _opertype;
            }
            set
            {
                _opertype = value;
            }
        }

        private int _printsigntype;
        public int printsigntype
        {
            get
            {
                return _printsigntype;
            }
            set
            {
                _printsigntype = value;
            }
        }

        private int _printway;
        public int printway
        {
            get
            {
                return _printway;
            }
            set
            {
                _printway = value;
            }
        }

        private int _labeltype;
        public int labeltype
        {
            get
            {
                return _labeltype;
            }
            set
            {
                _labeltype = value;
            }
        }

        /// <summary>
        /// machno is text, the same type as machno on the deposit records, so the two can be
        /// compared directly as strings.
        /// </summary>
        private string _machno;
        public string machno
        {
            get
            {
                return _machno;
            }
            set
            {
                _machno = value;
            }
        }

        /// <summary>
        /// fmflag, fmcount and fmtime are three independent ints: setting one neither adjusts nor
        /// validates the others, so keeping them consistent is left to the code that fills them.
        /// </summary>
        private int _fmflag;
        public int fmflag
        {
            get
            {
                return _fmflag;
            }
            set
            {
                _fmflag = value;
            }
        }

        private int _fmcount;
        public int fmcount
        {
            get
            {
                return _fmcount;
            }
            set
            {
                _fmcount = value;
            }
        }

        private int _fmtime;
        public int fmtime
        {
            get
            {
                return _fmtime;
            }
            set
            {
                _fmtime = value;
            }
        }


        #endregion


    }
}
