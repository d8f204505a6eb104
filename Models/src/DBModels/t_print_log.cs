/*
 * Records one printed kitchen or order line: the bill and dish it came from, the printer it went
 * to, the table and area, quantities and prices, and a set of integer flags that mark what kind of
 * line it is. Each property only reads and writes its private field, so setting one value never
 * changes another. Related pairs such as old and new table, price and amount, or printer id and
 * name are each filled separately by whoever builds the record. Unset ints and decimals read as 0,
 * and an unset print time reads as DateTime.MinValue.
 */
using Model.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace Models.DBModels
{
    [LastUpdateDateTime("2024-08-20 10:00:00")]
    public class t_print_log : BaseModel
    {
        /// <summary>
        /// spid and sid are plain ints that default to 0, and nothing here ties them to a
        /// t_print_info row.
        /// </summary>
        private int _spid;

        /// <summary>
        /// 门店
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }

        private int _sid;

        /// <summary>
        /// 门店
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// billno, localbillno and realbillno are three independent 30-character strings, and none
        /// is derived from another, so a consumer must choose which one to match on.
        /// </summary>
        private string _billno;

        /// <summary>
        /// 单号
        /// </summary>
        [MaxLength(30)]
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }

        /// <summary>
        /// saleid, productid and dishid are each separate 20-character strings, and filling one
        /// does not fill the others.
        /// </summary>
        private string _saleid;

        /// <summary>
        /// 菜品
        /// </summary>
        [MaxLength(20)]
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }

        /// <summary>
        /// onlyid allows 20 characters while masteronlyid allows 30, so a value that fits
        /// masteronlyid can fail the limit on onlyid when both are validated.
        /// </summary>
        private string _onlyid;

        /// <summary>
        /// 唯一编码
        /// </summary>
        [MaxLength(20)]
        public string onlyid
        {
            get { return _onlyid; }
            set { _onlyid = value; }
        }

        private string _machno;

        /// <summary>
        /// 机号
        /// </summary>
        [MaxLength(20)]
        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }

        private string _dishid;

        /// <summary>
        /// 菜品类别
        /// </summary>
        [MaxLength(20)]
        public string dishid
        {
            get { return _dishid; }
            set { _dishid = value; }
        }

        /// <summary>
        /// The target printer appears three times: as this int and as the printercode and
        /// printername text further down. All three are stored independently, so pointing a line at
        /// another printer means setting each of them.
        /// </summary>
        private int _printerid;

        /// <summary>
        /// 打印发送设备
        /// </summary>
        public int printerid
        {
            get { return _printerid; }
            set { _printerid = value; }
        }

        /// <summary>
        /// As a decimal, qty can hold fractional amounts such as 0.5. Its sign is not restricted,
        /// so a negative quantity is stored as given.
        /// </summary>
        private decimal _qty;

        /// <summary>
        /// 数量
        /// </summary>
        public decimal qty
        {
            get { return _qty; }
            set { _qty = value; }
        }

        /// <summary>
        /// An unset value reads as DateTime.MinValue. The setter does not convert the value, so its
        /// Kind is whatever the assigned DateTime carries.
        /// </summary>
        private DateTime _printtime;

        /// <summary>
        /// 日期
        /// </summary>
        public DateTime printtime
        {
            get { return _printtime; }
            set { _printtime = value; }
        }

        private string _productname;

        /// <summary>
        /// 菜品名称
        /// </summary>
        [MaxLength(60)]
        public string productname
        {
            get { return _productname; }
            set { _productname = value; }
        }

        /// <summary>
        /// The table is kept as tablecode, tableid and the 60-character tablename, each set on its
        /// own.
        /// </summary>
        private string _tablecode;

        /// <summary>
        /// 台桌
        /// </summary>
        [MaxLength(20)]
        public string tablecode
        {
            get { return _tablecode; }
            set { _tablecode = value; }
        }

        /// <summary>
        /// Like the other flag fields, this accepts any int, and nothing limits it to 0 and 1.
        /// </summary>
        private int _prodchgflag;

        /// <summary>
        /// 更换菜品标记
        /// </summary>
        public int prodchgflag
        {
            get { return _prodchgflag; }
            set { _prodchgflag = value; }
        }

        private string _localbillno;

        /// <summary>
        /// 本机单号
        /// </summary>
        [MaxLength(30)]
        public string localbillno
        {
            get { return _localbillno; }
            set { _localbillno = value; }
        }

        /// <summary>
        /// Address and phone share this single 100-character string, so their combined length
        /// counts against the limit.
        /// </summary>
        private string _togoinfo;

        /// <summary>
        /// 外卖地址电话等
        /// </summary>
        [MaxLength(100)]
        public string togoinfo
        {
            get { return _togoinfo; }
            set { _togoinfo = value; }
        }

        /// <summary>
        /// The class gives no unit for this int, and it reads as 0 when never set.
        /// </summary>
        private int _timeout;

        public int timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        private string _realbillno;

        /// <summary>
        /// 真实单号
        /// </summary>
        [MaxLength(30)]
        public string realbillno
        {
            get { return _realbillno; }
            set { _realbillno = value; }
        }

        private string _ordernumber;

        /// <summary>
        /// 订单号
        /// </summary>
        [MaxLength(30)]
        public string ordernumber
        {
            get { return _ordernumber; }
            set { _ordernumber = value; }
        }

        /// <summary>
        /// takeoutsort is only stored; this class applies no ordering, so the value matters only to
        /// code that sorts by it.
        /// </summary>
        private int _takeout;

        /// <summary>
        /// 外卖
        /// </summary>
        public int takeout
        {
            get { return _takeout; }
            set { _takeout = value; }
        }

        private int _takeoutsort;

        /// <summary>
        /// 外卖排序
        /// </summary>
        public int takeoutsort
        {
            get { return _takeoutsort; }
            set { _takeoutsort = value; }
        }

        /// <summary>
        /// remark and memoname are two separate 100-character note fields, and writing one leaves
        /// the other unchanged.
        /// </summary>
        private string _remark;

        /// <summary>
        /// 菜品备注
        /// </summary>
        [MaxLength(100)]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// A head count that defaults to 0, so an unset value looks the same as a table opened with
        /// no guests.
        /// </summary>
        private int _personnum;

        /// <summary>
        /// 开台人数
        /// </summary>

        public int personnum
        {
            get { return _personnum; }
            set { _personnum = value; }
        }

        private string _servername;

        /// <summary>
        /// 服务人员名称
        /// </summary>
        [MaxLength(30)]
        public string servername
        {
            get { return _servername; }
            set { _servername = value; }
        }

        private string _printercode;

        /// <summary>
        /// 打印机编码
        /// </summary>
        [MaxLength(30)]
        public string printercode
        {
            get { return _printercode; }
            set { _printercode = value; }
        }

        private string _printername;

        /// <summary>
        /// 打印机名称
        /// </summary>
        [MaxLength(30)]
        public string printername
        {
            get { return _printername; }
            set { _printername = value; }
        }

        /// <summary>
        /// rramt is stored, not computed. For example, with qty 2 and rrprice 5.00, the amount
        /// stays at whatever was assigned, and it reads 10.00 only if the caller sets it so.
        /// </summary>
        private decimal _rrprice;
        /// <summary>
        /// 租赁价
        /// </summary>
        public decimal rrprice
        {
            get { return _rrprice; }
            set { _rrprice = value; }
        }

        private decimal _rramt;
        /// <summary>
        /// 租赁金额
        /// </summary>
        public decimal rramt
        {
            get { return _rramt; }
            set { _rramt = value; }
        }

        private string _areaid;

        /// <summary>
        /// 区域id
        /// </summary>
        [MaxLength(20)]
        public string areaid
        {
            get { return _areaid; }
            set { _areaid = value; }
        }

        private string _masteronlyid;

        /// <summary>
        /// 主菜惟一号
        /// </summary>
        [MaxLength(30)]
        public string masteronlyid
        {
            get { return _masteronlyid; }
            set { _masteronlyid = value; }
        }

        private string _memoname;

        /// <summary>
        /// 菜品备注
        /// </summary>
        [MaxLength(100)]
        public string memoname
        {
            get { return _memoname; }
            set { _memoname = value; }
        }

        private string _takecode;

        /// <summary>
        /// 取餐号
        /// </summary>
        [MaxLength(30)]
        public string takecode
        {
            get { return _takecode; }
            set { _takecode = value; }
        }

        /// <summary>
        /// Several joined table names share this one 80-character string, so the number of tables
        /// that fit depends on the length of their names.
        /// </summary>
        private string _allunitablenames;

        /// <summary>
        /// 联台桌名称
        /// </summary>
        [MaxLength(80)]
        public string allunitablenames
        {
            get { return _allunitablenames; }
            set { _allunitablenames = value; }
        }

        private string _tablename;

        /// <summary>
        /// 桌台的全名称
        /// </summary>
        [MaxLength(60)]
        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }

        /// <summary>
        /// newtablename and newtablecode, with oldtablename and oldtablecode further down, hold
        /// both ends of a table move. They are set independently of tablename and tablecode, which
        /// keep their own values.
        /// </summary>
        private string _newtablename;

        /// <summary>
        /// 桌台的全名称
        /// </summary>
        [MaxLength(60)]
        public string newtablename
        {
            get { return _newtablename; }
            set { _newtablename = value; }
        }

        private string _newtablecode;

        /// <summary>
        /// 新台桌
        /// </summary>
        [MaxLength(20)]
        public string newtablecode
        {
            get { return _newtablecode; }
            set { _newtablecode = value; }
        }

        private string _productid;

        /// <summary>
        /// 菜品名称
        /// </summary>
        [MaxLength(20)]
        public string productid
        {
            get { return _productid; }
            set { _productid = value; }
        }

        /// <summary>
        /// presentflag, showpromflag and combflag are ints, not bools, so any value a caller writes
        /// is kept unchanged.
        /// </summary>
        private int _presentflag;

        /// <summary>
        /// 是否赠送单
        /// </summary>
        public int presentflag
        {
            get { return _presentflag; }
            set { _presentflag = value; }
        }

        private int _showpromflag;

        /// <summary>
        /// 显示为促销菜
        /// </summary>
        public int showpromflag
        {
            get { return _showpromflag; }
            set { _showpromflag = value; }
        }

        private int _combflag;

        /// <summary>
        /// 是否组合菜单
        /// </summary>
        public int combflag
        {
            get { return _combflag; }
            set { _combflag = value; }
        }

        /// <summary>
        /// combgroupid and combid are separate 20-character strings, and they only make sense
        /// together with combflag, which is set on its own.
        /// </summary>
        private string _combgroupid;

        /// <summary>
        /// 组合组编码
        /// </summary>
        [MaxLength(20)]
        public string combgroupid
        {
            get { return _combgroupid; }
            set { _combgroupid = value; }
        }

        private string _combid;

        /// <summary>
        /// 组合ID
        /// </summary>
        [MaxLength(20)]
        public string combid
        {
            get { return _combid; }
            set { _combid = value; }
        }

        private string _tableid;

        /// <summary>
        /// 台桌ID标识
        /// </summary>
        [MaxLength(20)]
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }

        private string _unit;

        /// <summary>
        /// 单位（中文）
        /// </summary>
        [MaxLength(20)]
        public string unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// The return-print marker is an int like addflag below, and neither is checked against the
        /// other.
        /// </summary>
        private int _prnretflag;

        /// <summary>
        /// 退菜打印
        /// </summary>
        public int prnretflag
        {
            get { return _prnretflag; }
            set { _prnretflag = value; }
        }

        /// <summary>
        /// mealtype and billtype are int codes with no listed values in this class, so an unset
        /// record reads as type 0 for both.
        /// </summary>
        private int _mealtype;

        /// <summary>
        /// 就餐类型
        /// </summary>
        public int mealtype
        {
            get { return _mealtype; }
            set { _mealtype = value; }
        }

        private int _billtype;

        /// <summary>
        /// 挂单类型
        /// </summary>
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }

        /// <summary>
        /// typename is a display string and typesort a separate int, so the order they give comes
        /// only from typesort and never from comparing names.
        /// </summary>
        private string _typename;

        /// <summary>
        /// 类别名称
        /// </summary>
        [MaxLength(40)]
        public string typename
        {
            get { return _typename; }
            set { _typename = value; }
        }

        private int _typesort;

        /// <summary>
        /// 类别排序
        /// </summary>
        public int typesort
        {
            get { return _typesort; }
            set { _typesort = value; }
        }

        private int _addflag;

        /// <summary>
        /// 单品加退标识
        /// </summary>
        public int addflag
        {
            get { return _addflag; }
            set { _addflag = value; }
        }

        private int _dishzcflag;

        /// <summary>
        /// 菜品做厂标识
        /// </summary>
        public int dishzcflag
        {
            get { return _dishzcflag; }
            set { _dishzcflag = value; }
        }

        private string _oldtablename;

        /// <summary>
        /// 转前台桌名称
        /// </summary>
        [MaxLength(60)]
        public string oldtablename
        {
            get { return _oldtablename; }
            set { _oldtablename = value; }
        }

        private string _oldtablecode;

        /// <summary>
        /// 转前台桌号
        /// </summary>
        [MaxLength(20)]
        public string oldtablecode
        {
            get { return _oldtablecode; }
            set { _oldtablecode = value; }
        }

        /// <summary>
        /// The batch number is only stored. Nothing here increments it or checks it across lines of
        /// the same bill.
        /// </summary>
        private int _prnbatchnums;

        /// <summary>
        /// 批次序号
        /// </summary>
        public int prnbatchnums
        {
            get { return _prnbatchnums; }
            set { _prnbatchnums = value; }
        }

        /// <summary>
        /// This quantity is kept apart from qty, and the class neither subtracts it nor caps it at
        /// qty. For example, qty 3 with lssubqty 1 stays 3, and lssubqty 5 is stored as well.
        /// </summary>
        private decimal _lssubqty;

        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal lssubqty
        {
            get { return _lssubqty; }
            set { _lssubqty = value; }
        }

        /// <summary>
        /// 0 待打印, 1 已打印: InsertPrintLog leaves it to the column default, the printer queue
        /// (GetPrintLogListByID) and the job's lines (GetPrintLogListByMasterOnlyID) read status 0
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public new int status { get; set; }

        /// <summary>
        /// 打印状态（PrnModelBusiness.InsertPrintLog 写入）
        /// </summary>
        [MaxLength(50)]
        public string printStates { get; set; }

        /// <summary>
        /// 写入时的系统时间（毫秒，InsertPrintLog 写入）
        /// </summary>
        public DateTime createsystime { get; set; }

        /// <summary>
        /// 保存人ID（InsertPrintLog 写入）
        /// </summary>
        [MaxLength(30)]
        public string saveoperid { get; set; }

        /// <summary>
        /// 保存人名称（InsertPrintLog 写入）
        /// </summary>
        [MaxLength(30)]
        public string saveopername { get; set; }

        /// <summary>
        /// 打印机标识：GetPrintLogListByID 按它取打印机的队列
        /// </summary>
        [MaxLength(20)]
        public string ip { get; set; }

        /// <summary>
        /// 队列内序号：GetPrintLogListByID 按 createtime, repcountique 排序
        /// </summary>
        public int repcountique { get; set; }
    }
}
