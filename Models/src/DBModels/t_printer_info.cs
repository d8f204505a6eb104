/*
 * Holds one printer's settings as a mutable record: every public property reads and writes its
 * private backing field with no checks, so any value can be stored, including null strings,
 * negative ints or over-long text. The MaxLength attributes are metadata for DataAnnotations
 * validation or schema mapping; the setters never check them. Unset ints read 0 and unset strings
 * read null. Several values that look numeric are kept as strings limited to 10 characters, while
 * the last five settings are ints.
 */
using Model.Attributes;
using System.ComponentModel.DataAnnotations;
//打印机配置
namespace Models.DBModels
{
    [LastUpdateDateTime("2024-03-20 10:00:00")]
    public class t_printer_info : BaseModel
    {
        /// <summary>
        /// These fields are the only state, and the properties below add no logic, so a read always
        /// returns exactly what was last written, or the type default.
        /// </summary>
        private int _spid;//spid登录ID
        private int _sid;//sid分店ID
        private string _code;//打印机编码
        private string _name;//打印机名称
        private string _pono;
        private string _chkno;
        private string _remark;//备注
        private string _pagetype;
        private string _opertype;
        private string _ponotype;
        private string _width;
        private string _height;
        private string _printtype;
        private string _dishnames;
        private string _stopflag;
        private string _port;
        private string _comno;
        private string _ip;
        private string _printflag;
        private string _divername;
        private string _baudname;
        private int _printsigntype;
        private int _printway;
        private int _fmflag;
        private int _fmcount;
        private int _fmtime;

        /// <summary>
        /// 用户ID
        /// </summary>
        public int spid { get => _spid; set => _spid = value; }
        public int sid { get => _sid; set => _sid = value; }
        /// <summary>
        /// A code longer than 30 characters still assigns without error; it only fails where
        /// something checks the attribute, such as a validator or a database column of that size.
        /// </summary>
        [MaxLength(30)]
        public string code { get => _code; set => _code = value; }
        [MaxLength(50)]
        public string name { get => _name; set => _name = value; }
        [MaxLength(50)]
        public string pono { get => _pono; set => _pono = value; }
        [MaxLength(30)]
        public string chkno { get => _chkno; set => _chkno = value; }
        [MaxLength(100)]
        public string remark { get => _remark; set => _remark = value; }
        [MaxLength(30)]
        public string pagetype { get => _pagetype; set => _pagetype = value; }
        [MaxLength(10)]
        public string opertype { get => _opertype; set => _opertype = value; }
        [MaxLength(10)]
        public string ponotype { get => _ponotype; set => _ponotype = value; }
        /// <summary>
        /// width and height are text rather than numbers, so any arithmetic on them needs a parse
        /// first, and an empty or null value has to be handled there.
        /// </summary>
        [MaxLength(10)]
        public string width { get => _width; set => _width = value; }
        [MaxLength(10)]
        public string height { get => _height; set => _height = value; }
        [MaxLength(10)]
        public string printtype { get => _printtype; set => _printtype = value; }
        [MaxLength(50)]
        public string dishnames { get => _dishnames; set => _dishnames = value; }
        [MaxLength(10)]
        public string stopflag { get => _stopflag; set => _stopflag = value; }
        [MaxLength(10)]
        public string port { get => _port; set => _port = value; }
        [MaxLength(10)]
        public string comno { get => _comno; set => _comno = value; }
        /// <summary>
        /// An IPv4 dotted string is at most 15 characters, so it fits within the 20 allowed here.
        /// </summary>
        [MaxLength(20)]
        public string ip { get => _ip; set => _ip = value; }
        [MaxLength(10)]
        public string printflag { get => _printflag; set => _printflag = value; }
        [MaxLength(30)]
        public string divername { get => _divername; set => _divername = value; }
        [MaxLength(10)]
        public string baudname { get => _baudname; set => _baudname = value; }
        /// <summary>
        /// From here on the settings are ints, so an unset value reads 0 rather than null, and a 0
        /// cannot be told apart from one set on purpose.
        /// </summary>
        public int printsigntype { get => _printsigntype; set => _printsigntype = value; }
        public int printway { get => _printway; set => _printway = value; }
        public int fmflag { get => _fmflag; set => _fmflag = value; }
        public int fmcount { get => _fmcount; set => _fmcount = value; }
        public int fmtime { get => _fmtime; set => _fmtime = value; }



    }
}
