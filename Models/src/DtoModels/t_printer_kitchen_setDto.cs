/*
 * Holds one kitchen printer setting for a store: the print group code and name, the printer and
 * its connection strings, paper width and height, copy counts, and one int per order event named
 * in the doc comments. typeid and areatype carry the dish category and area restrictions, and
 * billno and tablename sit beside the configuration as plain strings. Every property is a bare
 * get/set over a private field with no checks, so any value, including null, empty or negative, is
 * stored as given. Only spid, printdish, printsigntype and printtypeorder have explicit initial
 * values, and of those only printtypeorder starts non-zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DtoModels
{
    /// <summary>
    /// Serializable lets runtime serializers copy every private backing field directly; none of the
    /// setters here call a notification method, so edits through them are stored silently.
    /// </summary>
    [Serializable]
    public class t_printer_kitchen_setDto : BaseModel
    {
        #region Model
        /// <summary>
        /// An explicit 0 matches the int default, so an unsaved setting and one assigned spid 0
        /// look the same.
        /// </summary>
        private int _spid = 0;
        private int _sid;
        private string _code;
        private string _name;
        private string _printername;
        /// <summary>
        /// Kitchen and bill copy counts are held as strings, so a reader must parse them; null,
        /// empty or non-numeric text is stored without complaint.
        /// </summary>
        private string _pono;
        private string _chkno;
        private string _remark;
        private string _pagetype;
        /// <summary>
        /// Width and height are plain ints with no unit or range check; both stay 0 until assigned.
        /// </summary>
        private int _width;
        private int _height;
        private int _printtype;
        /// <summary>
        /// stopflag, printflag and pcprintflag are ints rather than bools, so nothing limits them
        /// to 0 or 1.
        /// </summary>
        private int _stopflag;
        private string _comno;
        /// <summary>
        /// Per its doc comment this holds a shared printer name rather than an address, whatever
        /// the property name suggests; no format is checked.
        /// </summary>
        private string _ip;
        private int _printflag;
        private int _pcprintflag;
        private string _divername;
        private string _baudname;
        /// <summary>
        /// defflag and opertype have no documented values in this class and both start at 0.
        /// </summary>
        private int _defflag;
        private int _opertype;
        private int _printstyle;
        /// <summary>
        /// Starts at 0, the doc comment's no value, so a fresh setting reads as not printing dishes
        /// until set to 1; values other than 0 and 1 are not rejected.
        /// </summary>
        private int _printdish=0;
        private string _dishid;
        /// <summary>
        /// An explicit 0 equals the int default and adds no meaning of its own.
        /// </summary>
        private int _printsigntype=0;
        private string _billflag;
        private int _printway;
        /// <summary>
        /// The area and dish category restrictions are free-form strings that are not parsed here;
        /// null means neither has been assigned.
        /// </summary>
        private string _areatype;
        private string _typeid;
        /// <summary>
        /// From yjorder to ztorder, each event named in the doc comments has its own int rather
        /// than an entry in a shared collection, so a new event needs another field and property
        /// pair; any int is accepted.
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
        /// ydorder has the same doc comment as ydaorder, yet they are separate fields set
        /// independently, so a caller must pick the right one by name.
        /// </summary>
        private int _ydorder;
        private int _jcorder;
        private int _kdorder;
        private int _gqorder;
        private int _yajorder;
        private int _btorder;
        private int _gzorder;
        private int _qhorder;
        private int _zcorder;
        private int _ztorder;
        /// <summary>
        /// alltypeid is a string kept beside the per-event ints and is not derived from them;
        /// setting it changes none of those fields.
        /// </summary>
        private string _alltypeid;
        /// <summary>
        /// The only field that starts non-zero: a new setting has printtypeorder 1 until assigned,
        /// while every other int starts at 0.
        /// </summary>
        private int _printtypeorder = 1;
        /// <summary>
        /// fmflag, fmcount and fmtime are independent ints with no range checks; zero or negative
        /// values are stored as given.
        /// </summary>
        private int _fmflag;
        private int _fmcount;
        private int _fmtime;
        private int _ireptype;
        /// <summary>
        /// billno and tablename sit beside the printer configuration as plain strings and stay null
        /// until a caller assigns them.
        /// </summary>
        private string _billno;
        private string _tablename;
        public int spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        /// <summary>
        /// 门店编号
        /// </summary>
        public int sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        /// <summary>
        /// 打印组别编码
        /// </summary>
        public string code
        {
            set { _code = value; }
            get { return _code; }
        }
        /// <summary>
        /// 打印组别名称
        /// </summary>
        public string name
        {
            set { _name = value; }
            get { return _name; }
        }
        /// <summary>
        /// 打印机名称
        /// </summary>
        public string printername
        {
            set { _printername = value; }
            get { return _printername; }
        }
        /// <summary>
        /// 厨打联数
        /// </summary>
        public string pono
        {
            set { _pono = value; }
            get { return _pono; }
        }
        /// <summary>
        /// 账单联数
        /// </summary>
        public string chkno
        {
            set { _chkno = value; }
            get { return _chkno; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// 页码类型
        /// </summary>
        public string pagetype
        {
            set { _pagetype = value; }
            get { return _pagetype; }
        }
        /// <summary>
        /// 打印宽度
        /// </summary>
        public int width
        {
            set { _width = value; }
            get { return _width; }
        }
        /// <summary>
        /// 打印长度
        /// </summary>
        public int height
        {
            set { _height = value; }
            get { return _height; }
        }
        /// <summary>
        /// 打印机类型
        /// </summary>
        public int printtype
        {
            set { _printtype = value; }
            get { return _printtype; }
        }
        public int stopflag
        {
            set { _stopflag = value; }
            get { return _stopflag; }
        }
        /// <summary>
        /// 网点号
        /// </summary>
        public string comno
        {
            set { _comno = value; }
            get { return _comno; }
        }
        /// <summary>
        /// 打印机共享名称
        /// </summary>
        public string ip
        {
            set { _ip = value; }
            get { return _ip; }
        }
        public int printflag
        {
            set { _printflag = value; }
            get { return _printflag; }
        }
        public int pcprintflag
        {
            set { _pcprintflag = value; }
            get { return _pcprintflag; }
        }
        public string divername
        {
            set { _divername = value; }
            get { return _divername; }
        }
        public string baudname
        {
            set { _baudname = value; }
            get { return _baudname; }
        }
        public int defflag
        {
            set { _defflag = value; }
            get { return _defflag; }
        }
        public int opertype
        {
            set { _opertype = value; }
            get { return _opertype; }
        }
        /// <summary>
        /// 标签打印模式,1-模式1
        /// </summary>
        public int printstyle
        {
            // Only mode 1 is documented; any other int is stored unchanged.
            set { _printstyle = value; }
            get { return _printstyle; }
        }
        /// <summary>
        /// 是否打印菜品 1是，0否
        /// </summary>
        public int printdish
        {
            set { _printdish = value; }
            get { return _printdish; }
        }
        public string dishid
        {
            set { _dishid = value; }
            get { return _dishid; }
        }
        public int printsigntype
        {
            set { _printsigntype = value; }
            get { return _printsigntype; }
        }
        public string billflag
        {
            set { _billflag = value; }
            get { return _billflag; }
        }
        public int printway
        {
            set { _printway = value; }
            get { return _printway; }
        }
        /// <summary>
        /// 线上厨打区域
        /// </summary>
        public string areatype
        {
            set { _areatype = value; }
            get { return _areatype; }
        }
        /// <summary>
        /// 菜品类别限制
        /// </summary>
        public string typeid
        {
            set { _typeid = value; }
            get { return _typeid; }
        }
        /// <summary>
        /// 缓存
        /// </summary>
        public int yjorder
        {
            set { _yjorder = value; }
            get { return _yjorder; }
        }
        /// <summary>
        /// 装菜
        /// </summary>
        public int jzorder
        {
            set { _jzorder = value; }
            get { return _jzorder; }
        }
        /// <summary>
        /// 要打单
        /// </summary>
        public int ydaorder
        {
            set { _ydaorder = value; }
            get { return _ydaorder; }
        }
        /// <summary>
        /// 起菜
        /// </summary>
        public int cporder
        {
            set { _cporder = value; }
            get { return _cporder; }
        }
        /// <summary>
        /// 特厨
        /// </summary>
        public int tcorder
        {
            set { _tcorder = value; }
            get { return _tcorder; }
        }
        /// <summary>
        /// 传菜
        /// </summary>
        public int ccorder
        {
            set { _ccorder = value; }
            get { return _ccorder; }
        }
        /// <summary>
        /// 切菜
        /// </summary>
        public int qcorder
        {
            set { _qcorder = value; }
            get { return _qcorder; }
        }
        /// <summary>
        /// 催菜
        /// </summary>
        public int czorder
        {
            set { _czorder = value; }
            get { return _czorder; }
        }
        /// <summary>
        /// 进单
        /// </summary>
        public int jborder
        {
            set { _jborder = value; }
            get { return _jborder; }
        }
        /// <summary>
        /// 要打单
        /// </summary>
        public int ydorder
        {
            set { _ydorder = value; }
            get { return _ydorder; }
        }
        /// <summary>
        /// 加菜单
        /// </summary>
        public int jcorder
        {
            set { _jcorder = value; }
            get { return _jcorder; }
        }
        /// <summary>
        /// 退单
        /// </summary>
        public int kdorder
        {
            set { _kdorder = value; }
            get { return _kdorder; }
        }
        /// <summary>
        /// 退菜
        /// </summary>
        public int gqorder
        {
            set { _gqorder = value; }
            get { return _gqorder; }
        }
        /// <summary>
        /// 预结单
        /// </summary>
        public int yajorder
        {
            set { _yajorder = value; }
            get { return _yajorder; }
        }
        /// <summary>
        /// 菜品变动
        /// </summary>
        public int btorder
        {
            set { _btorder = value; }
            get { return _btorder; }
        }
        /// <summary>
        /// 改单
        /// </summary>
        public int gzorder
        {
            set { _gzorder = value; }
            get { return _gzorder; }
        }
        /// <summary>
        /// 缓菜
        /// </summary>
        public int qhorder
        {
            set { _qhorder = value; }
            get { return _qhorder; }
        }
        /// <summary>
        /// 凑菜
        /// </summary>
        public int zcorder
        {
            set { _zcorder = value; }
            get { return _zcorder; }
        }
        /// <summary>
        /// 暂停打印
        /// </summary>
        public int ztorder
        {
            set { _ztorder = value; }
            get { return _ztorder; }
        }

        /// <summary>
        /// 全部打印
        /// </summary>
        public string alltypeid
        {
            set { _alltypeid = value; }
            get { return _alltypeid; }
        }
        /// <summary>
        /// 打印左右排序
        /// </summary>
        public int printtypeorder
        {
            set { _printtypeorder = value; }
            get { return _printtypeorder; }
        }
        public int fmflag
        {
            set { _fmflag = value; }
            get { return _fmflag; }
        }
        public int fmcount
        {
            set { _fmcount = value; }
            get { return _fmcount; }
        }
        public int fmtime
        {
            set { _fmtime = value; }
            get { return _fmtime; }
        }
        public int ireptype
        {
            set { _ireptype = value; }
            get { return _ireptype; }
        }
        public string billno
        {
            set { _billno = value; }
            get { return _billno; }
        }
        public string tablename
        {
            set { _tablename = value; }
            get { return _tablename; }
        }
        #endregion Model
        public string printtag { get; set; }
        public string labelflag { get; set; }
        public int unionproperty { get; set; }
    }
}
