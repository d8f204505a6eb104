/*
 * Carries the fields of a printer setup record: the ids spid and sid, a code and name, paper type
 * and size, device-related text fields and several integer flags. Every property is a plain
 * wrapper around its field; none raises a change notification, even though the class derives from
 * BaseModel. Integer fields start at 0 and string fields at null until assigned, and no setter
 * checks its value.
 */
namespace Models.DtoModels
{
    public class t_cloudprinter_setDto:BaseModel
    {
        /// <summary>
        /// Each field sits directly above the single property that reads and writes it.
        /// </summary>
        private int _spid;

        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        private int _sid;

        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        private string _code;

        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _name;

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _pono;

        public string pono
        {
            get { return _pono; }
            set { _pono = value; }
        }
        private string _chkno;

        public string chkno
        {
            get { return _chkno; }
            set { _chkno = value; }
        }
        private string _remark;

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        private string _pagetype;

        public string pagetype
        {
            get { return _pagetype; }
            set { _pagetype = value; }
        }
        /// <summary>
        /// width and height are strings here, unlike the double sizes in the second-screen
        /// settings, so numeric use needs parsing and must handle null or empty text.
        /// </summary>
        private string _width;

        public string width
        {
            get { return _width; }
            set { _width = value; }
        }
        private string _height;

        public string height
        {
            get { return _height; }
            set { _height = value; }
        }
        /// <summary>
        /// No meaning is attached to printtype or the other integer codes in this class; any int is
        /// accepted.
        /// </summary>
        private int _printtype;

        public int printtype
        {
            get { return _printtype; }
            set { _printtype = value; }
        }
        private int _stopflag;

        public int stopflag
        {
            get { return _stopflag; }
            set { _stopflag = value; }
        }
        private string _comno;

        public string comno
        {
            get { return _comno; }
            set { _comno = value; }
        }
        /// <summary>
        /// ip is free text; no address format is checked on assignment.
        /// </summary>
        private string _ip;

        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }
        private int _printflag;

        public int printflag
        {
            get { return _printflag; }
            set { _printflag = value; }
        }
        private string _divername;

        public string divername
        {
            get { return _divername; }
            set { _divername = value; }
        }
        private string _baudname;

        public string baudname
        {
            get { return _baudname; }
            set { _baudname = value; }
        }
        private int _defflag;

        public int defflag
        {
            get { return _defflag; }
            set { _defflag = value; }
        }
        private int _opertype;

        public int opertype
        {
            get { return _opertype; }
            set { _opertype = value; }
        }
        private int _printsigntype;

        public int printsigntype
        {
            get { return _printsigntype; }
            set { _printsigntype = value; }
        }
        private int _printway;

        public int printway
        {
            get { return _printway; }
            set { _printway = value; }
        }
    }
}
