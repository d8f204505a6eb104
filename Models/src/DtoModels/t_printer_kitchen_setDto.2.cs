/*
 * Gathers forty-five settings into one mutable data object derived from BaseModel. Every public
 * property simply returns or replaces its own private backing field, so there is no validation, no
 * derived value and no link between properties: setting one never changes another. A new instance
 * holds 0 in every int and null in every string until a caller assigns them.
 */
using System;
using Models.Util;

namespace Models.DtoModels
{
    /// <summary>
    /// Field-based serializers honour [Serializable] by writing the private fields, so renaming or
    /// retyping a _-prefixed field changes the serialized form even when the public properties are
    /// untouched, while property-based serializers follow the public names instead.
    /// </summary>
    [Serializable]
    public class t_printer_kitchen_setDto : BaseModel
    {
        /// <summary>
        /// spid and sid default to 0, and nothing here requires them to be set or distinct, so a
        /// reader cannot tell an unset value from an explicit zero.
        /// </summary>
        private int _spid;
        private int _sid;
        /// <summary>
        /// code, name, pono, chkno and remark are strings that start as null; empty and whitespace
        /// text are stored as given, so readers should test for null and empty alike.
        /// </summary>
        private string _code;
        private string _name;
        /// <summary>
        /// printername is kept separately from name; the class never fills one from the other.
        /// </summary>
        private string _printername;
        private string _pono;
        private string _chkno;
        private string _remark;
        /// <summary>
        /// pagetype is text and is never compared with width or height; the class keeps no relation
        /// among the three.
        /// </summary>
        private string _pagetype;
        /// <summary>
        /// width and height accept any int, including 0 and negatives, and no unit or range is
        /// checked here.
        /// </summary>
        private int _width;
        private int _height;
        private int _printtype;
        /// <summary>
        /// stopflag, printflag, pcprintflag and defflag are ints rather than bools, so any integer
        /// can be stored, not only 0 and 1; tests written as == 1 and != 0 give different answers
        /// for a stored 2.
        /// </summary>
        private int _stopflag;
        /// <summary>
        /// comno and ip are plain strings with no format check: any text, well-formed or not, is
        /// kept as assigned, and both may hold values at the same time.
        /// </summary>
        private string _comno;
        private string _ip;
        private int _printflag;
        private int _pcprintflag;
        /// <summary>
        /// divername and baudname are strings, so numeric-looking values compare as text, for
        /// example 12 and 012 count as different.
        /// </summary>
        private string _divername;
        private string _baudname;
        private int _defflag;
        /// <summary>
        /// opertype, printstyle, printdish, printsigntype and printway are unrestricted ints; the
        /// class defines no constants or enum for them and rejects no value.
        /// </summary>
        private int _opertype;
        private int _printstyle;
        private int _printdish;
        /// <summary>
        /// dishid is a string although spid and sid are ints, so matching it against an int id
        /// needs a conversion by the caller, which can fail on non-numeric text.
        /// </summary>
        private string _dishid;
        private int _printsigntype;
        /// <summary>
        /// billflag is a string, unlike the int flag properties, so it starts as null rather than 0
        /// and must be compared as text.
        /// </summary>
        private string _billflag;
        private int _printway;
        private string _areatype;
        private string _typeid;
        /// <summary>
        /// The fifteen order properties from yjorder to btorder share one shape: each is an
        /// independent int defaulting to 0, and no code here checks them against each other, so
        /// duplicate or missing values are stored as given.
        /// </summary>
        private int _yjorder;
        private int _jzorder;
        private int _ydaorder;
        private int _cporder;
        private int _tcorder;
        private int _ccorder;
        private int _qcorder;
        private int _czorder;
        private int _jborder;
        /// <summary>
        /// ydorder and ydaorder are distinct fields despite their similar names; assigning one
        /// leaves the other at its own value.
        /// </summary>
        private int _ydorder;
        private int _jcorder;
        private int _kdorder;
        private int _gqorder;
        private int _yajorder;
        private int _btorder;
        private string _alltypeid;
        /// <summary>
        /// Each property below follows the same pattern: the getter returns its backing field and
        /// the setter overwrites it, with no null check, trimming or event raised.
        /// </summary>
        public int spid
        {
            get
            {
                return this._spid;
            }
            set
            {
                this._spid = value;
            }
        }
        public int sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }
        public string code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }
        public string name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
        public string printername
        {
            get
            {
                return this._printername;
            }
            set
            {
                this._printername = value;
            }
        }
        public string pono
        {
            get
            {
                return this._pono;
            }
            set
            {
                this._pono = value;
            }
        }
        public string chkno
        {
            get
            {
                return this._chkno;
            }
            set
            {
                this._chkno = value;
            }
        }
        public string remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }
        public string pagetype
        {
            get
            {
                return this._pagetype;
            }
            set
            {
                this._pagetype = value;
            }
        }
        public int width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }
        public int height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
            }
        }
        public int printtype
        {
            get
            {
                return this._printtype;
            }
            set
            {
                this._printtype = value;
            }
        }
        public int stopflag
        {
            get
            {
                return this._stopflag;
            }
            set
            {
                this._stopflag = value;
            }
        }
        public string comno
        {
            get
            {
                return this._comno;
            }
            set
            {
                this._comno = value;
            }
        }
        public string ip
        {
            get
            {
                return this._ip;
            }
            set
            {
                this._ip = value;
            }
        }
        public int printflag
        {
            get
            {
                return this._printflag;
            }
            set
            {
                this._printflag = value;
            }
        }
        public int pcprintflag
        {
            get
            {
                return this._pcprintflag;
            }
            set
            {
                this._pcprintflag = value;
            }
        }
        public string divername
        {
            get
            {
                return this._divername;
            }
            set
            {
                this._divername = value;
            }
        }
        public string baudname
        {
            get
            {
                return this._baudname;
            }
            set
            {
                this._baudname = value;
            }
        }
        public int defflag
        {
            get
            {
                return this._defflag;
            }
            set
            {
                this._defflag = value;
            }
        }
        public int opertype
        {
            get
            {
                return this._opertype;
            }
            set
            {
                this._opertype = value;
            }
        }
        public int printstyle
        {
            get
            {
                return this._printstyle;
            }
            set
            {
                this._printstyle = value;
            }
        }
        public int printdish
        {
            get
            {
                return this._printdish;
            }
            set
            {
                this._printdish = value;
            }
        }
        public string dishid
        {
            get
            {
                return this._dishid;
            }
            set
            {
                this._dishid = value;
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
                this._printsigntype = value;
            }
        }
        public string billflag
        {
            get
            {
                return this._billflag;
            }
            set
            {
                this._billflag = value;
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
            }
        }
        public string areatype
        {
            get
            {
                return this._areatype;
            }
            set
            {
                this._areatype = value;
            }
        }
        public string typeid
        {
            get
            {
                return this._typeid;
            }
            set
            {
                this._typeid = value;
            }
        }
        public int yjorder
        {
            get
            {
                return this._yjorder;
            }
            set
            {
                this._yjorder = value;
            }
        }
        public int jzorder
        {
            get
            {
                return this._jzorder;
            }
            set
            {
                this._jzorder = value;
            }
        }
        public int ydaorder
        {
            get
            {
                return this._ydaorder;
            }
            set
            {
                this._ydaorder = value;
            }
        }
        public int cporder
        {
            get
            {
                return this._cporder;
            }
            set
            {
                this._cporder = value;
            }
        }
        public int tcorder
        {
            get
            {
                return this._tcorder;
            }
            set
            {
                this._tcorder = value;
            }
        }
        public int ccorder
        {
            get
            {
                return this._ccorder;
            }
            set
            {
                this._ccorder = value;
            }
        }
        public int qcorder
        {
            get
            {
                return this._qcorder;
            }
            set
            {
                this._qcorder = value;
            }
        }
        public int czorder
        {
            get
            {
                return this._czorder;
            }
            set
            {
                this._czorder = value;
            }
        }
        public int jborder
        {
            get
            {
                return this._jborder;
            }
            set
            {
                this._jborder = value;
            }
        }
        public int ydorder
        {
            get
            {
                return this._ydorder;
            }
            set
            {
                this._ydorder = value;
            }
        }
        public int jcorder
        {
            get
            {
                return this._jcorder;
            }
            set
            {
                this._jcorder = value;
            }
        }
        public int kdorder
        {
            get
            {
                return this._kdorder;
            }
            set
            {
                this._kdorder = value;
            }
        }
        public int gqorder
        {
            get
            {
                return this._gqorder;
            }
            set
            {
                this._gqorder = value;
            }
        }
        public int yajorder
        {
            get
            {
                return this._yajorder;
            }
            set
            {
                this._yajorder = value;
            }
        }
        public int btorder
        {
            get
            {
                return this._btorder;
            }
            set
            {
                this._btorder = value;
            }
        }
        /// <summary>
        /// alltypeid is independent of typeid and areatype; assigning one leaves the others
        /// unchanged, so a caller that needs them in step must set each one.
        /// </summary>
        public string alltypeid
        {
            get
            {
                return this._alltypeid;
            }
            set
            {
                this._alltypeid = value;
            }
        }
    }
}
