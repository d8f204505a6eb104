/*
 * Holds one sale bill as a mutable, serializable record. It has header fields, amount fields, two
 * child collections for line items and payments, and a few read-only values computed on each read.
 * Almost every property is a plain get/set with no checks, so a property holds whatever a caller
 * last assigned. Only IsSelected raises a change notification, through RaisePropertyChanged from
 * BaseModel, so a bound list can follow the selection. Changes to other properties raise nothing,
 * including billtype, which drives displaybilltype. The two collections start null and must be
 * assigned before use.
 */
namespace Models.DtoModels
{
    /// <summary>
    /// 销售单据
    /// </summary>
    [System.Serializable]
    public class t_sale_masterDto : BaseModel
    {
        #region 实体属性定义
        /// <summary>
        /// Backing fields keep the language defaults until set: 0 for numbers, null for strings.
        /// For example, spid reads 0 and billno reads null on a new bill.
        /// </summary>
        private int _spid;
        private int _sid;
        private string _saleid;
        private string _billno;
        /// <summary>
        /// A bill that never had billdate assigned reads DateTime.MinValue, not the current date.
        /// </summary>
        private System.DateTime _billdate;
        private string _tableid;
        private string _tableno;
        private string _tablename;
        private string _vipid;
        private string _vipno;
        private string _vipname;
        private string _vipmobile;
        private int _personnum;
        /// <summary>
        /// No property here derives retailamt, amt, dscamt, addamt, payment or changeamt from
        /// another. Whoever fills the bill must keep these amounts consistent with each other and
        /// with the line items and payments.
        /// </summary>
        private decimal _retailamt;
        private decimal _amt;
        private decimal _dscamt;
        private decimal _addamt;
        private decimal _payment;
        private decimal _changeamt;
        private string _mallbillid;
        private int _makedataflag;
        private int _upflag;
        private string _cashid;
        private string _serverid;
        private string _machno;
        /// <summary>
        /// The default 0 means a new bill starts as the first takeouttype in the list documented on
        /// that property.
        /// </summary>
        private int _takeouttype;
        private string _localbillno;
        private string _returnbillno;
        private string _remark;
        private string _ordernumber;
        private decimal _roundamt;
        private string _cashname;
        /// <summary>
        /// _details and _pays have no initializer, so details and pays are null until a collection
        /// is assigned. Code that loops over them or adds to them needs a null check.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_sale_detailDto> _details;
        private System.Collections.ObjectModel.ObservableCollection<t_sale_paywayDto> _pays;
        /// <summary>
        /// 保存本地后的返回id
        /// </summary>
        public int spid
        {
            get { return _spid; }
            set { _spid = value; }
        }
        /// <summary>
        /// 门店编号，从1开始，分店也一样，唯一
        /// </summary>
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }
        /// <summary>
        /// 流水ID，前台上传时的临时编码，后台返回后转换为唯一值
        /// </summary>
        public string saleid
        {
            get { return _saleid; }
            set { _saleid = value; }
        }
        /// <summary>
        /// 销售单号#唯一1
        /// </summary>
        public string billno
        {
            get { return _billno; }
            set { _billno = value; }
        }
        /// <summary>
        /// 销售日期：20130827#唯一1
        /// </summary>
        public System.DateTime billdate
        {
            get { return _billdate; }
            set { _billdate = value; }
        }
        /// <summary>
        /// 座位档案表的主键 否则用户不知道对应的是是哪个座位  如-1是 外卖的座位
        /// </summary>
        public string tableid
        {
            get { return _tableid; }
            set { _tableid = value; }
        }
        /// <summary>
        /// 座位编号
        /// </summary>
        public string tableno
        {
            get { return _tableno; }
            set { _tableno = value; }
        }
        /// <summary>
        /// 座位名称
        /// </summary>
        public string tablename
        {
            get { return _tablename; }
            set { _tablename = value; }
        }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string vipid
        {
            get { return _vipid; }
            set { _vipid = value; }
        }
        /// <summary>
        /// 会员编号#字符22
        /// </summary>
        public string vipno
        {
            get { return _vipno; }
            set { _vipno = value; }
        }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string vipname
        {
            get { return _vipname; }
            set { _vipname = value; }
        }
        /// <summary>
        /// 会员手机号
        /// </summary>
        public string vipmobile
        {
            get { return _vipmobile; }
            set { _vipmobile = value; }
        }
        /// <summary>
        /// 人数
        /// </summary>
        public int personnum
        {
            get { return _personnum; }
            set { _personnum = value; }
        }
        /// <summary>
        /// 零售价格#数字
        /// </summary>
        public decimal retailamt
        {
            get { return _retailamt; }
            set { _retailamt = value; }
        }
        /// <summary>
        /// 销售金额
        /// </summary>
        public decimal amt
        {
            get { return _amt; }
            set { _amt = value; }
        }
        /// <summary>
						/// 总折扣金额（正数）
						/// </summary>
        public decimal dscamt
        {
            get { return _dscamt; }
            set { _dscamt = value; }
        }
        /// <summary>
						/// 加收总金额(-%加收 +%或固定值)
						/// </summary>
        public decimal addamt
        {
            get { return _addamt; }
            set { _addamt = value; }
        }
        /// <summary>
						/// 付款金额
						/// </summary>
        public decimal payment
        {
            get { return _payment; }
            set { _payment = value; }
        }
        /// <summary>
						/// 找零
						/// </summary>
        public decimal changeamt
        {
            get { return _changeamt; }
            set { _changeamt = value; }
        }
        /// <summary>
        /// Starts at 1 so that a new bill's displaybilltype returns "正单" right away. With the
        /// language default of 0 it would return an empty label.
        /// </summary>
        private int _billtype = 1;
        /// <summary>
        /// 1正单    2提高价格导致的多收    3优惠价格导致的少收    4 点了致的少收    5 误打了腾台或点台    6 服务生自带下子单到底单
        /// </summary>
        public int billtype
        {
            get { return _billtype; }
            set { _billtype = value; }
        }
        /// <summary>
        /// 商场消费小票号
        /// </summary>
        public string mallbillid
        {
            get { return _mallbillid; }
            set { _mallbillid = value; }
        }
        /// <summary>
						/// 0 手动输入
						/// </summary>
        public int makedataflag
        {
            get { return _makedataflag; }
            set { _makedataflag = value; }
        }
        /// <summary>
        /// 上传标志(0未备份,1备份，3结账后备份未获取服务器返回-1,4 已获取服务器返回已转账本（暂定）)
        /// </summary>
        public int upflag
        {
            get { return _upflag; }
            set { _upflag = value; }
        }
        /// <summary>
        /// 收银员ID
        /// </summary>
        public string cashid
        {
            get { return _cashid; }
            set { _cashid = value; }
        }
        /// <summary>
        /// 服务员ID
        /// </summary>
        public string serverid
        {
            get { return _serverid; }
            set { _serverid = value; }
        }
        /// <summary>
        /// 机器编号
        /// </summary>
        public string machno
        {
            get { return _machno; }
            set { _machno = value; }
        }
        /// <summary>
						/// 外卖类型：0-桌台就餐；1-打包；2-外送；3-餐厅外卖（苹果派）；4-京东；5-美团；6-淘点点
						/// </summary>
        public int takeouttype
        {
            get { return _takeouttype; }
            set { _takeouttype = value; }
        }
        /// <summary>
						/// 本地账单号 为了不触发同步而设置的字段
						/// </summary>
        public string localbillno
        {
            get { return _localbillno; }
            set { _localbillno = value; }
        }
        /// <summary>
						/// 前台退菜时需要返回原始账单号，服务器端冲红单据时如为撤销单打上此单据号表示父子单据！
						/// </summary>
        public string returnbillno
        {
            get { return _returnbillno; }
            set { _returnbillno = value; }
        }
        /// <summary>
        /// 说明
        /// </summary>
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
						/// 用于存储第三方外卖，在线点菜的时候，前台接收
						/// </summary>
        public string ordernumber
        {
            get { return _ordernumber; }
            set { _ordernumber = value; }
        }
        /// <summary>
        /// 前台不保存，只用于打印小票
        /// </summary>
        public decimal roundamt
        {
            get { return _roundamt; }
            set { _roundamt = value; }
        }
        /// <summary>
        /// 前台不保存，只用于打印小票
        /// </summary>
        public string cashname
        {
            get { return _cashname; }
            set { _cashname = value; }
        }
        /// <summary>
        /// Computed on each read from billtype, with nothing stored. The class raises no
        /// notification for it, so a bound view showing this label does not refresh when billtype
        /// changes.
        /// </summary>
        public string displaybilltype
        {
            get
            {
                // The checks run in order and each value from 1 to 8 hits exactly one return. For
                // example, billtype 6 falls past the first five checks and returns "退货".
                if (billtype == 1) return "正单";
                if (billtype == 2) return "批单";
                if (billtype == 3) return "跳菜";
                if (billtype == 4) return "赠单" ;
                if (billtype == 5) return "其他" ;
                if (billtype == 6) return "退货" ;
                if (billtype == 7) return "撤销" ;
                if (billtype == 8) return "取消" ;
                // Any value outside 1–8, such as 0, a negative number or 9, yields an empty string
                // rather than an error.
                return "";
            }
        }
        /// <summary>
						/// 子表数据
						/// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_sale_detailDto> details
        {
            // Returns the same collection instance that was assigned, not a copy. Items added
            // through this getter change the bill's own list.
            get { return _details; }
            set { _details = value; }
        }
        /// <summary>
						/// 子表数据
						/// </summary>
        public System.Collections.ObjectModel.ObservableCollection<t_sale_paywayDto> pays
        {
            // Like details, this returns the assigned instance itself, so changes made by a caller
            // land directly in this bill's payment list.
            get { return _pays; }
            set { _pays = value; }
        }
        /// <summary>
						/// 最低支付金额
						/// </summary>
        public decimal lowamt
        {
            // An auto-property that defaults to 0. Nothing in this class compares it against
            // payment or amt.
            get;set;
        }
        public string payname
        {
            get;set;
        }
        /// <summary>
        /// Computed on each read as payment minus changeamt. For example, payment 100 and changeamt
        /// 12.5 give 87.5. There is no lower bound, so a changeamt larger than payment gives a
        /// negative value.
        /// </summary>
        public decimal incomeamt => payment - changeamt; //实际收银 支付金额-找零金额
        /// <summary>
        /// Starts at 1, so a new bill counts as a normal checkout under the opertype codes unless a
        /// caller sets 0.
        /// </summary>
        private int _opertype = 1;
        /// <summary>
						/// 操作类型 0 反结 ，1正常结账
						/// </summary>
        public int opertype
        {
            get { return _opertype; }
            set { _opertype = value; }
        }
        /// <summary>
        /// takeoutpayamt and deliverfee are plain auto-properties that default to 0. Nothing in
        /// this class adds them into amt, payment or incomeamt.
        /// </summary>
        public decimal takeoutpayamt { get; set; }
        public decimal deliverfee { get; set; }
        /// <summary>
						/// 前台不保存，只用于判定是否本店还是其他门店的订单结账 （解锁时用到）
						/// 如果从云端获取数据保存XML时，会保存该账单的台位锁定信息
						/// </summary>
        public string operremark { get; set; }
        /// <summary>
						/// 前台 不保存  只用于判定是否本机的单据
						/// </summary>
        public decimal operamt { get; set; }
        /// <summary>
						/// 服务费
						/// </summary>
        public decimal serviceamt { get; set; }
        /// <summary>
						/// 就餐数量 数量 qty
						/// </summary>
        public decimal qty { get; set; }
        /// <summary>
						/// 制单人
						/// </summary>
        public string servername { get; set; }
        /// <summary>
						/// 桌台状态 5 残单 4 在结 3预台  2 ，清台，1 开台  用于台位图显示 及检测结账数据的可用性 非常重要
						/// </summary>
        public int billflag { get; set; }
        /// <summary>
						/// 标志是否手动输入
						/// </summary>
        public int tablenobyinput { get; set; }
        public string takecode { get; set; }
        /// <summary>
						/// 并台的时候 保存 但没有啥用途
						/// </summary>
        public string allunitablenames { get; set; }
        /// <summary>
        /// 顾客地址
        /// </summary>
        public string address { get; set; }
        /// <summary>
        /// 顾客姓名
        /// </summary>
        public string customername { get; set; }
        /// <summary>
        /// 顾客电话
        /// </summary>
        public string tel { get; set; }
        /// <summary>
        /// The only field whose change is announced to listeners, through the IsSelected setter.
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            // The value is stored before the event is raised, so a handler reading IsSelected sees
            // the new value. The event fires on every assignment, even when the value is
            // unchanged. The property name is passed as a literal string, so renaming the property
            // without updating the string would stop bound views from seeing changes.
            set { _IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        public string onlinecode { get; set; }
        #endregion
    }
}
